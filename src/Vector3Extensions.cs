/*
 * Formats a Vector3 as "(x, y, z)" from each component's default float string.
 */
using UnityEngine;

public static class Vector3Extensions
{
  public static string ToFullString(this Vector3 vec)
  {
    return "(" + vec.x + ", " + vec.y + ", " + vec.z + ")";
  }
}
