using UnityEngine;

/// <summary>
/// Plain data holder; nothing here reads or validates these fields.
/// </summary>
public class AudioState : MonoBehaviour {
    // information stored for customizing a level's audio with DDR
    public AudioData audioData;
    public AudioClip audioClip;
    public float volume;
}
