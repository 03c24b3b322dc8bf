// The start: builds the scene named on the command line (Prologue by default), runs frames and
// reads commands from stdin until `quit` or the end of input.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host(Console.Out);
		host.Start(args.Length > 0 ? args[0] : "Prologue");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!host.Execute(line)) break;
		PlayerPrefs.Save();
	}
}
