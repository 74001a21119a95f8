/*
 * Shows one feedback text per score type for timeToShow seconds. ActivateText first stops every
 * coroutine on this component, which cancels the pending hide of the previous text, and then
 * starts the routine for the new type. Each routine hides the first other text it finds visible,
 * shows its own text, and hides it after the wait. Because a new call cancels the old timer,
 * normally only one other text is still visible, which is why a single else-if chain is enough.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// simple script to turn on piece of text for small amount of time then turn itself off
public class ShowFeedback : MonoBehaviour {
    public Text great;
    public Text good;
    public Text bad;
    public Text miss;
    public Text obstacle;
    public Text badCombo;
    public float timeToShow;

    /// <summary>
    /// All six texts start hidden, so the visibility checks in the routines begin from a known
    /// state.
    /// </summary>
    void Start () {
        great.gameObject.SetActive(false);
        good.gameObject.SetActive(false);
        bad.gameObject.SetActive(false);
        miss.gameObject.SetActive(false);
        obstacle.gameObject.SetActive(false);
        badCombo.gameObject.SetActive(false);
    }

    public void ActivateText(ScoreHealthSystem.ScoreType scoreType) {
        // Cancelling here also means a repeated grade keeps its text on and restarts its timer,
        // rather than stacking several hides.
        StopAllCoroutines();
        // A score type without a case starts no routine.
        switch (scoreType) {
            case ScoreHealthSystem.ScoreType.Miss:
                StartCoroutine(ActivateMissText());
                break;
            case ScoreHealthSystem.ScoreType.BadCombo:
                StartCoroutine(ActivateBadComboText());
                break;
            case ScoreHealthSystem.ScoreType.Obstacle:
                StartCoroutine(ActivateObstacleText());
                break;
            case ScoreHealthSystem.ScoreType.Bad:
                StartCoroutine(ActivateBadText());
                break;
            case ScoreHealthSystem.ScoreType.Good:
                StartCoroutine(ActivateGoodText());
                break;
            case ScoreHealthSystem.ScoreType.Great:
                StartCoroutine(ActivateGreatText());
                break;
        }
    }

    IEnumerator ActivateGreatText() {
        // Only the first visible text in the order good, bad, miss, obstacle, bad combo is hidden,
        // because the else-if chain stops at one.
        if (good.gameObject.activeSelf) {
            good.gameObject.SetActive(false);
        }
        else if (bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(false);
        }
        else if (miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(false);
        }
        else if (obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(false);
        }
        else if (badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(false);
        }
        // If the text is already visible, the same grade came again; the text stays on and only
        // the wait below restarts.
        if (!great.gameObject.activeSelf) {
            great.gameObject.SetActive(true);
        }
        // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens how
        // long the text shows.
        yield return new WaitForSeconds(timeToShow);
        // The routine hides only its own text. If a newer call has started, this routine was
        // already stopped and never reaches this line.
        great.gameObject.SetActive(false);
    }

    IEnumerator ActivateGoodText() {
        // Same pattern as the great routine, except that great is checked first in place of good.
        if (great.gameObject.activeSelf) {
            great.gameObject.SetActive(false);
        }
        else if (bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(false);
        }
        else if (miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(false);
        }
        else if (obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(false);
        }
        else if (badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(false);
        }
        if (!good.gameObject.activeSelf) {
            good.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(timeToShow);
        good.gameObject.SetActive(false);
    }

    IEnumerator ActivateBadText() {
        // Bad checks great, then good, before miss, obstacle and bad combo.
        if (great.gameObject.activeSelf) {
            great.gameObject.SetActive(false);
        }
        else if (good.gameObject.activeSelf) {
            good.gameObject.SetActive(false);
        }
        else if (miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(false);
        }
        else if (obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(false);
        }
        else if (badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(false);
        }
        if (!bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(timeToShow);
        bad.gameObject.SetActive(false);
    }

    IEnumerator ActivateMissText() {
        // Miss checks great, good, bad, obstacle, then bad combo.
        if (great.gameObject.activeSelf) {
            great.gameObject.SetActive(false);
        }
        else if (good.gameObject.activeSelf) {
            good.gameObject.SetActive(false);
        }
        else if (bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(false);
        }
        else if (obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(false);
        }
        else if (badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(false);
        }
        if (!miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(timeToShow);
        miss.gameObject.SetActive(false);
    }

    IEnumerator ActivateObstacleText() {
        // Obstacle checks great, good, bad, miss, then bad combo.
        if (great.gameObject.activeSelf) {
            great.gameObject.SetActive(false);
        }
        else if (good.gameObject.activeSelf) {
            good.gameObject.SetActive(false);
        }
        else if (bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(false);
        }
        else if (miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(false);
        }
        else if (badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(false);
        }
        if (!obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(timeToShow);
        // A stopped routine never hides its own text, so the next routine's else-if check is what
        // removes it.
        obstacle.gameObject.SetActive(false);
    }

    IEnumerator ActivateBadComboText() {
        // Bad combo checks the other five texts in listing order.
        if (great.gameObject.activeSelf) {
            great.gameObject.SetActive(false);
        }
        else if (good.gameObject.activeSelf) {
            good.gameObject.SetActive(false);
        }
        else if (bad.gameObject.activeSelf) {
            bad.gameObject.SetActive(false);
        }
        else if (miss.gameObject.activeSelf) {
            miss.gameObject.SetActive(false);
        }
        else if (obstacle.gameObject.activeSelf) {
            obstacle.gameObject.SetActive(false);
        }
        if (!badCombo.gameObject.activeSelf) {
            badCombo.gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(timeToShow);
        badCombo.gameObject.SetActive(false);
    }
}
