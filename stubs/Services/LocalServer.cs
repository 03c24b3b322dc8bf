// Stand-in for the servers that SMWWW calls (a web host whose Date header gives the server time,
// and the receipt checker): a small HTTP server on 127.0.0.1. Every receipt answers not paid.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class LocalServer
{
	static HttpListener s_listener;

	/// <summary>Starts the server once on a free port of this machine and returns its address.</summary>
	public static string Start()
	{
		if (s_listener != null) return Url;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		s_listener = new HttpListener();
		s_listener.Prefixes.Add(Url + "/");
		s_listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return Url;
	}

	public static string Url { get; private set; }

	static void Serve()
	{
		while (s_listener.IsListening)
		{
			var context = s_listener.GetContext();
			var response = context.Response;
			response.Headers["Date"] = DateTime.UtcNow.ToString("r");
			string body = context.Request.Url.AbsolutePath.EndsWith("checkReceipt") ? "{\"result\":{\"success\":0}}" : "ok";
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			response.ContentType = "application/json";
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}
	}
}
