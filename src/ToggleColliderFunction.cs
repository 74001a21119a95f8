/*
 * Offers a public method that flips the enabled state of any collider passed in.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleColliderFunction : MonoBehaviour
{
  public void ToggleCollider(Collider collider)
  {
    collider.enabled = !collider.enabled;
  }
}
