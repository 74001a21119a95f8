/*
 * Fires the same list of times two ways, from a coroutine and from Update, so the debug methods
 * can log how close each path lands to Time.time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventControllerTimeTest : MonoBehaviour
{
    [SerializeField]
    private List<float> events;
    [SerializeField]
    private UnityEvent eventHandlerCoroutine;
    [SerializeField]
    private UnityEvent eventHandlerUpdate;

    private int updateEventIndex, coroutineEventIndex;

    void Awake() {
        StartCoroutine(EventTimer());
    }
    
    IEnumerator EventTimer() {
        // Past-due times make timeToWait zero or negative, so those events fire back to back in
        // the same frame without waiting; the times are assumed to be ascending.
        while (coroutineEventIndex < events.Count) {
            float timeToWait = events[coroutineEventIndex] - Time.time;
            if (timeToWait > 0) {
                yield return new WaitForSeconds(timeToWait);
            }
            eventHandlerCoroutine.Invoke();
            coroutineEventIndex++;
        }
    }

    void Update() {
        while (updateEventIndex < events.Count) {
            // Stops at the first future time and resumes there next frame; all events already due
            // fire in one frame.
            if (Time.time < events[updateEventIndex]) {
                return;
            }
            eventHandlerUpdate.Invoke();
            updateEventIndex++;
        }
    }

    public void DebugEventUpdate() {
        // When called from eventHandlerUpdate, updateEventIndex has not been incremented yet, so it
        // indexes the event just fired.
        Debug.Log(updateEventIndex + ": event=" + events[updateEventIndex] + ", true=" + Time.time, this);
    }

    public void DebugEventCoroutine() {
        Debug.Log(coroutineEventIndex + ": event=" + events[coroutineEventIndex] + ", true=" + Time.time, this);
    }
}
