/*
 * Fills a result-screen Text with one stat from GameManager.scoreState, chosen by the name of its
 * GameObject. Any other name leaves the text unchanged, and the value is read only once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillStats : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Text t = this.GetComponent<Text>();
        if (t.name == "GeneralScore")
        {
            t.text = GameManager.scoreState.genScore.ToString();
        }
        else if (t.name == "ComboScore")
        {
            t.text = GameManager.scoreState.highestCombo.ToString();
        }
        else if (t.name == "GoodScore")
        {
            t.text = GameManager.scoreState.numGoods.ToString();
        }
        else if (t.name == "GreatScore")
        {
            t.text = GameManager.scoreState.numGreats.ToString();

        }
        else if (t.name == "BadScore")
        {
            t.text = GameManager.scoreState.numBads.ToString();
        }
    }
}
