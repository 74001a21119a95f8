/*
 * Stores the chosen difficulty asset in the shared GameManager state. It also makes the active
 * beat list the song's matching precomputed list. GetCurDifficulty maps the stored asset back to
 * an enum by comparing references with the three assigned assets.
 */
using UnityEngine;

public class SetDifficulty : MonoBehaviour
{
    // Easy
    public Difficulty easy;
    // Med
    public Difficulty medium;
    // Hard
    public Difficulty hard;
    // cur difficulty
    private DifficultyEnum curDifficulty;
    /// <summary>
    /// None is returned when no difficulty is set or the set one matches none of the three assets.
    /// </summary>
    public enum DifficultyEnum
    {
        None = 0,
        Easy = 1,
        Medium = 2,
        Hard = 3
    }

    public DifficultyEnum GetCurDifficulty()
    {
        if (GameManager.difficultyState.diff == easy) { return DifficultyEnum.Easy; }
        if (GameManager.difficultyState.diff == medium) { return DifficultyEnum.Medium; }
        if (GameManager.difficultyState.diff == hard) { return DifficultyEnum.Hard; }
        if (GameManager.difficultyState.diff == null) { Debug.LogError("SetDifficulty.GetCurDifficulty: Current difficulty should not be null", GameManager.difficultyState); return DifficultyEnum.None; }

        Debug.LogError("SetDifficulty.GetCurDifficulty: Could not determine difficulty enum for currently set difficulty", GameManager.difficultyState.diff);
        return DifficultyEnum.None;
    }

    /// <summary>
    /// Expects GameManager.audioState.audioData to be assigned already, as SetSong does, since it
    /// reads that data's per-difficulty beat lists.
    /// </summary>
    public void setDifficultyEasy()
    {
        GameManager.difficultyState.diff = easy;
        GameManager.audioState.audioData.beats = GameManager.audioState.audioData.easyBeats;
    }

    public void setDifficultyMedium()
    {
        GameManager.difficultyState.diff = medium;
        GameManager.audioState.audioData.beats = GameManager.audioState.audioData.mediumBeats;
    }

    public void setDifficultyHard()
    {
        GameManager.difficultyState.diff = hard;
        GameManager.audioState.audioData.beats = GameManager.audioState.audioData.hardBeats;
    }
}
