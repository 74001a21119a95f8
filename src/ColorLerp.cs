using UnityEngine;

public class ColorLerp : MonoBehaviour
{
  // This script changes the color of its renderers based on their distance from a given transform

  [SerializeField]
  private Transform comparedTransform;

  [SerializeField]
  private float maxDist;

  [ColorUsageAttribute(showAlpha: false, hdr: true, minBrightness: 0, maxBrightness: 8, minExposureValue: 0.125f, maxExposureValue: 3)]
  [SerializeField]
  private Color startColor = Color.gray;

  [ColorUsageAttribute(showAlpha: false, hdr: true, minBrightness: 0, maxBrightness: 8, minExposureValue: 0.125f, maxExposureValue: 3)]
  [SerializeField]
  private Color endColor = Color.green;

  [SerializeField]
  private Renderer[] renderers;

  // Update is called once per frame
  void Update()
  {
    if (this.comparedTransform != null)
    {
      float dist = Vector3.Distance(this.comparedTransform.position, this.transform.position);

      foreach (Renderer renderer in renderers)
      {
        // dist/maxDist is not clamped, but Color.Lerp clamps t to [0,1], so anything at or beyond
        // maxDist gets endColor. A maxDist of 0 divides by zero.
        Color newColor = Color.Lerp(startColor, endColor, dist/maxDist);
        // Renderer.material makes a per-renderer material instance, so shared materials are left
        // untouched.
        renderer.material.SetColor("_EmissionColor", newColor);
      }
    }
  }

  public void SetTransform(Transform transform)
  {
    comparedTransform = transform;
  }
}
