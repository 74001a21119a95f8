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

    private int i, j;

    void Awake() {
        StartCoroutine(EventTimer());
    }
    
    /// <summary>
    /// Waits relative to Time.time; times already passed fire at once in the same frame.
    /// </summary>
    IEnumerator EventTimer() {
        while (j < events.Count) {
            float timeToWait = events[j] - Time.time;
            if (timeToWait > 0) {
                yield return new WaitForSeconds(timeToWait);
            }
            eventHandlerCoroutine.Invoke();
            j++;
        }
    }

    void Update() {
        // Fires every due time this frame and stops at the first future one, so times must be
        // ascending.
        while (i < events.Count) {
            if (Time.time < events[i]) {
                return;
            }
            eventHandlerUpdate.Invoke();
            i++;
        }
    }

    public void DebugEventUpdate() {
        // When called from eventHandlerUpdate, i has not been incremented yet, so it indexes the
        // event just fired.
        Debug.Log(i + ": event=" + events[i] + ", true=" + Time.time, this);
    }

    public void DebugEventCoroutine() {
        Debug.Log(j + ": event=" + events[j] + ", true=" + Time.time, this);
    }
}
