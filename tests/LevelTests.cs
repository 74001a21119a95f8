/*
 * Drives the menu into the level on the shared click track, then checks the generated tiles, beats
 * and obstacles, the player's run, beat judging, scoring, health and the end panels. The checks
 * read the printed log and the live scene objects. Each test goes through Level, which puts
 * Game.ToLevel in front of its lines and runs Game.Play, then reads GameManager's static state
 * after the run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 7 to 12 on the tests' click track (clicks at 3, 4, 5, 6, 6.5, 7, 8, 9, 10, 11, 12, 14, 15 s),
// whose beats on tiles 4, 8 and 12 fall on tiles that refuse them.
public class LevelTests
{
    /// <summary>
    /// Nine presses at the click times other than 4, 8, 12 and 15; judged Great each, they give the
    /// results test 9 × 150 = 1350 points.
    /// </summary>
    private const string EveryBeat = "3 press Combo1\n5 press Combo1\n6 press Combo1\n6.5 press Combo1\n7 press Combo1\n9 press Combo1\n10 press Combo1\n11 press Combo1\n14 press Combo1\n";

    // Runs the menu into the level, then the level's lines until the level has run that long.
    private static string Level(string lines, float seconds)
    {
        return Game.Play(Game.ToLevel + lines, 0, seconds + 0.45f);
    }

    private static GameObject[] All(string name)
    {
        return Engine.LiveObjects().Where(o => o.name == name).ToArray();
    }

    private static string[] Judged(string output)
    {
        // Gives the judgement word of each "Finished beat with" line in printed order, so tests
        // can compare whole sequences.
        return Regex.Matches(output, "Finished beat with (\\w+)").Select(m => m.Groups[1].Value).ToArray();
    }

    [Fact]
    public void TheLevelIsGeneratedAlongTheSong()
    {
        Level("", 0.5f);
        GameObject[] tiles = All("TilePrefab(Clone)").Concat(All("EndTilePrefab(Clone)")).ToArray();
        // 18 tiles, end tile included, laid 10 units apart along z from 0, so the last sits at z
        // 170.
        Assert.Equal(18, tiles.Length);
        for (int i = 0; i < tiles.Length; i++)
        {
            Assert.Equal(new Vector3(0, 0, 10 * i), tiles[i].transform.position);
        }
        GameObject[] beats = All("Beat(Clone)");
        // Ten beats: the 13 clicks less those at 4, 8 and 12; each sits at 10 units per second of
        // its time, e.g. 6.5 s at z 65.
        Assert.Equal(10, beats.Length);
        foreach (GameObject beat in beats)
        {
            Assert.Equal(0f, beat.transform.position.x);
            Assert.Contains(GameManager.audioState.audioData.beats, time => System.Math.Abs(time * 10 - beat.transform.position.z) < 1e-3f);
        }
        Assert.Single(All("MovingObstacle(Clone)"));
        Assert.Single(All("FlashingObstacle(Clone)"));
        Assert.Single(All("TogglingObstacle(Clone)"));

        // A prefab whose Tile child is tipped over still lines up with a connection turned to the right.
        GameObject prefab = new GameObject("TippedTilePrefab");
        GameObject tileObject = new GameObject("Tile");
        tileObject.transform.SetParent(prefab.transform, false);
        tileObject.transform.rotation = Quaternion.AngleAxis(90, Vector3.right);
        tileObject.AddComponent<Tile>();
        GeneratableTile generatableTile = ScriptableObject.CreateInstance<GeneratableTile>();
        generatableTile.tilePrefab = prefab;
        Quaternion connection = Quaternion.AngleAxis(90, Vector3.up);
        // The child Tile is tilted 90° about x, yet the spawned root must sit at the given point,
        // face connection * forward (here +x) and keep world up.
        Transform spawned = generatableTile.SpawnTile(new Vector3(0, 0, 10), connection).transform;
        Assert.True(Vector3.Distance(new Vector3(0, 0, 10), spawned.position) < 1e-3f);
        Assert.True(Vector3.Distance(connection * Vector3.forward, spawned.forward) < 1e-3f);
        Assert.True(Vector3.Distance(connection * Vector3.up, spawned.rotation * Vector3.up) < 1e-3f);
    }

    [Fact]
    public void TileTypesRefuseBeatsOrObstacles()
    {
        try
        {
            // Only the second tile type can be drawn: it takes no beats but carries all three
            // obstacles.
            Scenes.TileWeights = new float[] { 0, 1, 0, 0 };
            Level("", 0.1f);
            Assert.Empty(All("Beat(Clone)"));
            Assert.Equal(3, All("MovingObstacle(Clone)").Length + All("FlashingObstacle(Clone)").Length + All("TogglingObstacle(Clone)").Length);

            Scenes.TileWeights = new float[] { 0, 0, 1, 0 };
            Level("", 0.1f);
            // With only the third type, all 13 clicks become beats and no obstacle appears; the
            // fourth type takes neither.
            Assert.Equal(13, All("Beat(Clone)").Length);
            Assert.DoesNotContain(Engine.LiveObjects(), o => o.name.EndsWith("Obstacle(Clone)"));

            Scenes.TileWeights = new float[] { 0, 0, 0, 1 };
            Level("", 0.1f);
            Assert.DoesNotContain(Engine.LiveObjects(), o => o.name.EndsWith("Obstacle(Clone)") || o.name == "Beat(Clone)");
        }
        finally
        {
            // TileWeights is static, so it is restored for later tests even when an assertion
            // throws.
            Scenes.TileWeights = new float[] { 6, 1, 1, 1 };
        }
    }

    [Fact]
    public void ThePlayerRunsTheLevelAndSwitchesLanes()
    {
        // Two lefts then three rights leave x at 2; pausing from 2 to 3 s puts the song 1 s
        // behind, so at 5 s the audio is near 4 s, z near 40 and progress near 4 of 16 s.
        Level("1.0 press Left\n1.2 press Left\n1.5 press Right\n1.6 press Right\n1.7 press Right\n2 press Pause Audio\n3 press Pause Audio\n", 5f);
        Transform player = Game.Find<Transform>("Player");
        Assert.Equal(2f, player.position.x);
        Assert.InRange(player.position.z, 39.5f, 40.5f);
        Assert.InRange(Game.Find<AudioSource>("Audio").time, 3.95f, 4.05f);
        Assert.InRange(Game.Find<Image>("ProgressBar").fillAmount, 0.24f, 0.26f);
        GameObject[] tiles = All("TilePrefab(Clone)");
        Assert.False(tiles[0].activeSelf);
        Assert.All(tiles.Skip(2).Take(8), tile => Assert.True(tile.activeSelf));
        Assert.False(tiles[10].activeSelf);
        Transform camera = Game.Find<Transform>("Camera");
        Assert.InRange(camera.position.z, player.position.z - 6.5f, player.position.z - 5.5f);
        Assert.True(Vector3.Dot(camera.forward, (player.position - camera.position).normalized) > 0.999f);
    }

    [Fact]
    public void APressOnABeatIsJudgedAndShown()
    {
        // A press exactly on the 3 s beat is Great, worth 150 points, and starts the combo at 1.
        string output = Level("3.0 press Combo1\n3.1 show\n", 3.2f);
        Assert.Equal(new[] { "Great" }, Judged(output));
        Assert.Contains("Text Great: Great!", output);
        Assert.Contains("Text Score: 150", output);
        Assert.Contains("Text Combo: 1", output);
        GameObject beat = All("Beat(Clone)")[0];
        Assert.True(beat.GetComponent<BeatController>().GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.NotEqual(default(Color), beat.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        Assert.True(Game.Find<Animator>("Player").GetBool("Twirl"));
        Assert.Equal(150, GameManager.scoreState.genScore);
    }

    [Fact]
    public void JudgingWindowsGiveGoodBadMissAndGreat()
    {
        // Three presses give four judgements: 3.05 is Good, 4.85 is Bad against the 5 s beat, the
        // unpressed 6 s beat is a Miss, and 6.5 is Great; Good and Bad add 100 to Great's 150.
        string output = Level("3.05 press Combo1\n4.85 press Combo1\n6.5 press Combo1\n", 6.7f);
        Assert.Equal(new[] { "Good", "Bad", "Miss", "Great" }, Judged(output));
        Assert.Equal(250, GameManager.scoreState.genScore);
        Assert.Equal(0.75f, Game.Find<Image>("Health").fillAmount);
    }

    [Fact]
    public void ComboTreeStepsPayTheirBonusOrFail()
    {
        // Several presses fall between click times, such as 5.5, 9.35 and 10.75; the expected
        // sequence holds one BadCombo, two Misses and one Bad among fifteen judgements.
        string output = Level("3 press Combo1\n5 press Combo2\n5.5 press Combo1\n6 press Combo4\n9 press Combo2\n9.35 press Combo1\n"
            + "10 press Combo3\n10.5 press Combo4\n10.75 press Combo2\n11 press Combo4\n11.5 press Combo1\n11.75 press Combo3\n12.25 press Combo2\n", 12.4f);
        Assert.Equal(new[] { "Great", "Great", "Great", "BadCombo", "Miss", "Miss", "Great", "Bad", "Great", "Great", "Great", "Great", "Great", "Great", "Great" }, Judged(output));
        Assert.Contains("Combo picked too long: 1.25", output);
        Assert.Equal(1700, GameManager.scoreState.genScore);
        Assert.Equal(0.5f, Game.Find<Image>("Health").fillAmount);
    }

    [Fact]
    public void TenHitsInARowDoubleTheScore()
    {
        string output = Level("3 press Combo1\n5 press Combo2\n5.5 press Combo1\n6.05 press Combo1\n6.5 press Combo1\n7 press Combo1\n9 press Combo2\n9.5 press Combo1\n10 press Combo1\n11 press Combo2\n11.5 press Combo1\n", 11.7f);
        // By 11.7 s the multiplier is expected to have moved from x1 to x2.
        Assert.Equal(1800, GameManager.scoreState.genScore);
        Assert.False(Game.Find<Text>("x1").gameObject.activeSelf);
        Assert.True(Game.Find<Text>("x2").gameObject.activeSelf);
        Assert.True(Game.Find<Animator>("Multiplier").GetBool("NewMult"));
    }

    [Fact]
    public void ObstaclesCostHealthAndReactToBeats()
    {
        // After the left move at 1.0 s an obstacle hit must cost an eighth of the health; the 3 s
        // beat then lifts the moving obstacle and lights the flashing one.
        string output = Level("1.0 press Left\n1.8 show\n3 press Combo1\n", 3.1f);
        Assert.Contains("Hit obstacle", output);
        Assert.Contains("Text Obstacle: Ouch!", output);
        Assert.Equal(0.875f, Game.Find<Image>("Health").fillAmount);
        Assert.True(All("MovingObstacle(Clone)")[0].transform.position.y > 1f);
        Assert.Equal("On", All("FlashingObstacle(Clone)")[0].GetComponent<Renderer>().material.name);

        // A fresh run to 9.1 s without presses must have turned the toggling obstacle's collider
        // off.
        Level("", 9.1f);
        Assert.False(All("TogglingObstacle(Clone)")[0].GetComponent<Collider>().enabled);
    }

    [Fact]
    public void ReachingTheEndWinsAndLosingAllHealthLoses()
    {
        Level(EveryBeat, 18f);
        Assert.True(Game.Find<Text>("WinPanel").gameObject.activeSelf);
        Assert.False(Game.Find<Text>("LosePanel").gameObject.activeSelf);

        string output = Level("", 18f);
        // Without presses the run must log eight Misses and end on the lose panel.
        Assert.Equal(8, Judged(output).Count(type => type == "Miss"));
        Assert.False(Game.Find<Text>("WinPanel").gameObject.activeSelf);
        Assert.True(Game.Find<Text>("LosePanel").gameObject.activeSelf);
    }

    [Fact]
    public void TheResultsShowTheTotalsThenGoBackToTheMenu()
    {
        string output = Level(EveryBeat + "0.5 show\n1 click Menu\n1 click Quit\n", 30f);
        // Dropping carriage returns lets the expected block match either newline style; nine
        // Greats give 1350 points and a combo of 9.
        Assert.Contains("Text GeneralScore: 1350\nText ComboScore: 9\nText GoodScore: 0\nText GreatScore: 9\nText BadScore: 0\n", output.Replace("\r", ""));
        Assert.True(Game.Exists("Menu"));
        Assert.True(Engine.quitRequested);
    }
}
