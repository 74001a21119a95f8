// Stand-in for the engine's audio: no sound device, playback is a position kept against the game clock; WAV files decode through NAudio. Not the engine itself.
using System;
using System.Collections.Generic;
using System.IO;
using NAudio.Wave;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        [NonSerialized] private readonly float[] data;

        internal AudioClip(string name, float[] data, int channels, int frequency)
        {
            this.name = name;
            this.data = data;
            this.channels = channels;
            this.frequency = frequency;
        }

        public int channels { get; }
        public int frequency { get; }

        public int samples
        {
            get { return data.Length / channels; }
        }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        // Copies interleaved samples from a frame offset; the rest of a longer buffer is left at zero.
        public bool GetData(float[] buffer, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int count = Math.Max(0, Math.Min(buffer.Length, data.Length - start));
            Array.Copy(data, start, buffer, 0, count);
            Array.Clear(buffer, count, buffer.Length - count);
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        [NonSerialized] private double startClock;
        [NonSerialized] private bool paused;

        public float time { get; private set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (!paused)
            {
                time = 0;
            }
            paused = false;
            isPlaying = true;
            startClock = Engine.clock;
        }

        public void PlayScheduled(double dspTime)
        {
            time = 0;
            paused = false;
            isPlaying = true;
            startClock = dspTime;
        }

        public void Pause()
        {
            paused = true;
            isPlaying = false;
        }

        // Moves the play position on by the part of this frame after the scheduled start.
        internal void Advance(double previousClock, double clock)
        {
            double from = Math.Max(previousClock, startClock);
            if (isPlaying && clip != null && clock > from)
            {
                time = (float)Math.Min(clip.length, time + (clock - from));
                isPlaying = time < clip.length;
            }
        }
    }

    public static class AudioSettings
    {
        public static double dspTime
        {
            get { return Engine.clock; }
        }
    }

    // Loads a file URL at once; yielding on it waits no frame.
    public class WWW : CustomYieldInstruction
    {
        private readonly string path;

        public WWW(string url)
        {
            path = url.StartsWith("file:///") ? url.Substring("file:///".Length) : url;
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        // null when the file is missing or is not a WAV file.
        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (WaveFileReader reader = new WaveFileReader(path))
                {
                    ISampleProvider provider = reader.ToSampleProvider();
                    List<float> samples = new List<float>();
                    float[] buffer = new float[4096];
                    int read;
                    while ((read = provider.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        samples.AddRange(new ArraySegment<float>(buffer, 0, read));
                    }
                    return new AudioClip(Path.GetFileNameWithoutExtension(path), samples.ToArray(), provider.WaveFormat.Channels, provider.WaveFormat.SampleRate);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
