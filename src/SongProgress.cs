using UnityEngine;
using UnityEngine.UI;

// script to make progress bar fill up over time as song is played
public class SongProgress : MonoBehaviour {
    public Image progressBar;
    public AudioSource song;
    private float songLength;

    void Start () {
        progressBar.fillAmount = 0;
        songLength = song.clip.length;
    }

    void Update () {
        // For example, 30 s into a 120 s clip fills 0.25; songLength is cached at Start.
        progressBar.fillAmount = song.time / songLength;
    }
}
