using UnityEngine;
using System.IO;

/// <summary>
/// Pictures the game keeps in its own folder (album, share, clothing).
/// </summary>
public static class FileUtils
{
	/// <summary>
	/// Null when the file does not exist.
	/// </summary>
	public static Texture2D LoadPNG(string path)
	{
		if (!File.Exists(path))
		{
			Debug.LogWarning("FileUtils:LoadPNG - Not found: " + path);
			return null;
		}

		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(File.ReadAllBytes(path));
		return texture;
	}

	public static void DeleteFile(string path)
	{
		if (File.Exists(path))
		{
			File.Delete(path);
		}
	}
}
