/*
 * Holds a quadratic or cubic Bézier defined in local space. GetPoint and GetVelocity sample it in
 * world space, and an optional LineRenderer draws it. Point arrays of any other length give
 * Vector3.zero.
 */
using UnityEngine;

public class Curve : MonoBehaviour {
	public Vector3[] points;
	public LineRenderer lineRenderer;
	public int lineSteps = 10;

	void Reset () {
		points = new Vector3[] {
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 1f, 2f),
			new Vector3(0f, -1f, 3f),
			new Vector3(0f, 0f, 4f)
		};
	}

	public bool UpdateLineRenderer() {
        if (lineRenderer != null) {
            // lineSteps + 1 samples cover both ends. With the default of 10, delta is 0.1 and t
            // runs 0, 0.1 ... 1; GetPoint clamps t if the float steps overshoot.
            Vector3[] positions = new Vector3[lineSteps + 1];
            float delta = 1f / lineSteps;
            float t = 0;
            for (int i = 0; i <= lineSteps; i++, t += delta) {
                positions [i] = GetPoint (t);
            }
            lineRenderer.useWorldSpace = true;
            lineRenderer.positionCount = positions.Length;
            lineRenderer.SetPositions (positions);
            return true;
        }
        return false;
	}

    // get point on global curve
    public Vector3 GetPoint (float t) {
        switch (points.Length) {
            case 3: return transform.TransformPoint(Bezier.GetPoint (points, t));
            case 4: return transform.TransformPoint(Bezier.GetCubicPoint (points, t));
            default: return Vector3.zero;
        }
	}

    // gives a derivative for the rotation of whatever is on the curve
	public Vector3 GetVelocity (float t) {
        switch (points.Length) {
            case 3:
                // Subtracting the transformed origin turns the local tangent into a world
                // direction that carries rotation and scale but no translation.
                return transform.TransformPoint(Bezier.GetFirstDerivative(points, t)) - transform.position;
            case 4:
                return transform.TransformPoint(Bezier.GetCubicFirstDerivative(points, t)) - transform.position;
            default: return Vector3.zero;
        }
    }
}
