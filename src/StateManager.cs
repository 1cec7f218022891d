/*
 * Holds the single global game state and runs side effects on a change: listeners are notified
 * first, then the switch pauses time for events, stops systems on dying, clears the world and
 * revives the pet on Revive, or pauses the pet on the main menu.
 */
using UnityEngine;
using UnityEngine.Events;

public static class StateManager
{
    public static State curState
    {
        get; private set;
    }

    public static event UnityAction<State> stateChangedEvent;

    public static bool Compare(State state)
    {
        return curState == state;
    }

    public static bool Compare(params State[] states)
    {
        foreach (State s in states)
        {
            if (Compare(s))
            {
                return true;
            }
        }
        return false;
    }

    public static void Set(State state)
    {
        // Setting the current state again does nothing: no event and no side effects.
        if (curState == state)
            return;

        curState = state;

        // Listeners run before the switch; this is how PetAI resumes on entering Game.
        if (stateChangedEvent != null)
            stateChangedEvent(state);

        switch (curState)
        {
            case State.GameEvent:
                TimeManager.PauseTime();
                UIEvent.instance.Toggle(true);
                break;
            case State.Dying:
                MechanicManager.StopSystem();
                GameplayUIManager.HideBubble();
                MachineManager.Reset();
                break;
            case State.Revive:
            	AlbumManager.DeleteDeathAlbumItems ();
                // The saved death key must be cleared before DoRevive, whose InitPet would
                // otherwise restore the death.
                MyPet.ai.ClearPrefData();
                //hide all possible poop and food
                FoodController.DestroyAllFoods();
                ClutterManager.DestroyAllPoopies();
                Nightmare.DestroyAllNightmares ();
                GameEventManager.Reset ();
                MyPet.ai.DoRevive();
                ClutterManager.DoRevivePoop();
                GameplayUIManager.UpdateStatus("I'M ALIVE!");
                break;
            case State.MainMenu:
                // One pause request per entry to the menu; PetAI releases it when Game is entered
                // again.
                MyPet.ai.TogglePausePet();
                MyPet.petMovement.ToggleMove(false);
                break;
            default:
                break;
        }
    }

}
