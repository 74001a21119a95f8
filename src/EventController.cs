/*
 * Stores event times for subclasses, optionally shifted by a fixed offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventController : MonoBehaviour {
    [SerializeField]
    private float offset;
    [SerializeField]
    protected List<float> events;

    /// <summary>
    /// A non-zero offset shifts a copy, so 0.5 turns 1, 2 into 1.5, 2.5. A zero offset keeps the
    /// caller's list, which AddEvent then also grows.
    /// </summary>
    public void SetEvents(List<float> newEvents) {
        if (offset != 0) {
            events = new List<float>(newEvents);
            for (int i = 0; i < events.Count; ++i) {
                events[i] = events[i] + offset;
            }
        }
        else {
            events = newEvents;
        }
    }

    public void AddEvent(float time) {
        events.Add(time);
    }
}
