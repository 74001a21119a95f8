/*
 * Slides the possessed object along its own x axis at horizontalSpeed while the raw horizontal
 * axis is non-zero, without smoothing.
 */
using UnityEngine;

public class PossessedMovement : MonoBehaviour
{
    [SerializeField] private PossessionController possessionController;
    [SerializeField] private float horizontalSpeed; // m/s

    private void Update()
    {
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        if (horizontalInput != 0)
        {
            possessionController.currentlyPossessed.transform.Translate(new Vector3(horizontalInput * horizontalSpeed * Time.deltaTime, 0, 0), Space.Self); 
        }
    }
}
