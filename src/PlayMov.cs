using UnityEngine;
using UnityEngine.UI;

public class PlayMov : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The RawImage texture must be a MovieTexture, or the cast throws.
        RawImage image = GetComponent<RawImage>();
        MovieTexture movie = (MovieTexture)image.mainTexture;
        movie.loop = true;
        movie.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
