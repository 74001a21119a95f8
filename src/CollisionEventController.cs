/*
 * Fires an event wired in the inspector when a trigger collider on the configured layer enters.
 */
using UnityEngine;
using UnityEngine.Events;

public class CollisionEventController : MonoBehaviour {
    [SerializeField]
    private string collisionLayerName;
    [SerializeField]
    private UnityEvent collisionEvent;

    private int collisionLayer;

    void Awake() {
        collisionLayer = LayerMask.NameToLayer(collisionLayerName);
        // NameToLayer gives -1 for an unknown name; the error is logged, and after that no
        // collider layer can match.
        if (collisionLayer == -1) {
            Debug.LogError("KilledByCollision.Awake: collisonLayerName " + collisionLayerName + " not found");
        }
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.layer == collisionLayer) {
            collisionEvent.Invoke();
        }
    }
}
