/*
 * An asset holding one difficulty's obstacle rate, beat spacing, health and three range values.
 */
using UnityEngine;

[CreateAssetMenu()]
public class Difficulty : ScriptableObject
{
    public float obstaclesPerSec;
    public float secBetweenBeats;
    public int fullHealth;
    public float GreatRange;
    public float GoodRange;
    public float BadRange;
}
