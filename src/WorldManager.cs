/*
 * Persists the pet's distance and LandGenerator's next obstacle index and position in PlayerPrefs.
 * They are saved on every TimeManager second, and the saved obstacle state is passed back to
 * LandGenerator when WorldManager is first used.
 */
using UnityEngine;
using UnityEngine.Events;

public static class WorldManager
{
    static int _landIndex;
    static float _landPos;

    const string OBSTACLE_INDEX_SAVE = "LandIndex";
    const string OBSTACLE_POS_SAVE = "LandPos";
    const string PET_POSITION_SAVE = "PetPos";

    /// <summary>
    /// Runs once, on first use of any WorldManager member. Missing keys read as 0, and a position
    /// of 0 makes InitLandData treat the world as new.
    /// </summary>
    static WorldManager()
    {
        TimeManager.secondPassedEvent += UpdateWorldInfo;
        _landIndex = PlayerPrefs.GetInt(OBSTACLE_INDEX_SAVE);
        _landPos = PlayerPrefs.GetFloat(OBSTACLE_POS_SAVE);
        LandGenerator.InitLandData(_landIndex, _landPos);
    }

    public static float lastXPos
    {
        get { return PlayerPrefs.GetFloat(WorldManager.PET_POSITION_SAVE, 0.0f); }
    }

    static void UpdateWorldInfo()
    {
        PlayerPrefs.SetFloat(PET_POSITION_SAVE, MyPet.distance);
        PlayerPrefs.SetInt(OBSTACLE_INDEX_SAVE, LandGenerator._nextObstacleIndex);
        PlayerPrefs.SetFloat(OBSTACLE_POS_SAVE, LandGenerator._nextObstaclePos);
    }

    /// <summary>
    /// The saved prefs and LandGenerator's next obstacle are cleared, so the per-second save keeps
    /// the fresh world.
    /// </summary>
    public static void ResetWorld()
    {
        PlayerPrefs.SetFloat(PET_POSITION_SAVE, 0.0f);
        PlayerPrefs.SetInt(OBSTACLE_INDEX_SAVE, 0);
        PlayerPrefs.SetFloat(OBSTACLE_POS_SAVE, 0.0f);
        LandGenerator._nextObstacleIndex = 0;
        LandGenerator._nextObstaclePos = 0.0f;
    }
}
