using System;

/// <summary>
/// One achievement in tiers, set in PlayGameGameManager's inspector: requirementArray[i] is what
/// tier i needs and achievementIdAndroidArray[i] its Play Games id. An incremental one counts up
/// in currentCompleted.
/// </summary>
[Serializable]
public class AchievementInfo
{
	public bool isIncrement;
	public int currentCompleted;
	public int[] requirementArray = new int[0];
	public string[] achievementIdAndroidArray = new string[0];
}
