// Stand-in for Unity's UnityEngine.Application (engine, not available here): paths, URLs, quitting, screenshots.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string _persistentDataPath = Path.GetFullPath("save");

		public static string persistentDataPath { get { return _persistentDataPath; } }

		public static bool isPlaying { get { return true; } }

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
