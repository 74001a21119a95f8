using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MaterialController : MonoBehaviour
{
  // This script temporarily changes the material on an object for a given time

  [SerializeField]
  private Material onMaterial;

  [SerializeField]
  private Material offMaterial;

  public void ChangeMaterial(float time)
  {
    // Restarting cancels any pending switch back, so the latest call's time wins.
    StopAllCoroutines();
    StartCoroutine(MaterialTimer(time));
  }

  IEnumerator MaterialTimer(float time)
  {
    GetComponent<Renderer>().material = onMaterial;
    yield return new WaitForSeconds(time);
    // Always ends on offMaterial, whatever material was there before.
    GetComponent<Renderer>().material = offMaterial;
  }
}
