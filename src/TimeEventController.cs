using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes eventHandler at each stored time, measured from level load. The coroutine is started on
/// every enable and walks the list again from the first entry.
/// </summary>
public class TimeEventController : EventController {
    [SerializeField]
    private UnityEvent eventHandler;

    void OnEnable() {
        StartCoroutine(EventTimer());
    }

    IEnumerator EventTimer() {
        for (int i = 0; i < events.Count; ++i) {
            float timeToWait = events[i] - Time.timeSinceLevelLoad;
            if (timeToWait > 0) {
                yield return new WaitForSeconds(timeToWait);
            }
            eventHandler.Invoke();
        }
    }
}
