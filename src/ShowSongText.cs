/*
 * Hides the label at start and shows it only while the pointer is over this UI element. The
 * EventSystem enter and exit callbacks drive this, so the scene needs an EventSystem and this
 * element must be a raycast target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowSongText : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public Text text;

    public void Start()
    {
        text.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.gameObject.SetActive(false);
    }
}
