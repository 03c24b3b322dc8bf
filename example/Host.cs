// The engine's part of the start: runs frames and the typed commands `click Component.method
// [args]`, `tap [NAME]` (a touch on the screen or on an object), `type TEXT` (into the input field),
// `back` (the device's back key), `wait SECONDS`, `scene NAME`, `show`, `quit`, and the caller's
// part of the patch library call: `patch FILE` (the server's version list).
// Tests drive the game through it too.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Host
{
	public const float FRAME = 0.05f;
	readonly TextWriter m_out;

	public Host(TextWriter output) { m_out = output; }

	public void Start(string scene)
	{
		Engine.SceneLoader = Scenes.Build;
		Resources.PrefabLoaded = Scenes.Prefab;
		// Without a setting of their own, the servers are the stand-in on this machine.
		if (Environment.GetEnvironmentVariable("SMWWW_TIME_URL") == null)
			SMWWW.TimeServerUrl = SMWWW.ReceiptServerUrl = LocalServer.Start();
		Engine.LoadScene(scene);
		Engine.Tick(FRAME);
	}

	/// <summary>Runs one command line; false after quit. A script error is reported, as the engine
	/// logs it, and the game goes on.</summary>
	public bool Execute(string line)
	{
		try { return Run(line); }
		catch (TargetInvocationException e) { m_out.WriteLine("error: " + e.InnerException); return !Engine.QuitRequested; }
	}

	bool Run(string line)
	{
		var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return true;
		switch (parts[0])
		{
			case "click": Click(parts[1], parts.Skip(2).ToArray()); Engine.Tick(FRAME); break;
			case "wait": Engine.Run(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), FRAME); break;
			case "scene": Engine.LoadScene(parts[1]); Engine.Tick(FRAME); break;
			case "type": Type(line.Trim().Substring(4).Trim()); break;
			case "back": Input.PressKey(KeyCode.Escape); Engine.Tick(FRAME); break;
			case "tap": Tap(parts.Length > 1 ? parts[1] : null); break;
			case "show": Show(); break;
			case "patch": Patch(parts[1]); break;
			case "quit": Engine.QuitRequested = true; return false;
			default: m_out.WriteLine("unknown command: " + parts[0]); break;
		}
		return !Engine.QuitRequested;
	}

	/// <summary>Calls the public handler on the newest active component of that class (or on the
	/// object of that name), as a wired button does; `Name[i]` picks the i-th from the top.</summary>
	public void Click(string target, string[] args)
	{
		int dot = target.LastIndexOf('.'), index = -1;
		string name = target.Substring(0, dot), method = target.Substring(dot + 1);
		if (name.EndsWith("]"))
		{
			int open = name.IndexOf('[');
			index = int.Parse(name.Substring(open + 1, name.Length - open - 2));
			name = name.Substring(0, open);
		}
		Func<MonoBehaviour, MethodInfo> handler = c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
		var found = Active().Where(c => (c.GetType().Name == name || c.name == name) && handler(c) != null).ToList();
		var component = index < 0 ? found.LastOrDefault() : found.ElementAtOrDefault(index);
		if (component == null) { m_out.WriteLine("no active " + target); return; }
		var m = handler(component);
		var values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
		m.Invoke(component, values);
	}

	/// <summary>A touch on the screen, on the named object when one is given.</summary>
	void Tap(string name)
	{
		var target = name == null ? null : Active().FirstOrDefault(c => c.name == name);
		Input.mousePosition = target ? target.transform.position : Vector3.zero;
		Input.Press(); Engine.Tick(FRAME); Input.Release(); Engine.Tick(FRAME);
	}

	/// <summary>What the keyboard does: the newest active input field takes the text.</summary>
	void Type(string text)
	{
		var input = Active().OfType<UIInput>().LastOrDefault();
		if (input == null) m_out.WriteLine("no active input");
		else input.value = text;
	}

	static object Convert(string s, Type t)
	{
		if (t.IsEnum) return Enum.Parse(t, s);
		return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	static System.Collections.Generic.IEnumerable<MonoBehaviour> Active()
	{
		foreach (var root in Engine.Roots.ToArray())
			if (root.activeSelf)
				foreach (var c in root.GetComponentsInChildren<MonoBehaviour>(false))
					yield return c;
	}

	/// <summary>Hands the server's version list in FILE to the patch check and prints the list it
	/// saved.</summary>
	void Patch(string file)
	{
		Lorneren.PatchManager.CheckPatch(new JSONObject(File.ReadAllText(file)));
		var saved = new Lorneren.VersionInfo();
		saved.Load();
		foreach (var info in saved.patchInfos.Values)
			m_out.WriteLine(info.patchType + " " + info.name + " " + info.version);
	}

	/// <summary>Our renderer: the text of every active label, with its object path.</summary>
	public void Show()
	{
		foreach (var label in Active().OfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text))
				m_out.WriteLine(Path(label.transform) + ": " + label.text);
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
