using System;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// The managers the game finds in its scene, under "Managers", and the need systems under
	/// "NeedSystems". The save manager comes first: everything after it may read the saves.
	/// </summary>
	static void BuildManagers()
	{
		GameObject managers = Obj("Managers");
		Obj("GameSaveManager", managers).AddComponent<GameSaveManager>();
		Obj("TimeManager", managers).AddComponent<TimeManager>();
		Obj("EnergyManager", managers).AddComponent<EnergyManager>();
		Obj("ClutterManager", managers).AddComponent<ClutterManager>();
		Obj("MutationManager", managers).AddComponent<MutationManager>();
		Obj("AbstractionManager", managers).AddComponent<AbstractionManager>();
		Obj("TutorialManager", managers).AddComponent<TutorialManager>();
		Obj("HabitManager", managers).AddComponent<HabitManager>();
		Obj("GameEventManager", managers).AddComponent<GameEventManager>();
		Obj("UpgradeManager", managers).AddComponent<UpgradeManager>();
		Obj("InGameInputController", managers).AddComponent<InGameInputController>();
		Obj("NotificationLocalManager", managers).AddComponent<NotificationLocalManager>();

		// What lives through scene reloads (sign-in, ads, music) is made once from a prefab.
		Obj("PermanentsManager", managers).AddComponent<PermanentsManager>().permanentsPrefab = BuildPermanents();

		// LoveSystem has no behaviour of its own and stays out (it would hold the need forever).
		GameObject needs = Obj("NeedSystems");
		Obj("HungerSystem", needs).AddComponent<HungerSystem>();
		Obj("HygeneSystem", needs).AddComponent<HygeneSystem>();
		Obj("SleepSystem", needs).AddComponent<SleepSystem>();
		Obj("BoredomSystem", needs).AddComponent<BoredomSystem>();
		Obj("SyringeSystem", needs).AddComponent<SyringeSystem>();
	}

	/// <summary>
	/// The prefab PermanentsManager instantiates once and keeps: Play Games, ads and the audio
	/// player with its three sources and a blank clip per sound id (AUDIO, AudioCategory).
	/// </summary>
	static GameObject BuildPermanents()
	{
		GameObject permanents = Obj("Permanents");

		GameObject playGames = Obj("PlayGameGameManager", permanents);
		PlayGameGameManager playGamesManager = playGames.AddComponent<PlayGameGameManager>();
		var leaderboardIds = new string[(int)LeaderboardName._LastDoNotUse];
		for (int i = 0; i < leaderboardIds.Length; i++)
			leaderboardIds[i] = "leaderboard_" + (LeaderboardName)i;
		Set(playGamesManager, "_leaderboardIdAndroidArray", leaderboardIds);
		Set(playGamesManager, "_leaderboardIdIOSArray", leaderboardIds.Clone());
		var achievements = new AchievementInfo[(int)AchievementName._LastDoNotUse];
		for (int i = 0; i < achievements.Length; i++)
		{
			achievements[i] = new AchievementInfo();
			achievements[i].isIncrement = (AchievementName)i != AchievementName.Distance;
			achievements[i].requirementArray = new int[] { 1, 10, 50 };
			achievements[i].achievementIdAndroidArray = new string[] { "achievement_" + (AchievementName)i + "_1", "achievement_" + (AchievementName)i + "_2", "achievement_" + (AchievementName)i + "_3" };
		}
		Set(playGamesManager, "_achievementInfoArray", achievements);

		Obj("AdsManager", permanents).AddComponent<AdsManager>();

		AudioPlayer audioPlayer = Obj("AudioPlayer", permanents).AddComponent<AudioPlayer>();
		Set(audioPlayer, "backgroundAudio", Obj("BackgroundAudio", audioPlayer.gameObject).AddComponent<AudioSource>());
		Set(audioPlayer, "backgroundAudio2", Obj("BackgroundAudio2", audioPlayer.gameObject).AddComponent<AudioSource>());
		Set(audioPlayer, "voiceOverAudio", Obj("VoiceOverAudio", audioPlayer.gameObject).AddComponent<AudioSource>());
		var clips = new AudioClip[Math.Max(MaxConstant(typeof(AUDIO)), MaxConstant(typeof(AudioCategory))) + 1];
		for (int i = 0; i < clips.Length; i++)
		{
			clips[i] = AudioClip.Create("Sound" + i, 44100, 1, 44100, false);
		}
		Set(audioPlayer, "bgMusics", clips);

		return Engine.Prefab(permanents);
	}

	static int MaxConstant(Type type)
	{
		int max = -1;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (field.IsLiteral && field.FieldType == typeof(int))
				max = Math.Max(max, (int)field.GetRawConstantValue());
		}
		return max;
	}

	/// <summary>
	/// The game's start. Created last so its Start runs after the others' (EnergyManager's state,
	/// the HUD's first status).
	/// </summary>
	static void BuildGameManager()
	{
		Obj("GameManager").AddComponent<GameManager>();
	}
}
