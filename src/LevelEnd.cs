/*
 * Invokes onEnter when a trigger collider with the configured tag enters.
 */
using UnityEngine;
using UnityEngine.Events;

public class LevelEnd : MonoBehaviour
{
    [SerializeField]
    private string tagTrigger;
    [SerializeField]
    private UnityEvent onEnter;

    void OnTriggerEnter (Collider other) {
        if (other.CompareTag(tagTrigger)) {
            onEnter.Invoke();
        }
    }
}
