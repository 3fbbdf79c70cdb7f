// Stand-in for the engine's player: sets up the device, loads level 0 and runs frames from typed commands.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>The statistics service the tracker talks to unless --tracker names another.</summary>
	public const string DefaultTrackerUrl = "http://127.0.0.1:8170/API/v0.1/";

	public static void Main(string[] args)
	{
		string trackerUrl = DefaultTrackerUrl;
		// Options come in pairs. A last option with no value is ignored, and an unknown one ends
		// the program before Boot.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
			case "--width": Screen.width = int.Parse(value); break;
			case "--height": Screen.height = int.Parse(value); break;
			case "--model": SystemInfo.deviceModel = value; break;
			case "--tracker": trackerUrl = value; break;
			case "--seed": UnityEngine.Random.seed = int.Parse(value); break;
			case "--prefs": PlayerPrefs.FileName = value; break;
			default: Console.Error.WriteLine("unknown option " + args[i]); return;
			}
		}
		Boot(trackerUrl);
		string line;
		// This runs until a quit command or the end of input.
		while (!Engine.Quitting && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}
	}

	/// <summary>Registers the levels, points the tracker at its service and loads level 0.</summary>
	public static void Boot(string trackerUrl)
	{
		Levels.Register();
		Tracker.Instance.Url = trackerUrl;
		Application.LoadLevel(0);
		// LoadLevel only takes effect at the end of a frame, so one step is needed before level 0
		// is built.
		Engine.Step();
	}

	public static void Execute(string line)
	{
		if (line.TrimStart().StartsWith("#"))
		{
			return;
		}
		// This splits the line into the command and the rest, so "click Play Button" gives "click"
		// and "Play Button".
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
		switch (words[0])
		{
		case "":
			break;
		case "run":
			Engine.Run(int.Parse(rest));
			Console.WriteLine(Status());
			break;
		case "hold":
			Input.Hold(rest);
			break;
		case "release":
			Input.Release(rest);
			break;
		case "press":
			// The key is held for one frame and released in the next, so key-down and key-up each
			// show in a frame of their own.
			Input.Hold(rest);
			Engine.Step();
			Input.Release(rest);
			Engine.Step();
			break;
		case "tilt":
			string[] axes = rest.Split(' ');
			Input.acceleration = new Vector3(Number(axes[0]), Number(axes[1]), Number(axes[2]));
			break;
		case "click":
			// Find sees only active objects, so a button on an inactive panel is reported as not
			// on screen.
			GameObject target = GameObject.Find(rest);
			UIButton button = target ? target.GetComponent<UIButton>() : null;
			if (button)
			{
				button.scriptWithMethodToInvoke.Invoke(button.methodToInvoke, 0);
				Engine.Step();
			}
			else
			{
				Console.WriteLine("no button " + rest + " on screen");
			}
			break;
		case "slide":
			AndroidJavaObject.Fields["navigationHidden"] = rest == "open" ? 1 : 2;
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>Level, panel, score, highscore, speed, heading and sound, in one line.</summary>
	public static string Status()
	{
		GameObject gui = GameObject.Find("GUIController");
		GameObject character = GameObject.Find("Character");
		return string.Format(CultureInfo.InvariantCulture, "status: level {0} | panel {1} | score {2} | highscore {3} | speed {4:F1} | heading {5} | sound {6}",
			Engine.Levels[Application.loadedLevel].Key,
			gui ? gui.GetComponent<GUIController>().PanelManager.CurrentPanel.name : "-",
			HighscoreHelper.TotalScore, HighscoreHelper.HighestScore, ObstacleFactory.GlobalSpeed,
			character ? Mathf.Round(character.transform.eulerAngles.y).ToString(CultureInfo.InvariantCulture) : "-",
			Application.loadedLevel == 0 ? "-" : AudioManager.GetAudioManager().IsAudioEnabled ? "on" : "off");
	}
}
