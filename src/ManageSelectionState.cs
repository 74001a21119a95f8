/*
 * Updates the difficulty-select UI. UpdateDifficultyButtons re-enables the three difficulty
 * buttons and the instructions, then has the SelectDifficulty of the current choice dim the other
 * two. UpdatePlayButton turns on the play button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManageSelectionState : MonoBehaviour
{

    public Button easy;
    public Button med;
    public Button hard;

    public SelectDifficulty easyDiff;
    public SelectDifficulty medDiff;
    public SelectDifficulty hardDiff;

    public Button playButton;

    public SetDifficulty setDifficulty;

    public GameObject instructions;

    public void UpdateDifficultyButtons()
    {
        easy.interactable = true;
        med.interactable = true;
        hard.interactable = true;
        instructions.SetActive(true);

        // Dimm the unselected difficulties
        switch (setDifficulty.GetCurDifficulty())
        {
            case SetDifficulty.DifficultyEnum.Easy:
                // configure easy
                easyDiff.DimOthers();
                break;
            case SetDifficulty.DifficultyEnum.Medium:
                // configure med
                medDiff.DimOthers();
                break;
            case SetDifficulty.DifficultyEnum.Hard:
                // configure hard
                hardDiff.DimOthers();
                break;
        }
    }

    public void UpdatePlayButton()
    {
        // Nothing in this class turns the play button off again.
        playButton.interactable = true;
    }
}
