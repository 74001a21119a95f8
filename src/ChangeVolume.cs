/*
 * Turns a 0–100 value into a 0–1 volume, for example 50 to 0.5, for the menu source and the shared
 * audio state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVolume : MonoBehaviour
{
    public Text text;
    public AudioSource mainMenuSource;

    public void SetVolume(float value)
    {
        mainMenuSource.volume = value / 100f;
        GameManager.audioState.volume = value / 100f;
        text.text = value.ToString();
    }
}
