using System.Collections.Generic;
using NAudio.Wave;

// Writes a stereo 44.1 kHz 16-bit click track: a 20 ms 1 kHz burst at each given second.
public static class Wav
{
    public static void WriteClicks(string path, float seconds, IEnumerable<float> clicks)
    {
        float[] samples = new float[(int)(seconds * 44100) * 2];
        foreach (float click in clicks)
        {
            int start = (int)(click * 44100);
            for (int i = 0; i < 882; i++)
            {
                float value = 0.5f * (float)System.Math.Sin(2 * System.Math.PI * 1000 * i / 44100);
                samples[(start + i) * 2] = value;
                samples[(start + i) * 2 + 1] = value;
            }
        }
        using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 2)))
        {
            writer.WriteSamples(samples, 0, samples.Length);
        }
    }
}
