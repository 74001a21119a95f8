/*
 * Moves a transform along one lane curve of a chain of tiles. position is a 0–1 point on the
 * current curve, advanced by speed times deltaTime, so speed is in tiles per second.
 * UpdatePosition must be called from outside each frame. When it passes 1, the mover follows the
 * tile's nextTiles and nextIndices for its lane to the next tile and notifies the TileController.
 * SwitchLane changes lanes within the current tile.
 */
using UnityEngine;

public class MoveAcrossTile : MonoBehaviour
{
    [SerializeField]
    private Tile tile;
    [SerializeField]
    private int curveIndex;
    [SerializeField]
    private Transform centeredChild;
    [SerializeField]
    private TileController tileController;

    [SerializeField]
    private float speed = 1.0f;
    [SerializeField]
    private bool lookForward = true;

    private float position;
    private Curve curve;

    private void Awake()
    {
        if (curveIndex < 0 || curveIndex >= tile.curves.Length)
        {
            Debug.LogError("MoveAcrossTile.Awake: curveIndex, " + curveIndex + " out of bounds [0," + tile.curves.Length + "). Resetting to 0");
            curveIndex = 0;
        }
        if (speed < 0.0f)
        {
            Debug.LogError("MoveAcrossTile.Awake: Negative speed, " + speed + ", not supported. Resetting to 0");
            speed = 0.0f;
        }

        curve = tile.curves[curveIndex];
    }

    /// <summary>
    /// Updates the position of the transform to move along the curve
    /// </summary>
    /// <param name="deltaTime">The delta time of this update frame</param>
    public void UpdatePosition(float deltaTime)
    {
        // The loop handles crossing more than one tile in a frame. For example, 0.9 plus 2 × 0.1
        // gives 1.1, which becomes 0.1 on the next tile. A value of exactly 1 stays on the current
        // tile.
        position += speed * deltaTime;
        while (position > 1)
        {
            // nextTiles and nextIndices are indexed by lane, so they need an entry for every curve
            // index.
            Tile nextTile = tile.nextTiles[curveIndex];
            int nextIndex = tile.nextIndices[curveIndex];
            // At the end of the chain the mover stops at the curve's end. The loop then exits
            // because 1 is not greater than 1.
            if (nextTile == null || nextIndex == -1)
            {
                speed = 0;
                position = 1;
            }
            else
            {
                Curve nextCurve = nextTile.curves[nextIndex];
                if (tileController != null)
                {
                    tileController.NextTile();
                }

                // Assign to next curve
                tile = nextTile;
                curveIndex = nextIndex;
                curve = nextCurve;
                position -= 1;
            }
        }

        transform.position = curve.GetPoint(position);
        if (lookForward)
        {
            transform.forward = curve.GetVelocity(position);
        }

        // Center children just move left and right
        if (centeredChild != null)
        {
            Curve middleCurve = tile.GetMiddleCurve();
            if (curve == middleCurve)
            {
                centeredChild.position = transform.position;
            }
            else
            {
                centeredChild.position = middleCurve.GetPoint(position);
                if (lookForward)
                {
                    centeredChild.forward = middleCurve.GetVelocity(position);
                }
            }
        }
    }

    public void SetTile(Tile newTile)
    {
        tile = newTile;
    }
    public void SetTileController(TileController newTileController)
    {
        tileController = newTileController;
    }
    public void SetSpeed(float newSpeed)
    {
        // Unlike the serialized value, a speed set here is not checked for being negative.
        speed = newSpeed;
    }

    /// <summary>
    /// dist is relative, with -1 for one lane left. An out-of-range result leaves the lane
    /// unchanged and returns false. position is kept, so the mover jumps sideways to the same point
    /// on the new lane.
    /// </summary>
    public bool SwitchLane(int dist)
    {
        int newCurveIndex = curveIndex + dist;
        if (newCurveIndex >= 0 && newCurveIndex < tile.curves.Length)
        {
            curve = tile.curves[newCurveIndex];
            curveIndex = newCurveIndex;
            return true;
        }
        return false;
    }
}
