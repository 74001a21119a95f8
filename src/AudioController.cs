/*
 * Drives a rhythm level from the audio DSP clock. Another component hands in the beat list through
 * SetBeats before Awake runs. Awake passes that list to the event and combo systems, schedules
 * every music source to start at one shared DSP time, and sets the song clock's zero point
 * audioDelay seconds earlier. Each Update derives the song position from AudioSettings.dspTime and
 * feeds it to the combo and event checks, while the player advances by the DSP time elapsed since
 * the last frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a beat's song time in seconds with the controller of its beat object.
/// </summary>
public struct Beat
{
    public float time;
    public BeatController beatController;

    public Beat(float newTime, BeatController newBeatController)
    {
        time = newTime;
        beatController = newBeatController;
    }
}

public class AudioController : MonoBehaviour
{
    [SerializeField] private double audioDelay; // Because of the player's dynamic speed, we want the beats generated to be at a certain time after the music starts playing. 
                                                // Since beats don't move, this functions as a scrolling bar that notes follow. 
    [SerializeField] private double audioStartupTime; // This is the inherent time it takes to start the music
    [SerializeField] private AudioSource mainAudioSource;
    [SerializeField] private List<AudioSource> audioSources; // Additional audio sources for the music
    [Header("Audio Timed Components")]
    [SerializeField] private ComboSystem comboSystem;
    [SerializeField] private MoveAcrossTile player;
    [SerializeField] private MasterAudioEventController masterAudioEventController;

    private List<Beat> beats;
    /// <summary>
    /// priorTime is the DSP time of the previous frame, and initialTime is the DSP time at which
    /// the song position is zero.
    /// </summary>
    private double priorTime;
    private double initialTime;
    private double trueInitialTime;
    private bool paused;

    private void Awake()
    {
        if (beats == null)
        {
            Debug.LogError("AudioController.Awake: Not initialized with beats properly");
            return;
        }

        masterAudioEventController.SetEvents(beats);
        comboSystem.SetBeats(beats);

        trueInitialTime = AudioSettings.dspTime + audioStartupTime;

        PlayAudioSource(mainAudioSource, GameManager.audioState.audioClip, trueInitialTime);
        foreach (AudioSource source in audioSources)
        {
            PlayAudioSource(source, GameManager.audioState.audioClip, trueInitialTime);
        }

        // Song position runs audioDelay ahead of the music. With dspTime 10, audioStartupTime 0.5
        // and audioDelay 2, the music starts at 10.5 but initialTime is 8.5, so the song position
        // is already 2 when the first note sounds.
        initialTime = trueInitialTime - audioDelay;
        priorTime = initialTime;
    }

    private void Update()
    {

        // handles pausing of the gameplay midgame

        if (Input.GetButtonDown("Pause Audio") && mainAudioSource.time != 0)
        {
            if (paused)
            {
                mainAudioSource.Play();
                foreach (AudioSource source in audioSources)
                {
                    source.Play();
                }
            }
            else
            {
                mainAudioSource.Pause();
                foreach (AudioSource source in audioSources)
                {
                    source.Pause();
                }
            }

            paused = !paused;
        }

        double curTime = AudioSettings.dspTime;
        double deltaTime = curTime - priorTime;

        // While paused, both start times move forward by the frame's elapsed time, so curTime -
        // initialTime stays constant and nothing is judged or moved.
        if (paused)
        {
            initialTime += deltaTime;
            trueInitialTime += deltaTime;
        }
        else if (curTime >= initialTime)
        {
            double songPosition = curTime - initialTime;

            comboSystem.CheckForCombo((float)songPosition);
            player.UpdatePosition((float)deltaTime);
            masterAudioEventController.CheckForEvent((float)songPosition);
        }

        priorTime = curTime;
    }

    /// <summary>
    /// Must run before Awake, which logs an error and skips the whole startup when beats is still
    /// null.
    /// </summary>
    public void SetBeats(List<Beat> newBeats)
    {
        beats = newBeats;
    }

    public void SetObstacles(List<GameObject> obstacles)
    {
        masterAudioEventController.AddAudioEventControllers(obstacles);
    }

    private void PlayAudioSource(AudioSource audioSource, AudioClip audioClip, double playTime)
    {
        audioSource.clip = audioClip;
        // Scheduling every source at the same DSP playTime keeps the main and extra sources in
        // step.
        audioSource.PlayScheduled(playTime);
        audioSource.volume = GameManager.audioState.volume;
    }
}
