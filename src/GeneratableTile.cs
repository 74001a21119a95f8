using UnityEngine;

[CreateAssetMenu()]
public class GeneratableTile : Generatable
{
    public TileType type;
    public GameObject tilePrefab;

    /// <summary>
    /// Spawns the given tile
    /// </summary>
    /// <param name="position"> The position to spawn the tile at</param>
    /// <returns>Reference to the tile that was spawned</returns>
    public Tile SpawnTile(Vector3 position)
    {
        // Spawn the tile prefab as a child.
        GameObject spawnedTileObject = Instantiate(tilePrefab);

        // Grab the reference to the tile
        Tile spawnedTile = spawnedTileObject.GetComponentInChildren<Tile>();
        if (spawnedTile == null)
        {
            Debug.LogError("GeneratableTile.SpawnTile: spawnedTile did not have Tile component", spawnedTileObject);
            return null;
        }

        // Move the spawnedTile to the position
        Vector3 offset = position - spawnedTile.transform.position;
        spawnedTileObject.transform.Translate(offset);

        // Runs after the move so the line renderers follow the curves at their final place.
        spawnedTile.UpdateLineRenderers();

        return spawnedTile;
    }

    /// <summary>
    /// Spawns the given tile
    /// </summary>
    /// <param name="position"> The position to spawn the tile at</param>
    /// <returns>Reference to the tile that was spawned</returns>
    public Tile SpawnTile(Vector3 position, Quaternion rotation)
    {
        // Spawn the tile prefab as a child.
        GameObject spawnedTileObject = Instantiate(tilePrefab);

        // Grab the reference to the tile
        Tile spawnedTile = spawnedTileObject.GetComponentInChildren<Tile>();
        if (spawnedTile == null)
        {
            Debug.LogError("GeneratableTile.SpawnTile: spawnedTile did not have Tile component", spawnedTileObject);
            return null;
        }

        // Move the spawnedTile to the position
        Vector3 offset = position - spawnedTile.transform.position;
        spawnedTileObject.transform.Translate(offset);

        // Rotate based on the spawnedTile's rotation
        rotation = rotation * Quaternion.Inverse(spawnedTile.transform.rotation);
        rotation.ToAngleAxis(out float angle, out Vector3 axis);
        // Pivots around the child, which already sits at the target position, so the move above is
        // kept.
        spawnedTileObject.transform.RotateAround(spawnedTile.transform.position, axis, angle);

        spawnedTile.UpdateLineRenderers();

        return spawnedTile;
    }
}
