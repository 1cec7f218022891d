/*
 * Drives background music and indexed clips in response to static events raised by
 * BackgroundMusicController. Handlers are attached in OnEnable and detached in OnDisable, so a
 * disabled player ignores every event. A stop event halts both background sources, a restart event
 * plays the first and stops the second, and a toggle event crossfades between them in a coroutine.
 * Clips from bgMusics play on the separate voice-over source.
 */
using UnityEngine;
using System.Collections;

public class AudioPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioSource backgroundAudio;

    [SerializeField]
    private AudioSource backgroundAudio2;

    [SerializeField]
    private AudioSource voiceOverAudio;

    [SerializeField]
    private AudioClip[] bgMusics = new AudioClip[0];
    
    void OnEnable()
    {
        BackgroundMusicController.backgroundMusicPlayedEvent += ToggleBackgroundMusic;
        BackgroundMusicController.backgroundMusicRestartedEvent += RestartBackgroundMusic;
        BackgroundMusicController.audioPlayedEvent += PlayAudio;
        BackgroundMusicController.backgroundMusicStoppedEvent += StopAllBackgroundMusic;
    }

    private void StopAllBackgroundMusic()
    {
        backgroundAudio.Stop();
        backgroundAudio2.Stop();
    }

    private void RestartBackgroundMusic()
    {
        backgroundAudio.Play();
        backgroundAudio2.Stop();
    }
    
    private void ToggleBackgroundMusic(bool isAction)
    {
        StartCoroutine(CrossfadeAudio(isAction));
    }

    /// <summary>
    /// Runs ten steps 0.05 s apart, about half a second in all. With isAction true the second
    /// source starts first, then step i sets the first to 1 - 0.1i and the second to 0.1i, so they
    /// end at 0.1 and 0.9. With false only the first source fades in, from 0 up to 0.9, and the
    /// second keeps its volume and playback.
    /// </summary>
    IEnumerator CrossfadeAudio(bool isAction)
    {
        if(isAction)
        {
            backgroundAudio2.Play();
        }

        for(int i = 0; i < 10; i++)
        {
            if(isAction)
            {
                backgroundAudio.volume = 1 - 0.1f * i;
                backgroundAudio2.volume = 0.1f * i;
            }
            else
            {
                backgroundAudio.volume = 0.1f * i;
            }

            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// i indexes bgMusics directly, and the array starts empty, so any index throws unless clips
    /// were assigned in the inspector.
    /// </summary>
    private void PlayAudio(int i)
    {
        voiceOverAudio.clip = bgMusics[i];
        voiceOverAudio.Play();
    }

    void OnDisable()
    {
        BackgroundMusicController.backgroundMusicPlayedEvent -= ToggleBackgroundMusic;
        BackgroundMusicController.backgroundMusicRestartedEvent -= RestartBackgroundMusic;
        BackgroundMusicController.audioPlayedEvent -= PlayAudio;
        BackgroundMusicController.backgroundMusicStoppedEvent -= StopAllBackgroundMusic;
    }
}
