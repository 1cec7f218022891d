/*
 * Button handlers that leave the game for the main menu, return to the game state, or capture a
 * live (non-death), non-full screenshot.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviour {
	
	#region Methods

	public void GameMenuButtonPressed (){
		// Outside the game state, or while offline poop is being generated, the menu opens only if
		// energy remains; during plain play energy is not checked.
		if(!StateManager.Compare(State.Game) || ClutterManager.generatingOfflinePoop){
			if(EnergyManager.isNoEnergy) return;
		}
		StateManager.Set(State.MainMenu);
	}

	public void BackToGameButtonPressed ()
	{
		StateManager.Set(State.Game);
	}

	public void TakeScreenShot ()
	{
		ShareManager.TakeScreenshot (false, true);
	}
	#endregion
}
