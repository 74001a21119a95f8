/*
 * One song slot in the menu. When chosen, it shows its own highlight image and hides the six
 * others. It then shows "Loading..." and runs beat detection on its clip. A new AudioData holding
 * easy, medium and hard beat lists is stored with the clip in GameManager, where SetDifficulty and
 * LevelGenerator read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetSong : MonoBehaviour
{

    public string songName;
    public AudioClip song;
    public Text text;

    private SimpleBeatDetection sbd;
    public SetDifficulty difficulty;

    public Image myself;
    public Image other;
    public Image other2;
    public Image other3;
    public Image other4;
    public Image other5;
    public Image other6;

    // Start is called before the first frame update
    void Start()
    {
        sbd = new SimpleBeatDetection();
    }

    public void SetLevelSong()
    {
        StartCoroutine(SetLevelSongCoroutine());
    }

    public void ShowHighlightImage()
    {
        myself.gameObject.SetActive(true);

        other.gameObject.SetActive(false);
        other2.gameObject.SetActive(false);
        other3.gameObject.SetActive(false);
        other4.gameObject.SetActive(false);
        other5.gameObject.SetActive(false);
        other6.gameObject.SetActive(false);
    }

    System.Collections.IEnumerator SetLevelSongCoroutine()
    {
        text.text = "Loading...";

        ShowHighlightImage();

        // Waits one frame so the "Loading..." text and highlight are drawn before the analysis
        // runs on the main thread.
        yield return null;

        List<float> beats = sbd.AnalyzeAudio(song, difficulty);

        // The three beat lists are read from the detector after AnalyzeAudio has run on this clip
        // with the current SetDifficulty.
        AudioData audioData = new AudioData("", songName, 1.0f, sbd.getEasyBeats(), sbd.getMediumBeats(), sbd.getHardBeats());
        GameManager.audioState.audioData = audioData;
        GameManager.audioState.audioClip = song;
        text.text = songName;
    }
}
