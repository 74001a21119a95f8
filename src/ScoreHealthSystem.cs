/*
 * Keeps the run's score, streak and health, shows them in the UI and mirrors the totals into
 * GameManager.scoreState for the stats screen. updateGenScore takes one grade at a time: Great and
 * Good extend the streak and add their score jump times a streak-based multiplier. Every other
 * grade resets the streak and costs one health point, and at zero health it marks a loss and loads
 * scene 3. addComboPoints adds bonuses unscaled, and updateMultiplier shows the child that matches
 * the multiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreHealthSystem : MonoBehaviour {

	/// <summary>
	/// Great and Good are the only hits; updateGenScore treats every other value as a bad grade.
	/// </summary>
	public enum ScoreType {Great, Good, Bad, Obstacle, Miss, BadCombo};

	private int genScore;

	private int health;

	private int genCombo;
    private int numGreats;
    private int numGoods;
    private int numBads;
    private int highestCombo;

    private int multiplier;
    /// <summary>
    /// Holds multiplierContainer's children in order. Indices 0 to 3 show x1 to x4, so at least
    /// four children are needed.
    /// </summary>
    private List<GameObject> children;

    public int GreatScoreJump;
	public int GoodScoreJump;

    public Text genScoreText;
    public Text genComboText;
    public Image healthImage;

    public GameObject multiplierContainer;
    public GameObject healthContainer;

	// Use this for initialization
	void Start ()
    {
        genScore = 0;
        health = GameManager.difficultyState.diff.fullHealth;
		genCombo = 0;
        numGreats = 0;
        numGoods = 0;
        highestCombo = 0;

        multiplier = 1;
        children = new List<GameObject>();
        // Clears the shared stats so a new run starts at zero and counts as won until health runs
        // out.
        resetGameManagerScoreState();

        foreach (Transform child in multiplierContainer.transform)
        {
            children.Add(child.gameObject);
        }
        updateGenScoreText();
        updateGenComboText();
        updateHealthImage();
    }

    private void updateHealthImage()
    {
        // The fill is the fraction of full health left; for example, 3 of 5 gives 0.6.
        healthImage.fillAmount = (float)health/ (float)GameManager.difficultyState.diff.fullHealth;
    }

    private void updateGenScoreText ()
    {
        genScoreText.text = genScore.ToString();
    }

    private void updateGenComboText()
    {
        genComboText.text = genCombo.ToString();
    }

    /// <summary>
    /// Maps streak length to a multiplier: below 10 gives 1, 10 to 19 gives 2, 20 to 29 gives 3,
    /// and 30 or more gives 4.
    /// </summary>
    private int getMultiplier(int num)
    {
        if (num < 10)
        {
            return 1;
        }
        else if (num < 20)
        {
            return 2;
        }
        else if (num < 30)
        {
            return 3;
        }
        return 4;
    }

    private void resetGameManagerScoreState()
    {
        GameManager.scoreState.genScore = 0;
        GameManager.scoreState.numGreats = 0;
        GameManager.scoreState.numGoods = 0;
        GameManager.scoreState.numBads = 0;
        GameManager.scoreState.highestCombo = 0;
        GameManager.scoreState.playerWon = true;
    }


    /// <summary>
    /// Returns false only when this grade takes the last health point and the defeat scene is
    /// loaded.
    /// </summary>
    public bool updateGenScore(ScoreType type)
    {
        int score;
        if (type == ScoreType.Great)
        {
            score = GreatScoreJump;
            numGreats++;
            GameManager.scoreState.numGreats = numGreats;

        }
        else if (type == ScoreType.Good)
        {
            score = GoodScoreJump;
            numGoods++;
            GameManager.scoreState.numGoods = numGoods;

        }
        else
        {
            numBads++;
            GameManager.scoreState.numBads = numBads;

            genCombo = 0;
            updateGenComboText();

            health--;
            healthContainer.GetComponent<Animator>().SetTrigger("LoseHealth");

            updateHealthImage();
            if (health == 0)
            {
                GameManager.scoreState.playerWon = false;
                SceneManager.LoadScene(3);
                return false;
            }
           
            return true;
        }

        genCombo++;
        if (genCombo>highestCombo)
        {
            highestCombo = genCombo;
            GameManager.scoreState.highestCombo = highestCombo;
        }
        updateGenComboText();
        
        // The multiplier is taken after the streak grows, so the 10th hit in a row already counts
        // double; with GoodScoreJump 100 that hit adds 200.
        int newMult = getMultiplier(genCombo);
        if (newMult != multiplier)
        {
            // The animator trigger depends on whether the multiplier went up or down.
            if (newMult > multiplier)
            {
                multiplierContainer.GetComponent<Animator>().SetTrigger("NewMult");

            }
            else
            {
                multiplierContainer.GetComponent<Animator>().SetTrigger("LossMult");
            }
            multiplier = newMult;
            updateMultiplier();
        }

        genScore += score * multiplier;
        GameManager.scoreState.genScore = genScore;
        updateGenScoreText();
        updateMultiplier();
        return true;
	}

	/// <summary>
	/// Combo bonuses are added as they are, without the multiplier.
	/// </summary>
	public void addComboPoints(int points) {
		genScore += points;
		GameManager.scoreState.genScore = genScore;
		updateGenScoreText ();
	}

    public void updateMultiplier()
    {
        if (multiplier == 2)
        {
            children[0].SetActive(false);
            children[1].SetActive(true);
            children[2].SetActive(false);
            children[3].SetActive(false);
        } else if (multiplier == 3)
        {
            children[0].SetActive(false);
            children[1].SetActive(false);
            children[2].SetActive(true);
            children[3].SetActive(false);
        } else if (multiplier == 4)
        {
            children[0].SetActive(false);
            children[1].SetActive(false);
            children[2].SetActive(false);
            children[3].SetActive(true);
        } else
        {
            children[0].SetActive(true);
            children[1].SetActive(false);
            children[2].SetActive(false);
            children[3].SetActive(false);
        }
    }
}
