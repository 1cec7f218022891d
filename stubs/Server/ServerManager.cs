// Stand-in for the game's server (ServerManager, its small REST client): answers come from the folder named by the
// GAME_SERVER_DIR setting, one JSON file per path (<dir>/<path>.json), on the next frame; no setting, folder or file
// means no answer (onFail). Posts are appended to <dir>/posts.log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public static class ServerManager
{
	private static string serverDir
	{
		get { return Environment.GetEnvironmentVariable("GAME_SERVER_DIR"); }
	}

	/// <summary>
	/// The folder as a file:// URL ending in '/', so that WWW(DOMAIN + file) reads the file from it.
	/// </summary>
	public static string DOMAIN
	{
		get { return string.IsNullOrEmpty(serverDir) ? string.Empty : "file://" + Path.TrimEndingDirectorySeparator(Path.GetFullPath(serverDir)) + "/"; }
	}

	/// <summary>
	/// The answer must be a JSON array of objects.
	/// </summary>
	public static void Get(string path, UnityAction<Hashtable[]> onComplete, UnityAction<string> onFail)
	{
		Debug.Log("ServerManager:Get - " + path);
		PluginRunner.Run(AnswerCoroutine(path, delegate(object answer)
		{
			ArrayList list = answer as ArrayList;
			if (list == null)
			{
				onFail("ServerManager: the answer to " + path + " is not a JSON array");
				return;
			}
			Hashtable[] htArray = new Hashtable[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				htArray[i] = list[i] as Hashtable;
			}
			onComplete(htArray);
		}, onFail));
	}

	/// <summary>
	/// The answer is the file's JSON object.
	/// </summary>
	public static void Post(string path, Dictionary<string, string> parameters, UnityAction<Hashtable> onComplete, UnityAction<string> onFail)
	{
		Debug.Log("ServerManager:Post - " + path);
		if (!string.IsNullOrEmpty(serverDir) && Directory.Exists(serverDir))
		{
			File.AppendAllText(Path.Combine(serverDir, "posts.log"), path + " " + MiniJSON.jsonEncode(parameters) + "\n");
		}
		PluginRunner.Run(AnswerCoroutine(path, delegate(object answer)
		{
			onComplete(answer as Hashtable);
		}, onFail));
	}

	private static IEnumerator AnswerCoroutine(string path, Action<object> onAnswer, UnityAction<string> onFail)
	{
		yield return null;

		if (string.IsNullOrEmpty(serverDir))
		{
			onFail("ServerManager: no server (GAME_SERVER_DIR is not set)");
			yield break;
		}
		string filePath = Path.Combine(serverDir, path + ".json");
		if (!File.Exists(filePath))
		{
			onFail("ServerManager: no answer for " + path);
			yield break;
		}
		onAnswer(MiniJSON.jsonDecode(File.ReadAllText(filePath)));
	}
}
