/*
 * When the scene starts, shows the win panel or the lose panel based on the shared playerWon flag,
 * so exactly one of them is active.
 */
using UnityEngine;

public class ShowPanelOnLoad : MonoBehaviour
{
    public GameObject winPanel;
    public GameObject losePanel;
    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.scoreState.playerWon)
        {
            winPanel.gameObject.SetActive(true);
            losePanel.gameObject.SetActive(false);
        }
        else
        {
            winPanel.gameObject.SetActive(false);
            losePanel.gameObject.SetActive(true);
        }
    }

}
