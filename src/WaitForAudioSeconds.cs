/*
 * Holds a coroutine until the audio source's playback position reaches the given seconds, so the
 * wait follows the audio clock, not game time.
 */
using UnityEngine;

public class WaitForAudioSeconds : CustomYieldInstruction
{
  AudioSource audioSource;
  float time;
  public WaitForAudioSeconds(AudioSource newAudioSource, float newTime)
  {
    this.audioSource = newAudioSource;
    this.time = newTime;
  }
  public override bool keepWaiting
  {
    get
    {
      return this.audioSource.time < this.time;
    }
  }
}
