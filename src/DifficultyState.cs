/*
 * Scene component that only holds a Difficulty value for other scripts.
 */
using UnityEngine;

public class DifficultyState : MonoBehaviour {
    public Difficulty diff;
}
