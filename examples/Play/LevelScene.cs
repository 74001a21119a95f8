using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private const float tileLength = 10f;
    private const float laneWidth = 2f;

    // Weights of the basic, no-beats, no-obstacles and empty tiles.
    public static float[] TileWeights = { 6, 1, 1, 1 };

    // A tile prefab: a root, a child with Tile, three lanes left to right along +z and the connection at the far end.
    private static Tile MakeTilePrefab(string name, GameObject holder)
    {
        GameObject root = Make(name, holder);
        GameObject tileObject = Make("Tile", root);
        Curve[] curves = new Curve[3];
        for (int i = 0; i < curves.Length; i++)
        {
            GameObject lane = Make("Lane" + i, tileObject);
            float x = (i - 1) * laneWidth;
            curves[i] = Add<Curve>(lane, "lineRenderer", Add<LineRenderer>(lane),
                "points", new[] { new Vector3(x, 0, 0), new Vector3(x, 0, tileLength / 2), new Vector3(x, 0, tileLength) });
        }
        GameObject connection = Make("NextTileConnection", tileObject);
        connection.transform.position = new Vector3(0, 0, tileLength);
        return Add<Tile>(tileObject, "curves", curves, "nextTileConnection", connection.transform, "nextTiles", new Tile[3], "nextIndices", new[] { 0, 1, 2 });
    }

    private static GeneratableTile MakeGeneratableTile(TileType type, float weight, GameObject prefab)
    {
        GeneratableTile generatableTile = ScriptableObject.CreateInstance<GeneratableTile>();
        generatableTile.type = type;
        generatableTile.tilePrefab = prefab;
        Set(generatableTile, "weight", weight);
        return generatableTile;
    }

    // An obstacle prefab: a trigger box on the layer "Obstacle" that reacts to every beat.
    private static GeneratableObstacle MakeObstacle(string name, GameObject holder, ObstacleType type, float width, out GameObject prefab, out AudioEventController onBeat)
    {
        prefab = Make(name, holder);
        prefab.layer = LayerMask.NameToLayer("Obstacle");
        Add<BoxCollider>(prefab, "isTrigger", true, "size", new Vector3(width, 1, 1));
        onBeat = Add<AudioEventController>(prefab);
        GeneratableObstacle obstacle = ScriptableObject.CreateInstance<GeneratableObstacle>();
        obstacle.obstaclePrefab = prefab;
        obstacle.type = type;
        Set(obstacle, "weight", 1f);
        return obstacle;
    }

    // A beat marker: particles for great, good and bad, eight hidden key indicators, a colour by distance.
    private static GameObject MakeBeat(string name, GameObject holder, Transform player)
    {
        GameObject beat = Make(name, holder);
        List<object> fields = new List<object>();
        foreach (string particles in new[] { "great", "good", "bad" })
        {
            fields.Add(particles + "ParticleSystem");
            fields.Add(Add<ParticleSystem>(Make(particles + "Particles", beat)));
        }
        foreach (string indicator in new[] { "combo1", "combo2", "combo3", "combo4", "joystickCombo1", "joystickCombo2", "joystickCombo3", "joystickCombo4" })
        {
            GameObject indicatorObject = Make(indicator, beat);
            indicatorObject.SetActive(false);
            fields.Add(indicator);
            fields.Add(indicatorObject);
        }
        Add<BeatController>(beat, fields.ToArray());
        Renderer renderer = Add<Renderer>(beat, "sharedMaterial", new Material());
        if (player != null)
        {
            Add<ColorLerp>(beat, "maxDist", 20f, "renderers", new[] { renderer });
        }
        return beat;
    }

    // Scene 2: the level generated from the song, the player, the judging and the display.
    private static void Level()
    {
        GameObject level = Make("Level");
        LevelGenerator generator = Add<LevelGenerator>(level);

        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        GameObject tilePrefab = MakeTilePrefab("TilePrefab", prefabs).transform.parent.gameObject;
        Tile endTile = MakeTilePrefab("EndTilePrefab", prefabs);
        GameObject end = Make("End", endTile.gameObject);
        end.transform.position = new Vector3(0, 0, 1);
        Add<BoxCollider>(end, "isTrigger", true, "size", new Vector3(3 * laneWidth, 2, 1));
        LevelEnd levelEnd = Add<LevelEnd>(end, "tagTrigger", "Player");
        Event(levelEnd, "onEnter").AddCall(Add<LoadByIndexFunction>(end), "LoadByIndex", 3);

        GeneratableTile basic = MakeGeneratableTile(TileType.kBasic, TileWeights[0], tilePrefab);
        GeneratableTile[] tiles =
        {
            basic,
            MakeGeneratableTile(TileType.kNoBeats, TileWeights[1], tilePrefab),
            MakeGeneratableTile(TileType.kNoObstacles, TileWeights[2], tilePrefab),
            MakeGeneratableTile(TileType.kEmpty, TileWeights[3], tilePrefab),
        };

        GeneratableObstacle moving = MakeObstacle("MovingObstacle", prefabs, ObstacleType.kSplineWide, 1, out GameObject movingPrefab, out AudioEventController movingOnBeat);
        Event(movingOnBeat, "eventHandler").AddCall(Add<TranslationController>(movingPrefab, "movementOffsets", new List<Vector3> { new Vector3(0, 2, 0) }, "timeToMove", 0.2f), "MoveToNext");
        GeneratableObstacle flashing = MakeObstacle("FlashingObstacle", prefabs, ObstacleType.kSide, 1, out GameObject flashingPrefab, out AudioEventController flashingOnBeat);
        Add<Renderer>(flashingPrefab, "sharedMaterial", new Material { name = "Off" });
        Event(flashingOnBeat, "eventHandler").AddCall(Add<MaterialController>(flashingPrefab, "onMaterial", new Material { name = "On" }, "offMaterial", new Material { name = "Off" }), "ChangeMaterial", 0.2f);
        GeneratableObstacle toggling = MakeObstacle("TogglingObstacle", prefabs, ObstacleType.kTileWide, 3 * laneWidth, out GameObject togglingPrefab, out AudioEventController togglingOnBeat);
        Event(togglingOnBeat, "eventHandler").AddCall(Add<ToggleColliderFunction>(togglingPrefab), "ToggleCollider", togglingPrefab.GetComponent<Collider>());

        // The player, with the camera on a child that keeps to the middle lane.
        Tile start = MakeTilePrefab("StartTile", null);
        start.transform.parent.gameObject.SetActive(false);
        GameObject player = Make("Player");
        player.tag = "Player";
        GameObject center = Make("Center", player);
        GameObject cameraObject = Make("Camera", center);
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 3, -6);
        Add<Camera>(cameraObject);
        Add<ConstantLookAt>(cameraObject, "position", player.transform);
        MoveAcrossTile mover = Add<MoveAcrossTile>(player, "tile", start, "curveIndex", 1, "centeredChild", center.transform);
        Add<PlayerInputController>(player, "moveAcrossTile", mover);
        Add<BoxCollider>(player);
        CollisionEventController collision = Add<CollisionEventController>(player, "collisionLayerName", "Obstacle");
        GameObject playerBeat = MakeBeat("PlayerBeat", player, null);
        Add<Animator>(player);
        Add<AnimationOnPress>(player);

        GameObject audio = Make("Audio");
        AudioSource music = Add<AudioSource>(audio);
        MasterAudioEventController events = Add<MasterAudioEventController>(audio);
        TileController tileController = Add<TileController>(Make("Tiles"));

        // The HUD, and the judge: combos, score and health, feedback.
        GameObject hud = Make("HUD");
        GameObject multiplier = Make("Multiplier", hud);
        Add<Animator>(multiplier);
        for (int i = 1; i <= 4; i++)
        {
            MakeText("x" + i, multiplier, "x" + i);
        }
        GameObject health = Make("HealthContainer", hud);
        Add<Animator>(health);
        GameObject judge = Make("Judge", hud);
        ScoreHealthSystem score = Add<ScoreHealthSystem>(judge, "GreatScoreJump", 100, "GoodScoreJump", 50, "genScoreText", MakeText("Score", hud), "genComboText", MakeText("Combo", hud),
            "healthImage", Add<Image>(Make("Health", health)), "multiplierContainer", multiplier, "healthContainer", health);
        ShowFeedback feedback = Add<ShowFeedback>(judge, "timeToShow", 0.5f, "great", MakeText("Great", hud, "Great!"), "good", MakeText("Good", hud, "Good"), "bad", MakeText("Bad", hud, "Bad"),
            "miss", MakeText("Miss", hud, "Miss"), "obstacle", MakeText("Obstacle", hud, "Ouch!"), "badCombo", MakeText("BadCombo", hud, "Bad combo"));
        ComboSystem combo = Add<ComboSystem>(judge, "showFeedback", feedback, "playerBeatController", playerBeat.GetComponent<BeatController>(), "tileController", tileController,
            "comboBeatPrefab", MakeBeat("ComboBeat", prefabs, player.transform), "invalidComboBeatPrefab", MakeBeat("InvalidComboBeat", prefabs, player.transform),
            "pointsCombo1", 50, "pointsCombo2", 100, "pointsCombo3", 150, "pointsCombo4", 300);
        Event(collision, "collisionEvent").AddCall(combo, "HitObstacle");
        Add<SongProgress>(Make("Progress", hud), "progressBar", Add<Image>(Make("ProgressBar", hud)), "song", music);

        AudioController audioController = Add<AudioController>(audio, "audioDelay", 0.0, "audioStartupTime", 0.0, "mainAudioSource", music,
            "comboSystem", combo, "player", mover, "masterAudioEventController", events);
        Add<LevelGenerator>(level, "initialGeneratableTile", basic, "finalGeneratableTile", MakeGeneratableTile(TileType.kBasic, 0, endTile.transform.parent.gameObject), "generatableTiles", tiles,
            "generatableObstacles", new[] { moving, flashing, toggling }, "beatPrefab", MakeBeat("Beat", prefabs, player.transform),
            "player", mover, "audioController", audioController, "tileController", tileController);
    }

    // Scene 3: the win or lose panel and the run's totals.
    private static void Results()
    {
        GameObject canvas = Make("Results");
        Add<ShowPanelOnLoad>(canvas, "winPanel", MakeText("WinPanel", canvas, "You win!").gameObject, "losePanel", MakeText("LosePanel", canvas, "You lose").gameObject);
        foreach (string stat in new[] { "GeneralScore", "ComboScore", "GoodScore", "GreatScore", "BadScore" })
        {
            Add<FillStats>(MakeText(stat, canvas).gameObject);
        }
        Button menu = MakeButton("Menu", canvas);
        menu.onClick.AddCall(Add<LoadByIndexFunction>(menu.gameObject), "LoadByIndex", 1);
        Button quit = MakeButton("Quit", canvas);
        quit.onClick.AddCall(Add<ExitFunction>(quit.gameObject), "Exit");
    }
}
