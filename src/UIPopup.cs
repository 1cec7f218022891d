using UnityEngine;

/// <summary>
/// A short text for the player ("Head Mutation!"), shown in the gameplay status bar
/// (GameplayUIManager.UpdateStatus, UIGameplay).
/// </summary>
public static class UIPopup
{
	public static void PopUpText(string text)
	{
		GameplayUIManager.UpdateStatus(text);
	}
}
