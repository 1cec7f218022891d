/*
 * Lets events wired in the inspector play a sound by index.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour
{
    public void Play(int index)
    {
        BackgroundMusicController.PlayAudio(index);
    }
}
