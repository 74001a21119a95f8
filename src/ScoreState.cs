/*
 * A plain container for the run's score, grade counts, best combo and outcome.
 */
using UnityEngine;

public class ScoreState : MonoBehaviour {
    public int genScore;
    public int numGreats;
    public int numGoods;
    public int numBads;
    public int highestCombo;
    public bool playerWon;
}
