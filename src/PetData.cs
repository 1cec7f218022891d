/*
 * Keeps the pet's persistent values in static properties backed by PlayerPrefs. The static
 * constructor loads them, and each changing method writes its result straight back. Upgrade levels
 * use one key per UpgradeType, made by appending the enum's name to the upgrade prefix. Every
 * property has a private setter, so values change only through this class's methods.
 */
using UnityEngine;

/// <summary>
/// Stores personalized data of the pet.
/// </summary>
public static class PetData
{
    public static int petNumber { get; private set; }
    public static string petName { get; private set; }
    public static int walletLevel { get; private set; }
    public static int stomachLevel { get; private set; }
    public static int feelingsLevel { get; private set; }
    public static int sleepLevel { get; private set; }
    public static int hygeneLevel { get; private set; }
    public static int expLevel { get; private set; }
    public static int extraCoinLevel { get; private set; }
    public static int videoReviveRemainCount { get; private set; }

    private const string PREF_PET_NUMBER = "PetNumber";
    private const string PREF_PET_NAME = "PetName";
    private const string PREF_PET_LEVEL = "PetLevel";
    private const string PREF_PET_EXP = "PetExp";
    private const string PREF_VIDEO_REVIVE_REMAIN_COUNT = "VideoReviveRemainCount";
    private const string PREF_UPGRADE_LEVEL = "UpgradeLevel";

    /// <summary>
    /// Runs once, on first access. The defaults are pet 1, name "Brian" and 3 revives; the saved
    /// upgrade levels are read back.
    /// </summary>
    static PetData()
    {
        petNumber = PlayerPrefs.GetInt(PREF_PET_NUMBER, 1);
        petName = PlayerPrefs.GetString(PREF_PET_NAME, "Brian");
        videoReviveRemainCount = PlayerPrefs.GetInt(PREF_VIDEO_REVIVE_REMAIN_COUNT, 3);
        // Upgrade adds to the current level, so this rebuild relies on every level still being
        // zero; it also rewrites each loaded value to its key.
        foreach (UpgradeType uType in System.Enum.GetValues(typeof(UpgradeType)))
            Upgrade(uType, PlayerPrefs.GetInt(PREF_UPGRADE_LEVEL + uType, 0));
    }

    public static void UpdatePetNumber()
    {
        // increment "PetNumber"
        petNumber++;
        // Saved at once so the new number survives a restart.
        PlayerPrefs.SetInt(PREF_PET_NUMBER, petNumber);
    }

    public static void ResetReviveFromVideoReward()
    {
        // resets revive count to 3
        videoReviveRemainCount = 3;
        PlayerPrefs.SetInt(PREF_VIDEO_REVIVE_REMAIN_COUNT, videoReviveRemainCount);
    }

    public static void ConsumeRewardVideo()
    {
        // decrement "VideoReviveRemainCount"
        videoReviveRemainCount--;
        // There is no floor here; further calls push the count below zero and save it that way.
        PlayerPrefs.SetInt(PREF_VIDEO_REVIVE_REMAIN_COUNT, videoReviveRemainCount);
    }

    /// <summary>
    /// Maps each UpgradeType to its property; a type with no case logs a message and yields 0.
    /// </summary>
    public static int GetUpgradeLevel(UpgradeType uType)
    {
        switch (uType)
        {
            case UpgradeType.ExpUp:
                return expLevel;
            case UpgradeType.ExtraCoin:
                return extraCoinLevel;
            case UpgradeType.Feelings:
                return feelingsLevel;
            case UpgradeType.Hygene:
                return hygeneLevel;
            case UpgradeType.Sleeping:
                return sleepLevel;
            case UpgradeType.Stomach:
                return stomachLevel;
            case UpgradeType.Wallet:
                return walletLevel;
            default:
                Debug.Log("UpgradeType " + uType + " was not found!");
                break;
        }
        
        return 0;
    }

    /// <summary>
    /// The new level is saved. A negative lvl lowers the level. An unknown type is ignored.
    /// </summary>
    public static void Upgrade(UpgradeType uType, int lvl = 1)
    {
        switch (uType)
        {
            case UpgradeType.ExpUp:
                expLevel += lvl;
                break;
            case UpgradeType.ExtraCoin:
                extraCoinLevel += lvl;
                break;
            case UpgradeType.Feelings:
                feelingsLevel += lvl;
                break;
            case UpgradeType.Hygene:
                hygeneLevel += lvl;
                break;
            case UpgradeType.Sleeping:
                sleepLevel += lvl;
                break;
            case UpgradeType.Stomach:
                stomachLevel += lvl;
                break;
            case UpgradeType.Wallet:
                walletLevel += lvl;
                break;
        }
        // The level is read back through GetUpgradeLevel, so a type with no case stores 0 under
        // its key.
        PlayerPrefs.SetInt(PREF_UPGRADE_LEVEL + uType, GetUpgradeLevel(uType));
    }

    /// <summary>
    /// Removes five keys but none of the upgrade keys. The static properties keep their current
    /// values until the class is loaded again.
    /// </summary>
    public static void WipeData()
    {
        PlayerPrefs.DeleteKey(PREF_PET_NUMBER);
        PlayerPrefs.DeleteKey(PREF_PET_NAME);
        PlayerPrefs.DeleteKey(PREF_PET_LEVEL);
        PlayerPrefs.DeleteKey(PREF_PET_EXP);
        PlayerPrefs.DeleteKey(PREF_VIDEO_REVIVE_REMAIN_COUNT);
    }
}
