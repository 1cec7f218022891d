// Stand-in for the Prime31 Play Game Services plug-in (Google Play Games): sign-in always succeeds; scores, achievements
// and snapshots are kept in playgames.json under Application.persistentDataPath; the events are raised at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		Unknown = 0,
		Today = 1,
		Week = 2,
		AllTime = 3
	}

	public enum GPGSnapshotConflictPolicy
	{
		MostRecentlyModified
	}

	public class GPGScore
	{
		public string leaderboardId;
		public long value;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public int completedSteps;
	}

	public class GPGSnapshot
	{
		public GPGSnapshot(byte[] data)
		{
			snapshotData = data;
		}

		public byte[] snapshotData { get; private set; }
	}

	public class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<GPGSnapshot> loadSnapshotSucceededEvent;
		public static event Action saveSnapshotSucceededEvent;
		public static event Action<string> saveSnapshotFailedEvent;

		internal static void OnAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null)
			{
				authenticationSucceededEvent(playerId);
			}
		}

		internal static void OnLoadScoresSucceeded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null)
			{
				loadScoresSucceededEvent(scores);
			}
		}

		internal static void OnLoadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score)
		{
			if (loadCurrentPlayerLeaderboardScoreSucceededEvent != null)
			{
				loadCurrentPlayerLeaderboardScoreSucceededEvent(score);
			}
		}

		internal static void OnReloadDataForKeySucceeded(string key)
		{
			if (reloadDataForKeySucceededEvent != null)
			{
				reloadDataForKeySucceededEvent(key);
			}
		}

		internal static void OnLoadSnapshotSucceeded(GPGSnapshot snapshot)
		{
			if (loadSnapshotSucceededEvent != null)
			{
				loadSnapshotSucceededEvent(snapshot);
			}
		}

		internal static void OnSaveSnapshotSucceeded()
		{
			if (saveSnapshotSucceededEvent != null)
			{
				saveSnapshotSucceededEvent();
			}
		}
	}

	public class PlayGameServices
	{
		private const string PLAYER_ID = "player-1";
		private const string FILENAME = "playgames.json";

		private static bool _isSignedIn = false;

		/// <summary>
		/// What the service keeps for the player, as stored in the file.
		/// </summary>
		private class Data
		{
			public Dictionary<string, long> scores = new Dictionary<string, long>();
			public List<string> unlockedAchievements = new List<string>();
			public Dictionary<string, int> achievementSteps = new Dictionary<string, int>();
			public Dictionary<string, byte[]> snapshots = new Dictionary<string, byte[]>();
		}

		private static readonly JsonSerializerOptions _jsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		private static string filePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILENAME); }
		}

		private static Data Load()
		{
			return File.Exists(filePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(filePath), _jsonOptions) : new Data();
		}

		private static void Save(Data data)
		{
			File.WriteAllText(filePath, JsonSerializer.Serialize(data, _jsonOptions));
		}

		public static void authenticate()
		{
			attemptSilentAuthentication();
		}

		public static void attemptSilentAuthentication()
		{
			_isSignedIn = true;
			Debug.Log("PlayGameServices:attemptSilentAuthentication - signed in as " + PLAYER_ID);
			GPGManager.OnAuthenticationSucceeded(PLAYER_ID);
			GPGManager.OnReloadDataForKeySucceeded("GPGModelAllAchievementMetadataKey");
		}

		public static bool isSignedIn()
		{
			return _isSignedIn;
		}

		/// <summary>
		/// Keeps only the higher score per board, as for a board where larger is better; scoreTag
		/// is ignored and nothing signals success.
		/// </summary>
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			Data data = Load();
			long best;
			if (!data.scores.TryGetValue(leaderboardId, out best) || score > best)
			{
				data.scores[leaderboardId] = score;
				Save(data);
			}
		}

		/// <summary>
		/// timeScope, isSocial and personalWindow are ignored: the list holds at most the player's
		/// own best, where Play Games returns other players' scores too.
		/// </summary>
		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			List<GPGScore> scores = new List<GPGScore>();
			long best;
			if (Load().scores.TryGetValue(leaderboardId, out best))
			{
				scores.Add(new GPGScore { leaderboardId = leaderboardId, value = best });
			}
			GPGManager.OnLoadScoresSucceeded(scores);
		}

		/// <summary>
		/// Raises the event only when the player has a score on that board.
		/// </summary>
		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial)
		{
			long best;
			if (Load().scores.TryGetValue(leaderboardId, out best))
			{
				GPGManager.OnLoadCurrentPlayerLeaderboardScoreSucceeded(new GPGScore { leaderboardId = leaderboardId, value = best });
			}
		}

		/// <summary>
		/// Prints the stored best instead of opening the Play Games leaderboard screen.
		/// </summary>
		public static void showLeaderboard(string leaderboardId)
		{
			long best;
			bool hasScore = Load().scores.TryGetValue(leaderboardId, out best);
			Console.WriteLine("PlayGames: leaderboard " + leaderboardId + ": " + (hasScore ? best.ToString() : "no score"));
		}

		public static void showLeaderboards()
		{
			Data data = Load();
			Console.WriteLine("PlayGames: leaderboards: " + (data.scores.Count == 0 ? "no score" : string.Join(", ", data.scores.Select(pair => pair.Key + "=" + pair.Value))));
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Data data = Load();
			if (data.unlockedAchievements.Contains(achievementId))
			{
				return;
			}
			data.unlockedAchievements.Add(achievementId);
			Save(data);
			if (showsCompletionNotification)
			{
				Console.WriteLine("PlayGames: achievement unlocked: " + achievementId);
			}
		}

		/// <summary>
		/// Steps are added without limit and never unlock the achievement, whereas Play Games caps
		/// them at the achievement's total and unlocks it there.
		/// </summary>
		public static void incrementAchievement(string achievementId, int numSteps)
		{
			Data data = Load();
			int steps;
			data.achievementSteps.TryGetValue(achievementId, out steps);
			data.achievementSteps[achievementId] = steps + numSteps;
			Save(data);
		}

		/// <summary>
		/// Only ids unlocked or incremented here are listed, with 0 steps if never incremented;
		/// Play Games lists every achievement of the game.
		/// </summary>
		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			Data data = Load();
			List<GPGAchievementMetadata> metadatas = new List<GPGAchievementMetadata>();
			foreach (string id in data.unlockedAchievements.Union(data.achievementSteps.Keys))
			{
				int steps;
				data.achievementSteps.TryGetValue(id, out steps);
				metadatas.Add(new GPGAchievementMetadata { achievementId = id, completedSteps = steps });
			}
			return metadatas;
		}

		public static void showAchievements()
		{
			Data data = Load();
			Console.WriteLine("PlayGames: achievements unlocked: " + (data.unlockedAchievements.Count == 0 ? "none" : string.Join(", ", data.unlockedAchievements))
				+ "; steps: " + (data.achievementSteps.Count == 0 ? "none" : string.Join(", ", data.achievementSteps.Select(pair => pair.Key + "=" + pair.Value))));
		}

		/// <summary>
		/// createIfMissing and conflictPolicy are ignored: the named snapshot is always written,
		/// replacing any earlier one.
		/// </summary>
		public static void saveSnapshot(string snapshotName, bool createIfMissing, byte[] data, string description, GPGSnapshotConflictPolicy conflictPolicy)
		{
			Data stored = Load();
			stored.snapshots[snapshotName] = data;
			Save(stored);
			Debug.Log("PlayGameServices:saveSnapshot - " + snapshotName + " (" + description + "), " + data.Length + " bytes");
			GPGManager.OnSaveSnapshotSucceeded();
		}

		/// <summary>
		/// Raises the event only when a snapshot of that name was saved.
		/// </summary>
		public static void loadSnapshot(string snapshotName)
		{
			byte[] data;
			if (Load().snapshots.TryGetValue(snapshotName, out data))
			{
				GPGManager.OnLoadSnapshotSucceeded(new GPGSnapshot(data));
			}
		}
	}
}
