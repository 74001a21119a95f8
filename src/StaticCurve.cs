/*
 * A Bézier curve whose local control points are cached in world space and refreshed lazily.
 * GetPoint and GetVelocity first re-transform the points, but only when the transform has moved,
 * and then evaluate the cached world points. Each refresh also redraws the attached LineRenderer,
 * if there is one. Awake must run first, since it allocates the cache sized to localPoints.
 */
using UnityEngine;

public class StaticCurve : MonoBehaviour {
	public Vector3[] localPoints;
	public StaticCurve priorCurve;
	public StaticCurve nextCurve;

    private Vector3[] worldPoints;
    public int lineSteps = 10;

	void Awake () {
        // convert to global space and disable transform hook for objects moving on static curves
        worldPoints = new Vector3[localPoints.Length];
        ApplyMovementNoCheck ();
    }

	void Reset () {
        localPoints = new Vector3[] {
			new Vector3(0f, 0f, 1f),
			new Vector3(0f, 1f, 2f),
			new Vector3(0f, -1f, 3f),
			new Vector3(0f, 0f, 4f)
		};
	}

	public void UpdateLineRenderer (LineRenderer lineRenderer) {
		if (lineRenderer != null) {
            // lineSteps + 1 samples include both ends, t = 0 to 1.
            Vector3[] positions = new Vector3[lineSteps + 1];
            float delta = 1f / lineSteps;
            float t = 0;
            for (int i = 0; i <= lineSteps; i++, t += delta) {
                positions[i] = GetPointNoMovement(t);
            }
            lineRenderer.useWorldSpace = true;
            lineRenderer.positionCount = positions.Length;
            lineRenderer.SetPositions (positions);
		}
	}
    
    public void ApplyMovement() {
        if (transform.hasChanged) {
            ApplyMovementNoCheck();
            // Clearing hasChanged marks the cache as current; this also clears the flag for any
            // other script reading it on this transform.
            transform.hasChanged = false;
        }
    }
    
    public void ApplyMovementNoCheck() {
        for (int i = 0; i < localPoints.Length; i++) {
            worldPoints[i] = transform.TransformPoint(localPoints[i]);
        }
        // The line is drawn after the loop, so it is sampled from the freshly updated world
        // points.
        UpdateLineRenderer(GetComponent<LineRenderer>());
    }

    public Vector3 GetPoint (float t) {
        ApplyMovement ();
        return GetPointNoMovement (t);
	}

	public Vector3 GetVelocity (float t) {
        ApplyMovement ();
        return GetVelocityNoMovement (t);
	}

    private Vector3 GetPointNoMovement (float t) {
        switch (worldPoints.Length) {
            case 3: return Bezier.GetPoint (worldPoints, t);
            case 4: return Bezier.GetCubicPoint (worldPoints, t);
            default: return Vector3.zero;
        }
    }

    private Vector3 GetVelocityNoMovement (float t) {
        switch (worldPoints.Length) {
            // The points are already in world space, so the derivative needs no transform, unlike
            // Curve.GetVelocity.
            case 3: return Bezier.GetFirstDerivative (worldPoints, t);
            case 4: return Bezier.GetCubicFirstDerivative (worldPoints, t);
            default: return Vector3.zero;
        }
    }
}
