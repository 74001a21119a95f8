/*
 * Passes a timed call on to listeners wired in the inspector, but only while the object is active
 * in the hierarchy.
 */
using UnityEngine;
using UnityEngine.Events;

public class AudioEventController : MonoBehaviour {
    [SerializeField]
    private UnityEvent eventHandler;

    // called from track
    public void EventHandler() {
        if (gameObject.activeInHierarchy) {
            eventHandler.Invoke();
        }
    }
}
