/*
 * One track segment. It holds lanes as curves, an exit transform where the next segment attaches,
 * and for each lane the following tile and lane index that a mover switches to.
 */
using System.Collections;
using UnityEngine;

public class Tile : MonoBehaviour
{
    public Transform nextTileConnection;
    public Curve[] curves;
    public Tile[] nextTiles;
    public int[] nextIndices;

    public void UpdateLineRenderers()
    {
        foreach (Curve curve in curves)
        {
            if (curve != null)
            {
                curve.UpdateLineRenderer();
            }
        }
    }

    public Curve GetRandomCurve()
    {
        return curves[Random.Range(0, curves.Length)];
    }

    public Curve GetSideCurve(bool leftCurve)
    {
        // Left means index 0; otherwise the last lane.
        return leftCurve ? curves[0] : curves[curves.Length - 1];
    }
    public Curve GetMiddleCurve()
    {
        // Integer division picks the middle lane: 3 lanes give index 1, and 4 lanes give index 2,
        // just right of center.
        return curves[curves.Length / 2];
    }

    public void SetActive(bool active)
    {
        // Toggles the parent object, so the whole spawned prefab around this Tile is shown or
        // hidden.
        transform.parent.gameObject.SetActive(active);
    }
    public void SetActiveDelayed(bool active, float time)
    {
        StartCoroutine(SetActiveDelayedCoroutine(active, time));
    }
    private IEnumerator SetActiveDelayedCoroutine(bool active, float time)
    {
        // With a zero or negative delay there is no wait, and the change happens during the
        // StartCoroutine call itself.
        if (time > 0.0f)
        {
            yield return new WaitForSeconds(time);
        }
        SetActive(active);
    }

    /// <summary>
    /// Every lane of prev leads to next. Which lane it enters comes from prev's nextIndices, which
    /// this method leaves unchanged.
    /// </summary>
    public static void ConnectTiles(Tile prev, Tile next)
    {
        for (int i = 0; i < prev.nextTiles.Length; i++)
        {
            prev.nextTiles[i] = next;
        }
    }
}
