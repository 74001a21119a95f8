/*
 * A three-point polyline converted to world space in Awake; GetPoint walks it as two straight
 * halves.
 */
using UnityEngine;

// this is for quadratic curves
public class Line : MonoBehaviour {
	public Vector3[] points;
	public Curve priorCurve;
	public Curve nextCurve;

	void Awake () {
        // convert to global space and disable transforms for objects moving on tiles
        UpdateLineRenderer(GetComponent<LineRenderer>());
        // The renderer was fed before this loop, so it drew the local points with useWorldSpace
        // off; only GetPoint sees the world values.
        for (int i = 0; i < points.Length; ++i) {
            points[i] = transform.TransformPoint(points[i]);
        }
	}

	void Reset () {
        points = new Vector3[] {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f)
        };
	}

	public Vector3 GetPoint (float t) {
        int i;
        if (t > .5f) {
            t -= .5f;
            i = 1;
        } else {
            i = 0;
        }
        // Each half maps to a full 0..1 segment, so t = 0.75 becomes 0.5 between points[1] and
        // points[2].
        t *= 2;

        return Vector3.Lerp(points[i], points[i+1], t);
	}

	public void UpdateLineRenderer (LineRenderer lineRenderer) {
		if (lineRenderer != null) {
			lineRenderer.useWorldSpace = false;
			lineRenderer.positionCount = points.Length;
			lineRenderer.SetPositions (points);
		}
	}
}
