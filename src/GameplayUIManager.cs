/*
 * A static relay that lets gameplay code notify the UI without holding references to it. Each
 * method raises its matching static event only when at least one handler is subscribed, and does
 * nothing otherwise. Listeners subscribe to the events directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameplayUIManager
{
    public static event UnityAction bubbleHidEvent;
    public static event UnityAction levelUpEvent;
    public static event UnityAction<string> statusChangedEvent;
    public static event UnityAction<string> freePoopStatusActivatedEvent;
    public static event UnityAction<PetState> emotionChangedEvent;
    public static event UnityAction<bool> lightsToggledEvent;

    public static void HideBubble()
    {
        if (bubbleHidEvent != null)
        {
            bubbleHidEvent();
        }
    }

    public static void DoLevelUp()
    {
        if (levelUpEvent != null)
        {
            levelUpEvent();
            // This status update sits inside the subscriber check, so "EVOLVING!" is sent only
            // when something listens to levelUpEvent.
            UpdateStatus ("EVOLVING!");
        }
    }

    public static void FreePoopStatus(string newStatus)
    {
        if (freePoopStatusActivatedEvent != null)
        {
            freePoopStatusActivatedEvent(newStatus);
        }
    }

    public static void UpdateStatus(string newStatus)
    {
        if (statusChangedEvent != null)
        {
            statusChangedEvent(newStatus);
        }
    }

    public static void UpdateEmotion(PetState emotion)
    {
        if (emotionChangedEvent != null)
        {
            emotionChangedEvent(emotion);
        }
    }

    /// <summary>
    /// show defaults to true, so a bare call reports the light as on.
    /// </summary>
    public static void ToggleLight(bool show = true)
    {
        if (lightsToggledEvent != null)
        {
            lightsToggledEvent(show);
        }
    }
}
