using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part: boots the game, runs the frame loop on a game clock and turns typed commands into taps,
/// keys and touches. Prints the screens pushed and removed; the engine prints sounds, URLs and analytics.
/// </summary>
public class GameHost
{
	public const float FrameTime = 1f / 30f;
	public const float BootSeconds = 5f;

	readonly TextWriter output;
	List<string> screens = new List<string>();

	public GameHost(TextWriter output)
	{
		this.output = output;
	}

	/// <summary>Builds the boot scene and lets the game run until its first screens are up.</summary>
	public void Boot()
	{
		Engine.Reset();
		Engine.Output = output;
		screens = new List<string>();
		Screens.Register();
		Application.LoadLevelAdditive("Boot");
		Wait(BootSeconds);
	}

	/// <summary>Runs one command; false when the host should end.</summary>
	public bool Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string[] args = words.Skip(1).ToArray();
		switch (words[0])
		{
			case "click":
				foreach (string name in args) { Click(name); Frame(); }
				break;
			case "key":
				KeyCode key;
				if (args.Length == 1 && Enum.TryParse(args[0], out key)) Key(key);
				else output.WriteLine("key: unknown key");
				break;
			case "swipe":
				Swipe(args.Length > 0 ? int.Parse(args[0]) : 2);
				break;
			case "wait":
				Wait(args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 1f);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				output.WriteLine("unknown command: " + words[0] + " (click NAME..., key NAME, swipe [FINGERS], wait SECONDS, show, quit)");
				break;
		}
		return !Engine.QuitRequested;
	}

	public void Wait(float seconds)
	{
		int frames = Mathf.RoundToInt(seconds / FrameTime);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Frame();
	}

	void Frame()
	{
		Engine.Frame(FrameTime);
		List<string> now = ScreenNames();
		foreach (string gone in screens.Except(now)) output.WriteLine("screen removed: " + gone);
		foreach (string added in now.Except(screens)) output.WriteLine("screen: " + added);
		screens = now;
	}

	/// <summary>The screen stack, bottom first, by scene name.</summary>
	public static List<string> ScreenNames()
	{
		ScreenManager sm = UnityEngine.Object.FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
		if (sm == null) return new List<string>();
		return sm.GetActiveScreens().Where(s => s != null).Select(s => s.name.Split('_')[0]).ToList();
	}

	// Objects of that name on screen, the top screen's first.
	static List<GameObject> Named(string name)
	{
		List<GameObject> found = Engine.SceneObjects.Where(go => go.name == name && go.activeInHierarchy).ToList();
		ScreenManager sm = UnityEngine.Object.FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
		List<GameObject> stack = sm != null ? sm.GetActiveScreens() : new List<GameObject>();
		return found.OrderByDescending(go => stack.IndexOf(go.transform.root.gameObject)).ToList();
	}

	public bool Click(string name)
	{
		List<GameObject> found = Named(name);
		GameObject target = found.FirstOrDefault(UICamera.CanTap);
		if (target != null) return UICamera.Tap(target);
		output.WriteLine(found.Count > 0 ? "click: " + name + " does not answer now" : "click: no " + name + " on screen");
		return false;
	}

	public void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Frame();
		Input.SetKey(key, false);
		Frame();
	}

	/// <summary>Fingers touch down on the left, slide 300 pixels right over a few frames and lift.</summary>
	public void Swipe(int fingers)
	{
		for (int step = 0; step <= 6; step++)
		{
			Touch[] touches = new Touch[fingers];
			for (int f = 0; f < fingers; f++)
			{
				touches[f].fingerId = f;
				touches[f].position = new Vector2(100f + step * 50f, 300f + f * 100f);
				touches[f].phase = step == 0 ? TouchPhase.Began : (step == 6 ? TouchPhase.Ended : TouchPhase.Moved);
			}
			Input.SetTouches(touches);
			Frame();
		}
		Input.SetTouches();
		Frame();
	}

	public void Show()
	{
		output.WriteLine("screens: " + string.Join(" > ", ScreenNames()));
		List<GameObject> onScreen = Engine.SceneObjects.Where(go => go.activeInHierarchy).ToList();
		IEnumerable<string> texts = onScreen.Select(go => go.GetComponent<UILabel>()).Where(l => l != null && l.enabled && l.text != string.Empty).Select(l => l.text.Replace("\n", " "));
		output.WriteLine("texts: " + string.Join(" | ", texts));
		GameLoop game = UnityEngine.Object.FindObjectOfType(typeof(GameLoop)) as GameLoop;
		if (game != null && game.cadre.activeInHierarchy)
			output.WriteLine("card: " + string.Join(", ", Enumerable.Range(0, game.cadre.transform.childCount).Select(i => game.cadre.transform.GetChild(i).name)));
		output.WriteLine("can click: " + string.Join(", ", onScreen.Where(UICamera.CanTap).Select(go => go.name).Distinct()));
	}
}
