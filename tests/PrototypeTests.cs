/*
 * Starts scene 4 on its own and checks mouse-and-key possession, the possession status rules,
 * timed events and audio-time waits, curve and line geometry, and beat detection on the click
 * track and on a made-up mono click. It also checks two helper extensions.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 13 to 17, in the prototype scene 4 started directly.
public class PrototypeTests
{
    private static string Prototype(string script, float seconds)
    {
        return Game.Play(script, 4, seconds);
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares within 0.001 and names both vectors in the failure message.
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, "expected " + expected + " got " + actual);
    }

    private static string Material(string name)
    {
        return Game.Find<Renderer>(name).material.name;
    }

    [Fact]
    public void AClickPossessesAReadyObjectAndTheKeysMoveIt()
    {
        string output = Prototype("1.0 mouse 280 150\n1.2 press D\n1.4 axis Horizontal 1\n2.0 mouse 520 150\n", 2.2f);
        // The first click must fail and log the status it found; after the second, the Controller
        // is parented to Second, which shows Possessed.
        Assert.Contains("PossessionController.Possess: Could not possess with status kPossessable", output);
        Transform second = Game.Find<Transform>("Second");
        Assert.Same(second, Game.Find<Transform>("Controller").parent);
        Assert.Same(second.GetComponent<Possessable>(), Game.Find<PossessionController>("Controller").currentlyPossessed);
        Assert.Equal("Possessed", Material("Second"));
        Assert.Equal("Ready", Material("First"));
        Assert.InRange(second.position.x, 2.02f, 2.04f);

        Prototype("", 4f);
        // Left alone for 4 s, First is expected at z 30.
        Near(new Vector3(0, 0, 30), Game.Find<Transform>("First").position);
    }

    [Fact]
    public void PossessionStatusChangesOnlyFromTheRightStatus()
    {
        Prototype("", 0.1f);
        Possessable first = Game.Find<Possessable>("First");
        Possessable third = Game.Find<Possessable>("Third");
        // Third starts Possessable, so possessing from it fails; SetReady succeeds only once in a
        // row and SetNotReady takes it back.
        Assert.False(third.Possess(first));
        Assert.True(third.SetReady());
        Assert.False(third.SetReady());
        Assert.Equal("Ready", Material("Third"));
        Assert.True(third.SetNotReady());
        Assert.Equal("Possessable", Material("Third"));
        third.ToggleReady();
        Assert.Equal("Ready", Material("Third"));
        // First starts possessed: SetNotReady refuses and ToggleReady leaves the Possessed
        // material.
        Assert.False(first.SetNotReady());
        first.ToggleReady();
        Assert.Equal("Possessed", Material("First"));
    }

    [Fact]
    public void TimedEventsFireAtTheirTimesAndTheTimersLog()
    {
        string output = Prototype("", 8.6f);
        Vector3 mover = Game.Find<Transform>("Mover").position;
        Assert.InRange(mover.x, 1.48f, 1.52f);
        Assert.InRange(mover.z, 7.08f, 7.12f);
        Assert.Equal("Possessable", Material("Third"));
        Assert.Equal(2, Regex.Matches(output, "0: event=1, true=1").Count);
        Assert.Equal(2, Regex.Matches(output, "1: event=2, true=2").Count);
        Assert.Contains("08.5: Kick drum starts", output);

        AudioSource music = Game.Find<AudioSource>("Music");
        // At 8.6 s the music's time is past 8.5 but short of 8.7, so only the later wait keeps
        // waiting.
        Assert.False(new WaitForAudioSeconds(music, 8.5f).keepWaiting);
        Assert.True(new WaitForAudioSeconds(music, 8.7f).keepWaiting);
    }

    [Fact]
    public void CurvesGivePointsAndDirectionsAndDrawTheirLines()
    {
        Prototype("", 0.1f);
        StaticCurve curve = Game.Find<StaticCurve>("StaticCurve");
        // The curve runs from (10,0,0) to (14,0,0) with start velocity (4,4,0); its line uses 11
        // points, the last at the end point.
        Near(new Vector3(10, 0, 0), curve.GetPoint(0));
        Near(new Vector3(14, 0, 0), curve.GetPoint(1));
        Near(new Vector3(4, 4, 0), curve.GetVelocity(0));
        LineRenderer curveLine = Game.Find<LineRenderer>("StaticCurve");
        Assert.Equal(11, curveLine.positionCount);
        Near(new Vector3(14, 0, 0), curveLine.GetPosition(10));

        Line line = Game.Find<Line>("Line");
        Near(new Vector3(-9, 0, 0), line.GetPoint(0.25f));
        Near(new Vector3(-8, 0, 0), line.GetPoint(0.5f));
        Near(new Vector3(-8, 0, -1), line.GetPoint(0.75f));
        LineRenderer lineRenderer = Game.Find<LineRenderer>("Line");
        // The line renderer works in local space, so its third position is (2,0,2) rather than a
        // world point.
        Assert.False(lineRenderer.useWorldSpace);
        Near(new Vector3(2, 0, 2), lineRenderer.GetPosition(2));
    }

    [Fact]
    public void BeatDetectionFindsBeatsInSeveralSubbands()
    {
        string output = Prototype("", 0.1f);
        string[] beats = Regex.Matches(output, "There was a beat! ([0-9.]+)").Select(m => m.Groups[1].Value).ToArray();
        // More than ten beat lines starting 2.99 mean the 3 s click is found in many subbands at
        // once.
        Assert.True(beats.Count(time => time.StartsWith("2.99")) > 10);
        Assert.Contains(beats, time => time.StartsWith("14.99") || time.StartsWith("15.0"));

        // A mono click that swings up then down, starting block 43: frame 88064, 1.997 s.
        string path = Path.Combine(Path.GetTempPath(), "mono-" + System.Guid.NewGuid() + ".wav");
        float[] samples = new float[3 * 44100];
        // 88064 / 44100 ≈ 1.997 s, the time each subband must report exactly once.
        samples[88064] = 0.9f;
        samples[88065] = -0.9f;
        Wav.Write(path, 1, samples);
        GameObject mono = new GameObject("Mono");
        mono.AddComponent<AudioSource>().clip = new WWW("file:///" + path).GetAudioClip(false, false);
        // The file is deleted after the clip is loaded; one frame of BeatDetection must then
        // report that single beat in over 40 subbands.
        File.Delete(path);
        BeatDetection detection = mono.AddComponent<BeatDetection>();
        Engine.RunFrame();
        Assert.True(detection.beats.Count(subband => subband.Count == 1 && System.Math.Abs(subband[0] - 1.997f) < 0.001f) > 40);
    }

    [Fact]
    public void GetOrAddComponentReusesAndVectorsPrintInFull()
    {
        GameObject gameObject = new GameObject("helpers");
        Text text = gameObject.AddComponent<Text>();
        // The same Text comes back from the GameObject and from the component; a missing Image is
        // added to the same object.
        Assert.Same(text, gameObject.GetOrAddComponent<Text>());
        Assert.Same(text, text.GetOrAddComponent<Text>());
        Image image = text.GetOrAddComponent<Image>();
        Assert.Same(image, gameObject.GetComponent<Image>());
        // ToFullString keeps all six decimals that Unity's default Vector3 formatting rounds to
        // one.
        Assert.Equal("(0.123456, -2, 3.5)", new Vector3(0.123456f, -2f, 3.5f).ToFullString());
    }
}
