using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Runs examples/Play on an input script and keeps what it printed.
public static class Game
{
    public static readonly string Song = Path.Combine(Path.GetTempPath(), "tests-song.wav");

    // The menu part that every level test shares: add the song, choose it, Medium, Play.
    public const string ToLevel = "0.1 click AddSong\n0.1 pick {0}\n0.2 click Song1\n0.3 click Medium\n0.4 click Play\n";

    static Game()
    {
        Wav.WriteClicks(Song, 16f, new[] { 3f, 4f, 5f, 6f, 6.5f, 7f, 8f, 9f, 10f, 11f, 12f, 14f, 15f });
    }

    public static string Play(string script, int scene = 0, float seconds = 600f)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Run(string.Format(script, Song).Split('\n'), scene, seconds);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Find<T>(string name)
    {
        return Engine.LiveObjects().First(o => o.name == name).GetComponent<T>();
    }

    public static bool Exists(string name)
    {
        return Engine.LiveObjects().Any(o => o.name == name);
    }
}
