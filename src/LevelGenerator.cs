/*
 * Builds the whole level in Awake, before play starts. Beat times from the shared audio data and
 * generated obstacle times are merged in time order. Each time is turned into a distance along the
 * track: speed times seconds, where one tile is one unit. Random tiles are chained end to end
 * until that distance is reached, and a beat or obstacle is placed on the tile it falls on. The
 * tiles, beats and obstacles then go to the tile and audio controllers, and the player is put on
 * the first tile. OnDestroy undoes the pool registration done by Generatable.Scan.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField]
    private GeneratableTile initialGeneratableTile;
    [SerializeField]
    private GeneratableTile finalGeneratableTile;
    [SerializeField]
    private GeneratableTile[] generatableTiles;
    [SerializeField]
    private GeneratableObstacle[] generatableObstacles;

    [SerializeField]
    private GameObject beatPrefab;

    [Header("Level Generator Connections")]
    [SerializeField]
    private MoveAcrossTile player;
    [SerializeField]
    private AudioController audioController;
    [SerializeField]
    private TileController tileController;

    private void Awake()
    {
        // An empty pool stops Awake before anything is registered or built; OnDestroy checks the
        // same condition so it only undoes what was done.
        if (generatableTiles.Length == 0)
        {
            Debug.LogError("LevelGenerator.Awake: No generatableTiles found", this);
            return;
        }

        if (generatableObstacles.Length == 0)
        {
            Debug.LogError("LevelGenerator.Awake: No generatableObstacles found", this);
            return;
        }

        Generatable.Scan(generatableTiles);
        Generatable.Scan(generatableObstacles);
        // With no initial tile assigned, one is drawn from the tile pool.
        if (initialGeneratableTile == null)
        {
            initialGeneratableTile = Generatable.GetGeneratable(generatableTiles) as GeneratableTile;
        }

        RunProceduralGeneration(out List<Beat> spawnedBeats, out List<GameObject> spawnedObstacles, out List<Tile> spawnedTiles);

        // The controller starts at tile index 0, which matches the player being placed on
        // spawnedTiles[0].
        tileController.SetTiles(spawnedTiles, 0);
        audioController.SetBeats(spawnedBeats);
        audioController.SetObstacles(spawnedObstacles);

        player.SetTile(spawnedTiles[0]);
        player.SetTileController(tileController);
        player.SetSpeed(GameManager.audioState.audioData.playerSpeed);
    }

    /// <summary>
    /// Undoes the Scan calls from Awake, which scans nothing when a pool is empty.
    /// </summary>
    private void OnDestroy()
    {
        if (generatableTiles.Length == 0 || generatableObstacles.Length == 0)
        {
            return;
        }
        Generatable.InverseScan(generatableTiles);
        Generatable.InverseScan(generatableObstacles);
    }

    /// <summary>
    /// Which list the current item came from; kNone means both lists are used up.
    /// </summary>
    enum SpawningStatus
    {
        kNone = 0,
        kBeat,
        kObstacle
    };

    private void RunProceduralGeneration(out List<Beat> spawnedBeats, out List<GameObject> spawnedObstacles, out List<Tile> spawnedTiles)
    {
        // Seeds Unity's random generator with a fixed value, so the random draws that follow
        // repeat the same sequence on every run.
        Random.InitState(1);

        List<float> beatPositions = GameManager.audioState.audioData.beats;
        spawnedBeats = new List<Beat>(beatPositions.Count);
        // Obstacle times come from the clip length and the difficulty's obstacles-per-second.
        List<float> obstaclePositions = GeneratableObstacle.CreateObstacleArray(GameManager.audioState.audioClip.length, GameManager.difficultyState.diff.obstaclesPerSec);
        spawnedObstacles = new List<GameObject>(obstaclePositions.Count);
        spawnedTiles = new List<Tile>();

        // nextGeneratedTile is the type of the last tile spawned, and spawnedTile is that tile.
        // Both advance together in GenerateTile.
        GeneratableTile nextGeneratedTile = initialGeneratableTile;
        Tile spawnedTile = nextGeneratedTile.SpawnTile(Vector3.zero);
        spawnedTiles.Add(spawnedTile);

        int curTile = 0;
        int curBeat = 0;
        int curObstacle = 0;

        bool shouldEnd = false;
        // Generate level
        while (!shouldEnd)
        {
            // Two-list merge that takes the earlier head. A beat wins only when it is strictly
            // earlier, so ties go to the obstacle. For example, beats [0.5, 1.2] and obstacles
            // [1.0] give beat, obstacle, beat. The output is in time order only if each list is
            // ascending.
            bool containsBeat = curBeat < beatPositions.Count;
            bool containsObstacle = curObstacle < obstaclePositions.Count;
            SpawningStatus spawning = SpawningStatus.kNone;
            float position = 0.0f;
            // Pick the element earlier in the curve
            if (containsBeat && ((containsObstacle && beatPositions[curBeat] < obstaclePositions[curObstacle]) || !containsObstacle))
            {
                spawning = SpawningStatus.kBeat;
                position = beatPositions[curBeat];
                curBeat++;
            }
            else if (containsObstacle)
            {
                spawning = SpawningStatus.kObstacle;
                position = obstaclePositions[curObstacle];
                curObstacle++;
            }
            else
            {
                shouldEnd = true;
            }

            if (!shouldEnd)
            {
                // Spawn new tiles to accommodate 
                float nextTilePosition = position * GameManager.audioState.audioData.playerSpeed;
                // Example at speed 2: a time of 1.3 s gives 2.6, which is floor 2 at point 0.6.
                // Starting from curTile 0, two tiles are added, and the item goes 0.6 along tile
                // index 2.
                int nextTileFloor = (int)nextTilePosition;
                for (int i = nextTileFloor - curTile; i > 0; i--)
                {
                    GenerateTile(ref nextGeneratedTile, ref spawnedTile);
                    spawnedTiles.Add(spawnedTile);
                }
                curTile = nextTileFloor;

                // Don't spawn anything on null tiles
                if (nextGeneratedTile.type != TileType.kEmpty)
                {
                    // Get the additional percentage on the tile
                    float pointOnLevel = nextTilePosition - nextTileFloor;
                    // kNoBeats tiles drop beats, kNoObstacles tiles drop obstacles and kEmpty
                    // tiles drop both. A dropped item is left out of the returned lists.
                    if (spawning == SpawningStatus.kBeat && nextGeneratedTile.type != TileType.kNoBeats)
                    {
                        // Spawn beat object
                        spawnedBeats.Add(new Beat(position, SpawnBeat(spawnedTile, pointOnLevel)));
                    }
                    else if (spawning == SpawningStatus.kObstacle && nextGeneratedTile.type != TileType.kNoObstacles)
                    {
                        // Spawn obstacle
                        spawnedObstacles.Add(GenerateObstacle(spawnedTile, pointOnLevel));
                    }
                }
            }
        }

        // Finish level generation
        float totalTilePosition = GameManager.audioState.audioClip.length * GameManager.audioState.audioData.playerSpeed;
        // Generate tiles to high position
        int totalTileFloor = (int)totalTilePosition;
        for (int i = totalTileFloor - curTile; i > 0; i--)
        {
            GenerateTile(ref nextGeneratedTile, ref spawnedTile);
            spawnedTiles.Add(spawnedTile);
        }

        // Spawn close tile
        if (finalGeneratableTile != null)
        {
            // The optional closing tile is attached after the last generated tile.
            spawnedTiles.Add(GenerateTile(finalGeneratableTile, spawnedTile));
        }
    }

    /// <summary>
    /// Draws a random tile type, attaches a new tile of it after spawnedTile, and updates both
    /// references so the caller's current tile and type move on.
    /// </summary>
    private void GenerateTile(ref GeneratableTile generatedTile, ref Tile spawnedTile)
    {
        GeneratableTile nextGeneratedTile = Generatable.GetGeneratable(generatableTiles) as GeneratableTile;
        spawnedTile = GenerateTile(nextGeneratedTile, spawnedTile);
        generatedTile = nextGeneratedTile;
    }

    private Tile GenerateTile(GeneratableTile nextGeneratedTile, Tile spawnedTile)
    {
        // The new tile is placed at the previous tile's exit transform, using its position and
        // rotation. ConnectTiles then links every lane of the previous tile to it.
        Tile newTile = nextGeneratedTile.SpawnTile(spawnedTile.nextTileConnection.position, spawnedTile.nextTileConnection.rotation);

        Tile.ConnectTiles(spawnedTile, newTile);

        return newTile;
    }

    private GameObject GenerateObstacle(Tile tile, float pointOnCurve)
    {
        // A random obstacle type is drawn for each obstacle.
        GeneratableObstacle generatableObstacle = Generatable.GetGeneratable(generatableObstacles) as GeneratableObstacle;
        return generatableObstacle.SpawnObstacle(tile, pointOnCurve);
    }

    private BeatController SpawnBeat(Tile tile, float pointOnCurve)
    {
        Curve middleCurve = tile.GetMiddleCurve();
        // Parented to the tile, so the beat is enabled and disabled with it. Its world position
        // and facing are then set from the tile's middle lane at the given point.
        GameObject newBeat = Instantiate(beatPrefab, tile.transform, false);
        newBeat.transform.position = middleCurve.GetPoint(pointOnCurve);
        newBeat.transform.forward = middleCurve.GetVelocity(pointOnCurve);

        ColorLerp colorLerp = newBeat.GetComponent<ColorLerp>();
        if (colorLerp != null)
        {
            // A ColorLerp on the prefab is optional; when present, it is given the player's
            // transform.
            colorLerp.SetTransform(player.transform);
        }

        return newBeat.GetComponent<BeatController>();
    }
}
