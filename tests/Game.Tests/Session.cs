// Starts the example's program afresh for each test (prefs in memory only) and drives it as a player
// does; a script error written by the engine during the test fails it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Session : IDisposable
{
	private readonly StringWriter errors = new StringWriter();
	private readonly TextWriter standardError = Console.Error;

	protected Session()
	{
		Console.SetError(errors);
		Driver.Start(null);
	}

	public virtual void Dispose()
	{
		Console.SetError(standardError);
		Assert.Equal("", errors.ToString());
	}

	// Runs the commands in turn (as typed at the example's prompt); returns the last one's output.
	protected static string Run(params string[] commands)
	{
		string output = "";
		foreach (string command in commands)
		{
			output = Driver.Run(command);
		}
		return output;
	}

	protected static void Wait(float seconds)
	{
		Host.Run(seconds);
	}

	protected static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Step();
	}

	// The scene's object of that name, active or not.
	protected static GameObject Find(string name)
	{
		return Host.SceneObjects.First(go => go.name == name);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	protected static string Text(string name)
	{
		return Find<SpriteText>(name).Text;
	}

	protected static bool Shown(string name)
	{
		return Find(name).activeInHierarchy;
	}

	protected static SCR_Hamstrong Player
	{
		get { return Find<SCR_Hamstrong>("Hamstrong"); }
	}

	protected static SCR_Game Game
	{
		get { return Find<SCR_Game>("Scripts"); }
	}

	// Frames until done (at most the given seconds).
	protected static void RunUntil(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60f && !done(); i++)
		{
			Host.Step();
		}
	}

	// Frames until the player has run to x (at most the given seconds).
	protected static void RunTo(float x, float seconds = 60f)
	{
		RunUntil(() => Player.transform.position.x >= x, seconds);
	}

	// Level 1 of stage 1, from its load to the player running under control.
	protected static void StartLevel(string scene = "SCN_Stage01_Level01")
	{
		Load(scene);
		RunUntil(() => Game.GameState == GameState.Playing, 10f);
	}
}
