using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleBeatDetection {
  const int kSampleSize = 1024; // the number of samples we want to at a time

  // Number of beat energies we want to keep track of
  const int kHistory = 43;

  // Threshold
  const float kThreshold = 0.05f;

  List<float> easyBeats;
  List<float> mediumBeats;
  List<float> hardBeats;

  public List<float> getEasyBeats()
  {
    return easyBeats;
  }

  public List<float> getMediumBeats()
  {
    return mediumBeats;
  }

  public List<float> getHardBeats()
  {
    return hardBeats;
  }

  /// <summary>
  /// Fills all three difficulty lists but returns only the medium one; the others are read through
  /// the getters. The buffer is padded exactly as in BeatDetection.
  /// </summary>
  public List<float> AnalyzeAudio(AudioClip clip, SetDifficulty difficulty)
  {
    int numDataPoints = clip.samples * clip.channels;
    float[] samples;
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
    clip.GetData(samples, 0);

    // List of beats to be populated
    easyBeats = new List<float>();
    List<float> easyBeatEnergies = new List<float>();
    mediumBeats = new List<float>();
    List<float> mediumBeatEnergies = new List<float>();
    hardBeats = new List<float>();
    List<float> hardBeatEnergies = new List<float>();
    List<float> debugBeats = new List<float>();
    List<float> debugBeatEnergies = new List<float>();

    // History of energy values
    Queue<float> easyBeatHistory = new Queue<float>();
    Queue<float> mediumBeatHistory = new Queue<float>();
    Queue<float> hardBeatHistory = new Queue<float>();
    Queue<float> debugBeatHistory = new Queue<float>();

    // Go through the song one block of 2048 samples at a time
    for (int offset = 0; offset < samples.Length; offset += 2048)
    {
      // offset/2 turns interleaved stereo floats into frames, so offset 88200 at 44100 Hz gives 1
      // second.
      float sampleTime = (float)(offset / 2) / clip.frequency;

      float energyCurrent = 0;
      for (int j = offset; j < offset + 2048; j += 2)
      {
        // Energy of one 1024-frame block is the sum of squares across both channels.
        energyCurrent += Mathf.Pow(samples[j], 2) + Mathf.Pow(samples[j + 1], 2);
      }

      doSample(difficulty.easy.secBetweenBeats, easyBeatHistory, energyCurrent, easyBeats, easyBeatEnergies, sampleTime);
      doSample(difficulty.medium.secBetweenBeats, mediumBeatHistory, energyCurrent, mediumBeats, mediumBeatEnergies, sampleTime);
      doSample(difficulty.hard.secBetweenBeats, hardBeatHistory, energyCurrent, hardBeats, hardBeatEnergies, sampleTime);
      // The debug list uses a fixed 0.15 s gap and is never returned.
      doSample(0.15f, debugBeatHistory, energyCurrent, debugBeats, debugBeatEnergies, sampleTime);
    }

    return mediumBeats;
  }

  private void doSample(float kCulling, Queue<float> history, float energyCurrent, List<float> beats, List<float> beatEnergies, float sampleTime) {
    // Detects nothing until 43 blocks have been seen, which is about 1 second at 44.1 kHz stereo.
    if (history.Count == kHistory) {
      // compute avg local energy
      float energyAvg = 0;
      foreach (float E in history) {
        energyAvg += E;
      }
      energyAvg /= kHistory;

      // replace the last beat energy value with the current one
      // this keeps a sliding window of past beat energies 
      history.Dequeue();
      history.Enqueue(energyCurrent);

      // if the current beat energy if greater than 1.7x the avg beat energy
      // then there was a beat
      if (energyCurrent > 1.7 * energyAvg) {
        // Points at the last beat, or at 0 when the list is empty; it is only used when the list
        // is non-empty.
        int lastBeatIndex = beats.Count == 0 ? 0 : beats.Count - 1;
        if (beats.Count > 0) {
          float lastBeatTime = beats[lastBeatIndex];
          float lastBeatEnergy = beatEnergies[lastBeatIndex];

          // first check if the new detected beat B is before the previously detected
          // beat A by less than kCulling seconds
          if (sampleTime - lastBeatTime > kCulling) {
            // not too close to the last beat I found
            beats.Add(sampleTime);
            beatEnergies.Add(energyCurrent);
          }
          else if (energyCurrent - lastBeatEnergy > 10 && sampleTime - lastBeatTime < .1) {
            // this is our potential beat! Overwrite the entry for the last
            // beat (beat A)
            beats[lastBeatIndex] = sampleTime;
            beatEnergies[lastBeatIndex] = energyCurrent;
          }
        }
        else {
          beats.Add(sampleTime);
          beatEnergies.Add(energyCurrent);
        }
      }
    } // end preproc
    else {
      // wait for  43
      history.Enqueue(energyCurrent);
    }
  }
}
