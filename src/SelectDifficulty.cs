using UnityEngine;
using UnityEngine.UI;

public class SelectDifficulty : MonoBehaviour
{

    public Button myself;
    public Button other;
    public Button other2;

    /// <summary>
    /// Dims the images of the other buttons
    /// </summary>
    public void DimOthers()
    {
        other.image.color = new Color(1, 1, 1, 0.3f);
        other2.image.color = new Color(1, 1, 1, 0.3f);
        myself.image.color = new Color(1, 1, 1, 1f);
    }
}
