using UnityEngine;

/// <summary>
/// Sits on the boot scene's persistent object and points the shared state at its components.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static AudioState audioState;
    public static ScoreState scoreState;
    public static DifficultyState difficultyState;

    void Awake()
    {
        audioState = GetComponent<AudioState>();
        scoreState = GetComponent<ScoreState>();
        difficultyState = GetComponent<DifficultyState>();
    }
}
