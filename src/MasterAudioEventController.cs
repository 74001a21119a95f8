/*
 * Steps through an ascending list of beat times as the song position is fed in, calling
 * EventHandler on every registered audio controller once per beat. SetEvents is expected before
 * Start, which logs an error while events are still null, and before any CheckForEvent call.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterAudioEventController : MonoBehaviour {
    [SerializeField]
    private List<AudioEventController> audioEventControllers;

    private List<Beat> events;

    // track how many events have occurred
    private int currentBeat;
    
    void Start()
    {
        if (events == null) {
            Debug.LogError("MasterAudioEventController.Start: events can not be null", this);
            return;
        }
    }

    public void CheckForEvent(float songPosition) {
        if (currentBeat < events.Count) {
            // At most one beat advances per call, so several beats passed within one frame are
            // spread over the following calls.
            if (songPosition >= events[currentBeat].time) {
                foreach (AudioEventController audioEvent in audioEventControllers) {
                    audioEvent.EventHandler();
                }
                ++currentBeat;
            }
        }
    }

    public void SetEvents(List<Beat> newEvents) {
        events = newEvents;
    }

    public void AddAudioEventControllers(List<AudioEventController> audioEventControllers) {
        this.audioEventControllers.AddRange(audioEventControllers);
    }

    public void AddAudioEventControllers(List<GameObject> gameObjects) {
        foreach (GameObject gameObject in gameObjects) {
            // Searches each object and its children; by default only active components are
            // returned.
            audioEventControllers.AddRange(gameObject.GetComponentsInChildren<AudioEventController>());
        }
    }
}
