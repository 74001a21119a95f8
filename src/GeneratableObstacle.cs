/*
 * A weighted obstacle entry that spawns its prefab on a tile curve chosen by obstacle type, and
 * that plans obstacle times across a song.
 */
using UnityEngine;
using System.Collections.Generic;

// customizable
[CreateAssetMenu]
public class GeneratableObstacle : Generatable {
    // object spawned in
    public GameObject obstaclePrefab;
    public ObstacleType type = ObstacleType.kSplineWide;

    // returns object it creates
	public GameObject SpawnObstacle(Tile tile, float pointOnCurve) {
        Curve curve;
        Quaternion rotOffset = Quaternion.identity;
        // generate on correct spot
        switch (type) {
            case ObstacleType.kSplineWide:
                curve = tile.GetRandomCurve();
                break;
            case ObstacleType.kSide:
                // Side obstacles pick left or right with equal odds; left ones are turned 180
                // degrees about the up axis.
                bool isLeft = (Random.Range(0,2) == 0);
                curve = tile.GetSideCurve(isLeft);
                if (isLeft) {
                    rotOffset = Quaternion.AngleAxis(180f, Vector3.up);
                }
                break;
            case ObstacleType.kTileWide:
            default:
                curve = tile.GetMiddleCurve();
                break;
        }

        // set it up in game
        GameObject newObstacle = Instantiate(obstaclePrefab, tile.transform, false);
        // The instance is parented to the tile, then placed and aimed in world space along the
        // curve tangent. The side offset is applied last, about the obstacle's own axes.
        newObstacle.transform.position = curve.GetPoint(pointOnCurve);
        newObstacle.transform.forward = curve.GetVelocity(pointOnCurve);
        newObstacle.transform.rotation *= rotOffset;
        return newObstacle;
	}

    // interval is so that positions are guaranteed not to overlap, generates varied amounts based on song length
    public static List<float> CreateObstacleArray(float songLen, float obstaclesPerSecond) {
        int numObstacles = (int)(songLen * obstaclesPerSecond);
        List<float> obstaclePositions = new List<float>(numObstacles);
        if (numObstacles > 0) {
            float interval = songLen / (numObstacles * 2f);
            // Windows [i, i + interval] start at 1 second and are 2 * interval apart, so picks
            // never overlap. For example, 60 s at 0.5 per second gives 30 windows at 1, 3 ... 59.
            for (float i = 1; i < songLen; i += interval * 2) {
                obstaclePositions.Add(Random.Range(i, i + interval));
            }
        }
        return obstaclePositions;
    }
}
