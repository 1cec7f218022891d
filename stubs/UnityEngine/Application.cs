// Stand-in for Unity's UnityEngine.Application (engine, not available here): paths, platform, URLs, quitting, screenshots.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		internal static string _persistentDataPath = Path.GetFullPath("save");

		public static string persistentDataPath { get { return _persistentDataPath; } }

		public static bool isPlaying { get { return true; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

		public static void Quit() { Engine.Quit(); }

		// A blank PNG of the screen's size; a relative name is under persistentDataPath, as on the phone.
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
		}
	}
}
