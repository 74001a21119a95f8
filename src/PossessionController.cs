using UnityEngine;

/// <summary>
/// Tracks which possessable the player controls and lets a mouse click move control to another one.
/// </summary>
public class PossessionController : MonoBehaviour
{
    public Possessable currentlyPossessed;

    [SerializeField] private LayerMask possessableRaycastLayers;
    [SerializeField] private float raycastDistance = Mathf.Infinity; // m

    private void Update()
    {
        // Possession is tried when the button is released, not when it is pressed.
        if (Input.GetMouseButtonUp(0))
        {
            PossessFromMouse();
        }
    }

    /// <summary>
    /// Attempts to possess based on mouse position. 
    /// </summary>
    /// <returns>Whether the possession was successful</returns>
    public bool PossessFromMouse()
    {
        // Raycast to the mouse position
        Ray mouseToWorldPointRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only colliders on the given layers within raycastDistance count; the default distance is
        // unlimited.
        if (Physics.Raycast(mouseToWorldPointRay, out RaycastHit rayCastHit, raycastDistance, possessableRaycastLayers))
        {
            Possessable possessable = rayCastHit.transform.GetComponent<Possessable>();
            if (possessable == null)
            {
                // A hit on those layers without a Possessable on the hit transform is logged as an
                // error and counts as a failed possession.
                Debug.LogError("PossessionController.AttemptPossessionFromMouse: Possessable not found", rayCastHit.transform);
                return false;
            }

            return Possess(possessable);
        }

        return false;
    }

    /// <summary>
    /// Attempts a possession on the given possessable. 
    /// </summary>
    /// <param name="possessable">The possessable to possess</param>
    /// <returns>Whether the possession was successful</returns>
    public bool Possess(Possessable possessable)
    {
        // currentlyPossessed is handed over as the object to release, so it must already be set
        // before the first possession.
        if (possessable.Possess(currentlyPossessed))
        {
            currentlyPossessed = possessable;
            // Parenting with worldPositionStays false puts this controller at the new object's
            // local origin, so it follows that object.
            transform.SetParent(possessable.transform, false);
            return true;
        }

        return false;
    }
}
