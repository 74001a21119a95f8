/*
 * Serializable record of one song: its path, name, player speed and beat times per difficulty. The
 * constructor stores the given lists without copying them, and beats starts as the same list
 * object as mediumBeats.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[System.Serializable]
public class AudioData {
    public string path;
    public string name;
    public float playerSpeed;
    public List<float> beats;
    public List<float> easyBeats;
    public List<float> mediumBeats;
    public List<float> hardBeats;

    public AudioData(string newPath, string newName, float newPlayerSpeed, List<float> easy, List<float> medium, List<float> hard)
    {
        path = newPath;
        name = newName;
        playerSpeed = newPlayerSpeed;

        beats = medium;
        easyBeats = easy;
        mediumBeats = medium;
        hardBeats = hard;
    }
}
