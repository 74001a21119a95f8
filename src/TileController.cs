/*
 * Keeps a moving window of tiles active: the current tile and forwardEnabledDistance tiles ahead.
 * SetTiles must be given the list before Start, as LevelGenerator does in its Awake. Start sets
 * the first window. Each NextTile call from the mover hides the tile just left after a delay and
 * enables one more tile ahead.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileController : MonoBehaviour
{
    [SerializeField]
    private List<Tile> tiles;
    [SerializeField]
    private int forwardEnabledDistance = 5;
    [SerializeField]
    private float pastTileDisableDelay = 3.0f;

    private int curTile;
    private void Start()
    {
        int i = 0;
        // Sets three ranges in turn: tiles before curTile off, curTile through curTile +
        // forwardEnabledDistance on, and the rest off. With curTile 0 and distance 5, tiles 0–5
        // are on.
        for (; i < curTile && i < tiles.Count; i++)
        {
            tiles[i].SetActive(false);
        }
        for (; i <= curTile + forwardEnabledDistance && i < tiles.Count; i++)
        {
            tiles[i].SetActive(true);
        }
        for (; i < tiles.Count; i++)
        {
            tiles[i].SetActive(false);
        }
    }


    public void NextTile()
    {
        int nextTile = curTile + 1;
        if (nextTile > tiles.Count)
        {
            Debug.LogError("TileController.NextTile: nextTile, " + nextTile + " is larger than tiles.Count " + tiles.Count);
        }
        // Disable past tile
        tiles[curTile].SetActiveDelayed(false, pastTileDisableDelay);

        // Enable future tile
        int newEnabledTileIndex = nextTile + forwardEnabledDistance;
        // Near the end of the track there is no tile left to enable.
        if (newEnabledTileIndex < tiles.Count)
        {
            tiles[newEnabledTileIndex].SetActive(true);
        }

        curTile = nextTile;
    }

    public void SetTiles(List<Tile> newTiles, int newCurTile)
    {
        tiles = newTiles;
        curTile = newCurTile;
    }

    /// <summary>
    /// point is a track distance in tiles: the whole part picks a tile and the fraction is the spot
    /// on it. The walk starts at the current tile and leaves the field unchanged. For example, with
    /// curTile 3 and point 5.4, the object is placed 0.4 along tile 5. For 5.0, it goes at the end
    /// of tile 4.
    /// </summary>
    public GameObject SpawnObject(float point, GameObject prefab)
    {
        int curTile = this.curTile;

        float pointOnCurve = point - curTile;
        while (pointOnCurve > 1.0f)
        {
            pointOnCurve--;
            curTile++;
        }

        Tile newTile = tiles[curTile];
        GameObject instantiatedObject = Instantiate(prefab, newTile.transform, false);
        Curve curve = newTile.GetMiddleCurve();
        instantiatedObject.transform.position = curve.GetPoint(pointOnCurve);
        instantiatedObject.transform.forward = curve.GetVelocity(pointOnCurve);
        return instantiatedObject;
    }
}
