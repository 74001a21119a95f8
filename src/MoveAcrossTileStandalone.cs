using UnityEngine;

/// <summary>
/// Moves the possessed object along one lane curve of a tile each frame and carries it onto the
/// linked tile when the curve ends. Position runs from 0 to 1 along the current curve.
/// </summary>
public class MoveAcrossTileStandalone : MonoBehaviour
{
    [SerializeField] private PossessionController possessionController;
    [SerializeField] private Tile tile;
    [SerializeField] private int curveIndex;
    [SerializeField] private float speed = 1f; // Tiles per second

    private float position;
    private Curve curve;

    private void Awake()
    {
        // An out-of-range index is reset to 0 rather than failing, so the first lane is used
        // whenever the inspector value is bad.
        if (curveIndex < 0 || curveIndex >= tile.curves.Length)
        {
            Debug.LogError("MoveAcrossTile.Awake: curveIndex, " + curveIndex + " out of bounds [0," + tile.curves.Length + "). Resetting to 0");
            curveIndex = 0;
        }

        // Only forward motion is handled; the end-of-curve check below looks only for position
        // above 1.
        if (speed < 0)
        {
            Debug.LogError("MoveAcrossTile.Awake: Negative speed, " + speed + ", not supported. Resetting to 0");
            speed = 0;
        }

        curve = tile.curves[curveIndex];
    }

    private void Update()
    {
        // Position the player on the spline
        possessionController.currentlyPossessed.transform.position = curve.GetPoint(position);

        // Increment the position down along the spline
        position += speed * Time.deltaTime;

        // Transition to the next tile
        if (position > 1)
        {
            // Attempt to transition to the next tile
            Tile nextTile = tile.nextTiles[curveIndex];
            // nextTiles and nextIndices are read by the same lane index, so both arrays must line
            // up with curves.
            int nextIndex = tile.nextIndices[curveIndex];

            // If we can't transition, stop at the end of the spline
            if (nextTile == null || nextIndex == -1)
            {
                // Speed is zeroed, so the object stays at the end of the last curve from then on.
                speed = 0;
            }
            // Otherwise, transition over
            else
            {
                // Overshoot is kept: at speed 1 a position of 1.02 becomes 0.02 on the next curve,
                // so no distance is lost across the seam.
                Curve nextCurve = nextTile.curves[nextIndex];

                tile = nextTile;
                curveIndex = nextIndex;
                curve = nextCurve;

                // Subtract one because we progressed down the spline to the next one
                position -= 1;
            }
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            SwitchLane(-1);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            SwitchLane(1);
        }
    }

    /// <summary>
    /// Switches this GameObject's lane to another one on this tile
    /// </summary>
    /// <param name="dist">The distance from this current lane to switch to</param>
    private void SwitchLane(int dist)
    {
        int newIndex = curveIndex + dist;

        // A lane change past either edge is ignored rather than clamped or wrapped.
        if (newIndex >= 0 && newIndex < tile.curves.Length)
        {
            curve = tile.curves[newIndex];
            curveIndex = newIndex;
        }
    }
}
