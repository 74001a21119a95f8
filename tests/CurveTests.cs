/*
 * Checks the Bezier helpers against hand-worked values, then a Curve component moved and turned in
 * the world, then its sampling into a line renderer.
 */
using UnityEngine;
using Xunit;

public class CurveTests
{
    private static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-4f, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void BezierPointsAndDirections()
    {
        Vector3[] quadratic = { new Vector3(0, 0, 0), new Vector3(0, 2, 1), new Vector3(0, 0, 2) };
        Near(new Vector3(0, 1, 1), Bezier.GetPoint(quadratic, 0.5f));
        Near(quadratic[2], Bezier.GetPoint(quadratic, 3f));
        Near(new Vector3(0, 0, 2), Bezier.GetFirstDerivative(quadratic, 0.5f));
        // The quadratic derivative 2(1 − t)(0,2,1) + 2t(0,−2,1) at t = 1.5 gives (0,−2,−1) +
        // (0,−6,3) = (0,−8,2), not the t = 1 value (0,−4,2), whereas the point at t = 3 is
        // expected to clamp to the end.
        Near(new Vector3(0, -8, 2), Bezier.GetFirstDerivative(quadratic, 1.5f));

        Vector3[] cubic = { new Vector3(0, 0, 0), new Vector3(0, 1, 1), new Vector3(0, 1, 2), new Vector3(0, 0, 3) };
        Near(new Vector3(0, 0.75f, 1.5f), Bezier.GetCubicPoint(cubic, 0.5f));
        Near(new Vector3(0, 3, 3), Bezier.GetCubicFirstDerivative(cubic, 0f));
        // The cubic derivative at t = 2 is expected to equal its t = 1 value, 3(p3 − p2) =
        // (0,−3,3).
        Near(new Vector3(0, -3, 3), Bezier.GetCubicFirstDerivative(cubic, 2f));
    }

    [Fact]
    public void CurveOnMovedAndTurnedObject()
    {
        Curve curve = new GameObject("curve").AddComponent<Curve>();
        curve.transform.position = new Vector3(5, 0, 0);
        curve.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        curve.points = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2) };
        Near(new Vector3(5, 0, 0), curve.GetPoint(0));
        Near(new Vector3(7, 0, 0), curve.GetPoint(1));
        // Turning 90° about up sends local z to world x, so local (0,0,2) lands at (7,0,0).
        // Velocity takes the turn but not the offset, giving (2,0,0).
        Near(new Vector3(2, 0, 0), curve.GetVelocity(0.5f));

        curve.points = new[] { Vector3.zero, Vector3.zero };
        Assert.Equal(Vector3.zero, curve.GetPoint(0.5f));
        Assert.Equal(Vector3.zero, curve.GetVelocity(0.5f));
    }

    [Fact]
    public void CurveLineSamplesBothEnds()
    {
        Curve curve = new GameObject("curve").AddComponent<Curve>();
        curve.points = new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 2) };
        // The update reports false with no lineRenderer, then fills 11 positions ending at the
        // curve's end.
        Assert.False(curve.UpdateLineRenderer());
        curve.lineRenderer = curve.gameObject.AddComponent<LineRenderer>();
        Assert.True(curve.UpdateLineRenderer());
        Assert.Equal(11, curve.lineRenderer.positionCount);
        Near(new Vector3(0, 0, 2), curve.lineRenderer.GetPosition(10));
    }
}
