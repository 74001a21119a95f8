/*
 * Checks weighted tile choice and obstacle placement against fixed numbers. Scan turns tile
 * weights into running totals, which GetGeneratable draws from, and CreateObstacleArray spreads
 * positions over a length. Seeding Unity's Random keeps the drawn counts repeatable.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GenerationTests
{
    private static GeneratableTile Tile(float weight)
    {
        GeneratableTile tile = ScriptableObject.CreateInstance<GeneratableTile>();
        Scenes.Set(tile, "weight", weight);
        return tile;
    }

    /// <summary>
    /// Reads the private weight field back by reflection, so the tests see what Scan and
    /// InverseScan left there.
    /// </summary>
    private static float Weight(Generatable generatable)
    {
        return (float)typeof(Generatable).GetField("weight", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(generatable);
    }

    [Fact]
    public void ScanMakesRunningTotalsAndInverseScanUndoesThem()
    {
        Generatable[] tiles = { Tile(2), Tile(3), Tile(5) };
        Generatable.Scan(tiles);
        Assert.Equal(new[] { 2f, 5f, 10f }, new[] { Weight(tiles[0]), Weight(tiles[1]), Weight(tiles[2]) });
        Generatable.InverseScan(tiles);
        Assert.Equal(new[] { 2f, 3f, 5f }, new[] { Weight(tiles[0]), Weight(tiles[1]), Weight(tiles[2]) });
    }

    [Fact]
    public void GetGeneratablePicksByWeight()
    {
        // After Scan the totals are 2, 2, 10, so the zero-weight tile spans nothing and 5000 draws
        // should give about 1000 and 4000 picks.
        Generatable[] tiles = { Tile(2), Tile(0), Tile(8) };
        Generatable.Scan(tiles);
        Random.InitState(3);
        Dictionary<Generatable, int> picks = new Dictionary<Generatable, int> { { tiles[0], 0 }, { tiles[1], 0 }, { tiles[2], 0 } };
        for (int i = 0; i < 5000; i++)
        {
            picks[Generatable.GetGeneratable(tiles)]++;
        }
        Assert.Equal(0, picks[tiles[1]]);
        Assert.InRange(picks[tiles[0]], 850, 1150);
        Assert.InRange(picks[tiles[2]], 3850, 4150);
    }

    [Fact]
    public void ObstacleArrayPutsOnePositionInEachSlot()
    {
        Random.InitState(1);
        List<float> positions = GeneratableObstacle.CreateObstacleArray(10f, 0.5f);
        Assert.Equal(5, positions.Count);
        for (int i = 0; i < positions.Count; i++)
        {
            // With length 10 and 0.5, each position i sits in its own two-unit slot, e.g. the
            // third between 5 and 6.
            Assert.InRange(positions[i], 1 + 2 * i, 2 + 2 * i);
        }
        Assert.Equal(9, GeneratableObstacle.CreateObstacleArray(10f, 1f).Count);
        Assert.Empty(GeneratableObstacle.CreateObstacleArray(1f, 0.5f));
    }
}
