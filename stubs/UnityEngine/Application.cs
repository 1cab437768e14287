// Stand-in for the Unity engine: Application (scene loading, paths, URLs, quitting, screenshots),
// AsyncOperation, Time, Screen, Input and Touch, Debug, QualitySettings and Social.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }

		// The scene is loaded at the start of the next frame (see Host.Frame).
		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Host.pendingLoad = op;
			Host.pendingLoadIndex = index;
			return op;
		}

		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
		public static string persistentDataPath { get { return Host.persistentDataPath; } }

		/// <summary>
		/// OpenURL only writes the URL to Host.log, whereas Unity hands it to the platform to open.
		/// </summary>
		public static void OpenURL(string url) { Host.log.WriteLine("OpenURL: " + url); }
		public static void Quit() { Host.quitRequested = true; }

		// No pixels exist: a blank 1x1 PNG stands in for the shot.
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 0); }
		public static void CaptureScreenshot(string filename, int superSize)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(filename));
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(filename, BlankPng);
		}
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
	}

	public static class Time
	{
		static float dt = 1f / 60f;
		public static float timeScale = 1f;
		public static int captureFramerate;
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		internal static float levelLoadTime;
		public static float deltaTime { get { return dt; } }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

		internal static int Fps { get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; } }

		internal static void Advance()
		{
			frameCount++;
			// While captureFramerate is above 0 each frame is 1/captureFramerate of time, as in Unity.
			dt = timeScale / (captureFramerate > 0 ? captureFramerate : Fps);
			time += dt;
			// realtimeSinceStartup grows by a fixed 1/Fps each frame and ignores timeScale and
			// captureFramerate, unlike Unity, which reads the wall clock; at a target of 60 each
			// frame adds about 0.0167 seconds.
			realtimeSinceStartup += 1f / Fps;
		}
		internal static void ResetClock()
		{
			time = 0; frameCount = 0; realtimeSinceStartup = 0; levelLoadTime = 0;
			timeScale = 1f; captureFramerate = 0; dt = 1f / 60f;
		}
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Touch[] touches { get { return (Touch[])Host.touches.Clone(); } }
		public static int touchCount { get { return Host.touches.Length; } }
		public static Vector3 acceleration { get { return Host.acceleration; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.log.WriteLine(message); }
	}

	public static class QualitySettings
	{
		const int level = 3;
		/// <summary>
		/// GetQualityLevel always returns 3, whereas Unity returns the quality level currently in
		/// effect.
		/// </summary>
		public static int GetQualityLevel() { return level; }
	}

	// The sign-in platform: prints what it is given and reports success.
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.log.WriteLine("Social.ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Host.log.WriteLine("Social.ReportScore " + board + " " + score);
			if (callback != null) callback(true);
		}
		public static void ShowAchievementsUI() { Host.log.WriteLine("Social.ShowAchievementsUI"); }
	}
}
