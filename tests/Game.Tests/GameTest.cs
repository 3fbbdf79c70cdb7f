using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh for each test, as the start command does, and keeps what it prints.
/// </summary>
public abstract class GameTest : IDisposable
{
	private readonly TextWriter console = Console.Out;
	private readonly StringWriter output = new StringWriter();
	protected readonly string Prefs = Path.GetTempFileName();

	protected GameTest()
	{
		Engine.Reset();
		Screen.width = 800;
		Screen.height = 480;
		SystemInfo.deviceModel = "Generic Android phone";
		AndroidJavaObject.Fields["navigationHidden"] = 2;
		PlayerPrefs.FileName = Prefs;
		UnityEngine.Random.seed = 1;
		ObstacleFactory.SpeedMultiplier = 1;
		Input.acceleration = Vector3.zero;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		WWW.Redirect = null;
		File.Delete(Prefs);
	}

	/// <summary>Starts the program, with the tracker pointed at a closed port of this machine unless named.</summary>
	protected void Boot(string tracker = "http://127.0.0.1:9/API/v0.1/")
	{
		Program.Boot(tracker);
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	/// <summary>What the program printed since the last call.</summary>
	protected string Said()
	{
		string said = output.ToString();
		output.GetStringBuilder().Clear();
		return said;
	}

	/// <summary>Boots and plays from the menu into the Main level.</summary>
	protected void StartGame(string tracker = "http://127.0.0.1:9/API/v0.1/")
	{
		Boot(tracker);
		Do("run 2", "click StartButton", "click PlayButton", "run 1");
	}

	/// <summary>Moves the character out of the blades' reach, still within the wooshes'.</summary>
	protected static void StepAside()
	{
		Character.position = new Vector3(0, 0, 6);
	}

	protected static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	protected static string Panel
	{
		get { return Find("GUIController").GetComponent<GUIController>().PanelManager.CurrentPanel.name; }
	}

	protected static Transform Character
	{
		get { return Find("Character").transform; }
	}

	/// <summary>Takes an obstacle of the type from the game's pool and puts it on the character for one frame.</summary>
	protected static GameObject Hit(ObjectType type)
	{
		GameObject obstacle = ObstaclePool.GetObject(type);
		obstacle.transform.position = Character.position;
		Engine.Step();
		return obstacle;
	}
}
