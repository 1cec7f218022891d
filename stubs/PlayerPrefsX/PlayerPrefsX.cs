// Stand-in for the community PlayerPrefsX (ArrayPrefs2) script: arrays kept in PlayerPrefs, here as JSON text.
using System.Text.Json;
using UnityEngine;

public class PlayerPrefsX
{
	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(intArray));
		return true;
	}

	public static int[] GetIntArray(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		return text.Length == 0 ? new int[0] : JsonSerializer.Deserialize<int[]>(text);
	}

	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		return text.Length == 0 ? new string[0] : JsonSerializer.Deserialize<string[]>(text);
	}
}
