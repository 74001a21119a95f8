/*
 * Returns the GameObject's existing component of type T, adding a new one only when none exists.
 */
using UnityEngine;

public static class MonoBehaviorExtensions
{
  public static T GetOrAddComponent<T>(this GameObject go) where T: Component
  {
    T component = go.GetComponent<T>();
    if (component == null)
    {
      component = go.AddComponent<T>();
    }
    return component;
  }
}
