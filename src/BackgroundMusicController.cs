/*
 * Static relay in which each method raises a static event for listeners to act on, and does
 * nothing when no handler is attached. SettingManager's audio flag decides whether PlayAudio and
 * PlayRandom fire at all.
 */
using UnityEngine;
using UnityEngine.Events;

public class BackgroundMusicController
{
    public static event UnityAction backgroundMusicStoppedEvent;
    public static event UnityAction backgroundMusicRestartedEvent;
    public static event UnityAction<bool> backgroundMusicPlayedEvent;
    public static event UnityAction<int> audioPlayedEvent;

    public static void StopBackgroudMusic()
    {
        if (backgroundMusicStoppedEvent != null)
            backgroundMusicStoppedEvent();
    }

    public static void RestartBackgroundMusic()
    {
        if (backgroundMusicRestartedEvent != null)
            backgroundMusicRestartedEvent();
    }

    public static void PlayBackgroundMusic(bool isAction = false)
    {
        // With audio off, the music event still fires, but with isAction forced to false.
        if (!SettingManager.isAudioEnabled)
            isAction = false;

        if (backgroundMusicPlayedEvent != null)
            backgroundMusicPlayedEvent(isAction);
    }

    public static void PlayAudio(int index = 0)
    {
        if (!SettingManager.isAudioEnabled)
            return;

        if (audioPlayedEvent != null)
            audioPlayedEvent(index);

    }

    public static void PlayRandom(params int[] ids)
    {
        if (!SettingManager.isAudioEnabled)
            return;

        // The integer Random.Range excludes its upper bound, so any index in ids can be picked. An
        // empty array gives ids[0] and throws.
        PlayAudio(ids[Random.Range(0, ids.Length)]);
    }


}
