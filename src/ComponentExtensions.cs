/*
 * Lets any component get or add a component on its GameObject, using the GameObject extension.
 */
using UnityEngine;

public static class ComponentExtensions
{
  public static T GetOrAddComponent<T>(this Component comp) where T : Component
  {
    return MonoBehaviorExtensions.GetOrAddComponent<T>(comp.gameObject);
  }
}
