/*
 * Logs the audio source's playback position in seconds every frame.
 */
using UnityEngine;

public class TimerLog : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;

    private void Update()
    {
        Debug.Log(audioSource.time);
    }
}
