using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// A run of the host as a user runs it: a fresh PlayerPrefs file (or the one of an earlier run), the boot, then
// typed commands; the output they print is read back.
public class Session
{
	readonly StringWriter output = new StringWriter();
	int read;
	public readonly GameHost host;
	public readonly string prefsFile;

	public Session(string prefsFile = null, Action<Session> before = null)
	{
		this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		PlayerPrefs.FilePath = this.prefsFile;
		GoogleIAB.ResetForTests();
		if (before != null) before(this);
		host = new GameHost(output);
		host.Boot();
	}

	/// <summary>Runs the commands (one a line or separated by ';') and returns what they printed.</summary>
	public string Do(string commands)
	{
		foreach (string line in commands.Split(new[] { ';', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			host.Execute(line.Trim());
		return Printed();
	}

	public string Printed()
	{
		string all = output.ToString();
		string fresh = all.Substring(read);
		read = all.Length;
		return fresh;
	}

	public List<string> Screens { get { return GameHost.ScreenNames(); } }

	public string Top { get { return Screens[Screens.Count - 1]; } }

	/// <summary>Every level of a mode's classes finished at HARD with 10/10.</summary>
	public static void Perfect(string mode, params string[] classes)
	{
		foreach (string c in classes)
			for (int level = 1; level <= 6; level++)
			{
				PlayerPrefs.SetString(c + " " + mode + " " + level + " difficulty", "HARD");
				PlayerPrefs.SetInt(c + " " + mode + " " + level + " score", 10);
			}
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
}
