using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// The start: does the host's part. It registers the three scenes, loads scene 0 and runs the
// engine stand-in's frames on typed commands, one a line:
//   wait SECONDS | click NAME | touch X Y SECONDS | drag X1 Y1 X2 Y2 SECONDS | tilt X Y Z | escape |
//   screenshots [FOLDER] | trailer DELAY IDLE | screen | quit
public static class Program
{
	public static void RegisterScenes()
	{
		Host.RegisterScene(0, MenuScenes.BuildIntro);
		Host.RegisterScene(1, MenuScenes.BuildMainMenu);
		Host.RegisterScene(2, GameScene.Build);
	}

	// Sets the PlayerPrefs folder and loads scene 0.
	public static void Start(string prefsFolder)
	{
		Directory.CreateDirectory(prefsFolder);
		Host.persistentDataPath = prefsFolder;
		Host.Reset();
		RegisterScenes();
		Host.StartScene(0);
		Host.Frame();
	}

	public static int Main(string[] args)
	{
		string prefsFolder = "saves";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--prefs")
			{
				prefsFolder = args[i + 1];
			}
		}
		Start(prefsFolder);
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Run(line, Console.Out))
			{
				break;
			}
		}
		if (Host.quitRequested)
		{
			Console.WriteLine("The game quit.");
		}
		return 0;
	}

	// Runs one command; false once the command was quit.
	public static bool Run(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
		case "wait":
			Host.Wait(Number(words, 1));
			break;
		case "click":
			GameObject target = FindActive(line.Trim().Substring(5).Trim());
			if (target == null)
			{
				output.WriteLine("Nothing active is called " + line.Trim().Substring(5).Trim() + ".");
			}
			else
			{
				Host.Click(target);
				Host.Frame();
			}
			break;
		case "touch":
			Vector2 at = new Vector2(Number(words, 1), Number(words, 2));
			Hold(at, at, Number(words, 3));
			break;
		case "drag":
			Hold(new Vector2(Number(words, 1), Number(words, 2)), new Vector2(Number(words, 3), Number(words, 4)), Number(words, 5));
			break;
		case "tilt":
			Host.acceleration = new Vector3(Number(words, 1), Number(words, 2), Number(words, 3));
			break;
		case "screenshots":
			GameObject camera = new GameObject("ScreenShot");
			UnityEngine.Object.DontDestroyOnLoad(camera);
			ScreenShot shots = camera.AddComponent<ScreenShot>();
			shots.folder = words.Length > 1 ? words[1] : Path.Combine(Host.persistentDataPath, shots.folder);
			break;
		case "trailer":
			GameObject mummy = new GameObject("TrailerMummy");
			UnityEngine.Object.DontDestroyOnLoad(mummy);
			MenuScenes.MakeClip(mummy, "Mummy01Run", 1f);
			MenuScenes.MakeClip(mummy, "Mummy01Idle", 1f);
			TrailerAnimDelayScript trailer = mummy.AddComponent<TrailerAnimDelayScript>();
			trailer.delayTime = Number(words, 1);
			trailer.shouldPlayIdleAfter = Number(words, 2) != 0f;
			break;
		case "escape":
			Host.PressKey(KeyCode.Escape);
			Host.Frame();
			break;
		case "screen":
			PrintScreen(output);
			break;
		case "quit":
			return false;
		default:
			output.WriteLine("Commands: wait SECONDS | click NAME | touch X Y SECONDS | drag X1 Y1 X2 Y2 SECONDS | tilt X Y Z | escape | screenshots [FOLDER] | trailer DELAY IDLE | screen | quit");
			break;
		}
		return true;
	}

	static float Number(string[] words, int index)
	{
		return index < words.Length ? float.Parse(words[index], System.Globalization.CultureInfo.InvariantCulture) : 0.0f;
	}

	static GameObject FindActive(string name)
	{
		foreach (GameObject go in Host.SceneObjects())
		{
			if (go.name == name && go.activeInHierarchy)
			{
				return go;
			}
		}
		return null;
	}

	// One finger at a screen point, moving steadily to the second (held still when they are the
	// same): it begins, moves or stays, and ends on the last frame.
	static void Hold(Vector2 from, Vector2 to, float seconds)
	{
		int frames = Math.Max(1, (int)Math.Ceiling(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60)));
		for (int i = 0; i < frames && !Host.quitRequested; i++)
		{
			Touch touch = new Touch();
			touch.position = Vector2.Lerp(from, to, (float)i / Math.Max(1, frames - 1));
			touch.fingerId = 0;
			touch.phase = i == 0 ? TouchPhase.Began : (i == frames - 1 ? TouchPhase.Ended : (from == to ? TouchPhase.Stationary : TouchPhase.Moved));
			Host.touches = new Touch[] { touch };
			Host.Frame();
		}
		Host.touches = new Touch[0];
	}

	// Active labels with their text, sprites with their sprite, and what can be clicked.
	public static void PrintScreen(TextWriter output)
	{
		foreach (GameObject go in Host.SceneObjects())
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.alpha > 0.01f)
			{
				output.WriteLine("  label  " + go.name + ": " + label.text);
			}
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && sprite.enabled && sprite.alpha > 0.01f)
			{
				output.WriteLine("  sprite " + go.name + ": " + sprite.spriteName);
			}
			if (Clickable(go))
			{
				output.WriteLine("  click  " + go.name);
			}
		}
	}

	static bool Clickable(GameObject go)
	{
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			if (behaviour.enabled && behaviour.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return true;
			}
		}
		return false;
	}
}
