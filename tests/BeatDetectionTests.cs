/*
 * Writes a 7-second WAV with clicks every half second from 2 s to 5.5 s, loads it as a clip and
 * runs SimpleBeatDetection with secBetweenBeats of 0.9, 0.4 and 0.2. The returned list must be the
 * medium list, with each beat within 0.03 s of its click.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BeatDetectionTests
{
    [Fact]
    public void SimpleBeatDetectionFindsTheClicksPerDifficulty()
    {
        string path = Path.Combine(Path.GetTempPath(), "clicks-" + System.Guid.NewGuid() + ".wav");
        float[] clicks = { 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f, 5.5f };
        Wav.WriteClicks(path, 7f, clicks);
        AudioClip clip = new WWW("file:///" + path).GetAudioClip(true, false);
        File.Delete(path);

        SetDifficulty difficulty = new GameObject("difficulty").AddComponent<SetDifficulty>();
        difficulty.easy = ScriptableObject.CreateInstance<Difficulty>();
        difficulty.medium = ScriptableObject.CreateInstance<Difficulty>();
        difficulty.hard = ScriptableObject.CreateInstance<Difficulty>();
        difficulty.easy.secBetweenBeats = 0.9f;
        difficulty.medium.secBetweenBeats = 0.4f;
        difficulty.hard.secBetweenBeats = 0.2f;

        SimpleBeatDetection detection = new SimpleBeatDetection();
        Assert.Same(detection.AnalyzeAudio(clip, difficulty), detection.getMediumBeats());
        Assert.Equal(clicks.Length, detection.getMediumBeats().Count);
        for (int i = 0; i < clicks.Length; i++)
        {
            Assert.InRange(System.Math.Abs(clicks[i] - detection.getMediumBeats()[i]), 0f, 0.03f);
        }
        // The test expects clicks 0.5 s apart to clear 0.4 and 0.2, so hard keeps all of them. At
        // 0.9, the click 0.5 s after a kept one drops and the click 1.0 s after stays, leaving
        // every other beat.
        Assert.Equal(detection.getMediumBeats(), detection.getHardBeats());
        Assert.Equal(detection.getMediumBeats().Where((time, i) => i % 2 == 0), detection.getEasyBeats());
    }
}
