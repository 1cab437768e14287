using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does, with its own PlayerPrefs folder, and runs commands on it.
// Whatever the stand-ins print is kept; a script's exception fails the test.
public class GameSession : IDisposable
{
	public readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly StringWriter log = new StringWriter();

	public GameSession(float secondsToMenu = 1.0f)
	{
		Host.log = log;
		// The same random draws each run, so what reaches the player is repeatable.
		UnityEngine.Random.seed = 1;
		Program.Start(prefsFolder);
		Host.Wait(secondsToMenu);
	}

	// Runs commands, one a line, and returns what they printed.
	public string Run(params string[] commands)
	{
		int start = log.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			Program.Run(command, log);
		}
		string printed = log.ToString().Substring(start);
		Assert.DoesNotContain("Exception:", printed);
		return printed;
	}

	public string Screen()
	{
		return Run("screen");
	}

	public static GameObject Find(string name)
	{
		foreach (GameObject go in Host.SceneObjects())
		{
			if (go.name == name)
			{
				return go;
			}
		}
		return null;
	}

	public static T Find<T>(string name) where T : Component
	{
		return Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		Host.Reset();
		Host.log = Console.Out;
		Directory.Delete(prefsFolder, true);
		Assert.DoesNotContain("Exception:", log.ToString());
	}
}
