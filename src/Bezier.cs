/*
 * Evaluates quadratic (three points) and cubic (four points) Bézier curves and their tangents in
 * Bernstein form; Curve and StaticCurve pick the variant by array length.
 */
using UnityEngine;

public static class Bezier {
    // for quadratic
    public static Vector3 GetPoint (Vector3[] points, float t) {
        t = Mathf.Clamp01 (t);
        float oneMinusT = 1f - t;
        // Example: t = 0.5 weights the points 0.25, 0.5 and 0.25, so the result leans toward the
        // middle control point.
        return oneMinusT * oneMinusT * points[0] +
            2f * oneMinusT * t * points[1] +
            t * t * points[2];
    }
    public static Vector3 GetFirstDerivative (Vector3[] points, float t) {
        // t is used here without clamping, so values outside 0 to 1 extend the tangent formula
        // past the curve ends.
        return 2f * (1f - t) * (points[1] - points[0]) + 2f * t * (points[2] - points[1]);
    }

    // for cubic
    public static Vector3 GetCubicPoint (Vector3[] points, float t) {
        t = Mathf.Clamp01 (t);
        float oneMinusT = 1f - t;
        return oneMinusT * oneMinusT * oneMinusT * points[0] +
            3f * oneMinusT * oneMinusT * t * points[1] +
            3f * oneMinusT * t * t * points[2] +
            t * t * t * points[3];
    }

    // for cubic
    public static Vector3 GetCubicFirstDerivative (Vector3[] points, float t) {
        t = Mathf.Clamp01 (t);
        float oneMinusT = 1f - t;
        return
            3f * oneMinusT * oneMinusT * (points[1] - points[0]) +
            6f * oneMinusT * t * (points[2] - points[1]) +
            3f * t * t * (points[3] - points[2]);
    }
}
