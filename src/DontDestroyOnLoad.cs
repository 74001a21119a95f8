/*
 * On awake, keeps this GameObject across scene loads, then removes only this script.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
  void Awake()
  {
    DontDestroyOnLoad(gameObject);
    Destroy(this);
  }
}
