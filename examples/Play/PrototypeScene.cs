using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
    private static Possessable MakePossessable(string name, PossessionStatus status, Vector3 position, Material[] materials)
    {
        GameObject box = Make(name);
        box.layer = LayerMask.NameToLayer("Possessable");
        box.transform.position = position;
        Add<BoxCollider>(box);
        return Add<Possessable>(box, "curStatus", status, "statusRenderers", new[] { Add<Renderer>(box) },
            "notPossessableMat", materials[0], "possessableMat", materials[1], "possessableReadyMat", materials[2], "possessedMat", materials[3]);
    }

    // Scene 4: possession, timed events, timers, curves and FFT beat detection; started directly, it reads no GameManager.
    private static void Prototype()
    {
        // A short track of three tiles, and three possessables: possessed, ready, and possessable but not ready.
        Tile[] track = new Tile[3];
        for (int i = 0; i < track.Length; i++)
        {
            track[i] = MakeTilePrefab("Track" + (i + 1), null);
            track[i].transform.parent.position = new Vector3(0, 0, tileLength * i);
            if (i > 0)
            {
                Tile.ConnectTiles(track[i - 1], track[i]);
            }
        }
        Material[] materials = { new Material { name = "NotPossessable" }, new Material { name = "Possessable" }, new Material { name = "Ready" }, new Material { name = "Possessed" } };
        Possessable first = MakePossessable("First", PossessionStatus.kPossessed, Vector3.zero, materials);
        MakePossessable("Second", PossessionStatus.kPossessableReady, new Vector3(4, 0, 5), materials);
        Possessable third = MakePossessable("Third", PossessionStatus.kPossessable, new Vector3(-4, 0, 5), materials);

        GameObject controller = Make("Controller", first.gameObject);
        PossessionController possession = Add<PossessionController>(controller, "currentlyPossessed", first, "possessableRaycastLayers", (LayerMask)(1 << LayerMask.NameToLayer("Possessable")));
        Add<MoveAcrossTile>(controller, "tile", track[0], "curveIndex", 1);
        Add<PossessedInput>(controller, "possessionController", possession);
        Add<MoveAcrossTileStandalone>(controller, "possessionController", possession, "tile", track[0], "curveIndex", 1);
        Add<PossessedMovement>(controller, "possessionController", possession, "horizontalSpeed", 2f);

        // An orthographic camera above the track, looking down: screen x is world x, screen y is world z.
        GameObject cameraObject = Make("Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 20, 10);
        cameraObject.transform.forward = new Vector3(0, -1, 0);
        Add<Camera>(cameraObject, "orthographicSize", 10f);

        // Timed events at 1 and 3 s, each 0.5 s later by the offset: the third possessable's readiness, a mover's velocity.
        ConstantMove mover = Add<ConstantMove>(Make("Mover"), "velocity", new Vector3(1, 0, 0), "newVelocity", new Vector3(0, 0, 1));
        TimeEventController timeEvents = Add<TimeEventController>(Make("TimeEvents"), "offset", 0.5f);
        timeEvents.SetEvents(new List<float> { 1f, 3f });
        Event(timeEvents, "eventHandler").AddCall(third, "ToggleReady");
        Event(timeEvents, "eventHandler").AddCall(mover, "setVelocity");
        EventControllerTimeTest timeTest = Add<EventControllerTimeTest>(Make("TimingTest"), "events", new List<float> { 1f, 2f });
        Event(timeTest, "eventHandlerCoroutine").AddCall(timeTest, "DebugEventCoroutine");
        Event(timeTest, "eventHandlerUpdate").AddCall(timeTest, "DebugEventUpdate");

        AudioClip song = new WWW("file:///" + Path.Combine(System.AppContext.BaseDirectory, "song.wav")).GetAudioClip(false, false);
        GameObject music = Make("Music");
        AudioSource source = Add<AudioSource>(music, "clip", song);
        source.Play();
        Add<TimerLog>(music, "audioSource", source);
        Add<J_TimerCount>(Make("Timer"));

        // A static curve and a two-segment line, on moved and turned objects.
        GameObject staticCurve = Make("StaticCurve");
        staticCurve.transform.position = new Vector3(10, 0, 0);
        staticCurve.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        Add<LineRenderer>(staticCurve);
        Add<StaticCurve>(staticCurve, "localPoints", new[] { new Vector3(0, 0, 0), new Vector3(0, 2, 2), new Vector3(0, 0, 4) });
        GameObject line = Make("Line");
        line.transform.position = new Vector3(-10, 0, 0);
        line.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        Add<Line>(line, "points", new[] { new Vector3(0, 0, 0), new Vector3(0, 0, 2), new Vector3(2, 0, 2) });
        Add<LineRenderer>(line);

        GameObject detector = Make("BeatDetection");
        Add<AudioSource>(detector, "clip", song);
        Add<BeatDetection>(detector);
    }
}
