using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BeatDetection : MonoBehaviour
{
  // The number of samples for the FFT.
  const float kSampleSize = 1024;

  // the number of subbands, or parallel filters.
  const int kSubbands = 64;

  // Energy values from the last 43 iterations
  const int kHistory = 43;

  const float kThreshold = 0.05f;
  
  // Total number of samples
  private float kSongSize;

  // Energy values history
  Queue<float>[] Ei = new Queue<float>[kSubbands];

  // Beat times in seconds found by Start, one list per subband
  public List<float>[] beats;

  // Use this for initialization
  void Start()
  {
    // initialize History
    for (int i = 0; i < Ei.Length; ++i)
    {
      Ei[i] = new Queue<float>();
    }

    AudioSource source = GetComponent<AudioSource>();

    // We can potentially OutOfBounds when we do our FFT,
    // so we need to give ourselves some wiggle room (2048)
    int numDataPoints = source.clip.samples * source.clip.channels;
    float[] samples;
    // Pads the buffer up to a multiple of 2048 so each block read below stays in range; for
    // example 5000 points become 6144. The padded tail stays zero.
    if (numDataPoints % 2048 == 0)
    {
      samples = new float[numDataPoints];
    }
    else
    {
      samples = new float[numDataPoints + (2048 - numDataPoints % 2048)];
    }
    Debug.Log(samples.Length);
    Debug.Log(samples.Length % kSampleSize);
    source.clip.GetData(samples, 0);
    kSongSize = samples.Length;

    beats = new List<float>[kSubbands];
    for (int i = 0; i < beats.Length; ++i)
    {
      beats[i] = new List<float>();
    }

    Debug.Log(kSongSize);

    // Subband widths grow linearly: Wi[k] = 0.44*(k+1) + 1.55. Over 64 bands the sum is 0.44*2080
    // + 64*1.55 = 1014.4, close to the 1024 FFT bins.
    float[] Wi = new float[kSubbands];
    float a = 0.44f;
    float b = 1.55f;
    float sum = 0;
    for (int i = 1; i < Wi.Length + 1; ++i)
    {
      Wi[i - 1] = a * i + b;
      sum += a * i + b;
    }

    Debug.Log("Sum of Wi: " + sum);

    // Blocks are 2048 floats. With interleaved stereo that is 1024 frames, so offset divided by the
    // channel count is a frame index and time is in seconds.
    for (ulong offset = 0; offset < (ulong)samples.Length; offset += 2048)
    {
      // For example, offset 88200 of a stereo clip at 44100 Hz gives 88200/2/44100 = 1 second.
      float time = (float)(offset / (ulong)source.clip.channels) / source.clip.frequency;
      if (offset < kSongSize)
      {
        // ahead of the beat prediction
        float[] results = computeFastFourierTransform(ref samples, offset);

        // store the subband results
        float[] Subband = new float[kSubbands];
        int i;
        // Every subband, 0 to kSubbands - 1, is analysed in turn.
        for (i = 0; i < Subband.Length; ++i)
        {

          // lo and hi are just indices of the FFT array
          float lo = 0;
          for (int j = 0; j < i - 1; ++j)
          {
            lo += Wi[j];
          }

          float hi = 0;
          for (int j = 0; j < i; ++j)
          {
            hi += Wi[j];
          }

          float sumBeat = 0;
          for (int j = (int)Mathf.Round(lo); j <= (int)Mathf.Round(hi); ++j)
          {
            sumBeat += results[j];
          }

          // Scales the bin sum by the band width over 1024 bins.
          Subband[i] = Wi[i] / kSampleSize * sumBeat;

          // calculate the average amplitude of the queue's instantaneous energy samples
          float EsAvg = 0;
          foreach (float instaEnergy in Ei[i])
          {
            EsAvg += instaEnergy;
          }
          // This divides by kHistory even while fewer than 43 values are queued, so the average
          // reads low for the first blocks.
          EsAvg /= kHistory;

          Ei[i].Enqueue(Subband[i]);
          // keep the queue size constant
          if (Ei[i].Count > kHistory)
          {
            Ei[i].Dequeue();
          }

          // A beat needs energy far above the recent average as well as above an absolute floor,
          // so that near-silence does not count.
          if (Subband[i] > (250 * EsAvg) && Subband[i] > kThreshold)
          {
            Debug.Log("There was a beat! " + time);
            if (time > 4.6 && time < 4.7)
            {
              Debug.Log("Avg: " + (250 * EsAvg) + "Es[i]: " + Subband[i]);
            }
            beats[i].Add(time);
          }
        }
      }
    }
  }

  /// <summary>
  /// Works in place on samples[offset, offset+2048) as 1024 interleaved real/imaginary pairs. The
  /// caller must pass an offset that is a multiple of 2048 inside the padded buffer.
  /// </summary>
  float[] computeFastFourierTransform(ref float[] samples, ulong offset)
  {
    ulong n = 2048;
    ulong lg = 0;
    ulong i;
    ulong j = 0;
    ulong nu1;
    ulong lc;
    {
      //  first the bit reversal sorting...
      for (i = 0; i < n / 2; i += 2)
      {
        // Check for odd number of samples (we are supposed to have a multiple of 2048)
        if ((offset + i) < kSongSize)
        {
          if (j > i)
          {
            if (j > (ulong)samples.Length)
            {
              Debug.Log("1: j is " + j);
            }
            swap(i + offset, j + offset, ref samples);
            if (j + 1 + offset > (ulong)samples.Length)
            {
              Debug.Log(offset + " 2: j is " + j);
            }
            swap(i + 1 + offset, j + 1 + offset, ref samples);

            if ((j / 2) < (n / 4))
            {
              if (n - (j + 2) + offset > (ulong)samples.Length)
              {
                Debug.Log("3: j is " + j);
              }
              swap(n - (i + 2) + offset, n - (j + 2) + offset, ref samples);
              if (n - (j + 2) + 1 + offset > (ulong)samples.Length)
              {
                Debug.Log("4: j is " + j);
              }
              swap(n - (i + 2) + 1 + offset, n - (j + 2) + 1 + offset, ref samples);
            }
          }

          lc = (n >> 1);
          // This is the usual bit-reversal counter: carry down through halves of n, then add the
          // first zero bit.
          while (lc >= 2 && j >= lc)
          {
            j = j - lc;
            lc = (lc >> 1);
          }

          j += lc;
        }
      }

      //  compute transforms
      {
        float c, cs, s, ss, sn;
        float wr, wi, t1;

        for (nu1 = 2; n > nu1; nu1 = lg)
        {
          lg = (nu1 << 1);

          float loc = 6.2831855f / nu1; // 2Pi / (N / 2)
          // Sine/cosine recurrence: cs = cos(loc)-1 and ss = sin(loc), so c and sn advance one
          // twiddle step each pass without calling trig per step.
          s = Mathf.Sin(0.5f * loc);
          cs = -2f * s * s;
          ss = Mathf.Sin(loc);

          c = 1;
          sn = 0;

          for (lc = 1; lc < nu1; lc += 2)
          {
            for (i = lc; i <= n; i += lg)
            {
              j = i + nu1;
              wr = c * samples[(j - 1) + offset] - sn * samples[j + offset];
              wi = c * samples[j + offset] + sn * samples[(j - 1) + offset];
              samples[(j - 1) + offset] = samples[(i - 1)+ offset] - wr;
              samples[j + offset] = samples[i + offset] - wi;
              samples[(i - 1) + offset] += wr;
              samples[i + offset] += wi;
            }
            t1 = c;
            c = t1 * cs - sn * ss + c;
            sn = sn * cs + t1 * ss + sn;
          }
        }
      }
    }


    float[] vals = new float[1024];
    int counter = 0;
    // Gives 1024 magnitudes, one per interleaved pair, which is why vals has a fixed length of
    // 1024.
    for (ulong k = offset; k < n + offset; k += 2)
    {
      vals[counter] = Mathf.Pow(samples[k], 2) + Mathf.Pow(samples[k + 1], 2);
      ++counter;
    }

    return vals;
  }

  /// <summary>
  /// The bounds check only logs; the index then still throws if j is out of range.
  /// </summary>
  void swap(ulong i, ulong j, ref float[] samples)
  {
    float temp = samples[i];
    if (j >= (ulong)samples.Length)
    {
      Debug.LogError("j out of range: " + j + " | " + samples.Length);
    }
    samples[i] = samples[j];
    samples[j] = temp;
  }
}
