using System.Collections.Generic;
using NAudio.Wave;

// Writes 44.1 kHz 16-bit wav files, such as a stereo click track: a 20 ms 1 kHz burst at each given second.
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
        Write(path, 2, samples);
    }

    // Writes interleaved samples as a 44.1 kHz 16-bit file with that many channels.
    public static void Write(string path, int channels, float[] samples)
    {
        using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(44100, 16, channels)))
        {
            writer.WriteSamples(samples, 0, samples.Length);
        }
    }
}
