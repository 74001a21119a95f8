using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// An object the player can take control of, with a status that picks the material shown on its
/// renderers.
/// </summary>
public class Possessable : MonoBehaviour 
{
    [SerializeField] private PossessionStatus curStatus;

    [Header("Pre-Possession")]
    [SerializeField] private UnityEvent prePossessionEvent;
    [SerializeField] private UnityEvent postPossessionEvent;

    [Header("Graphics")]
    [SerializeField] private Renderer[] statusRenderers;
    [SerializeField] private Material notPossessableMat;
    [SerializeField] private Material possessableMat;
    [SerializeField] private Material possessableReadyMat;
    [SerializeField] private Material possessedMat;

    [Header("Post-Possession")]
    [SerializeField] private PossessionStatus postPossessionStatus = PossessionStatus.kPossessableReady;

    private void Awake()
    {
        // The inspector status is applied at startup so the material matches it before any change.
        UpdateMaterials(curStatus);
    }

    /// <summary>
    /// Attempts to possess this possessable. If successful, swap materials. 
    /// </summary>
    /// <param name="priorPossessable">The previously possessed possessable, which gets unpossessed when this possessable gets possessed</param>
    /// <returns>Whether the possession was successful</returns>
    public bool Possess(Possessable priorPossessable)
    {
        // Only a ready object can be possessed; every other status refuses and leaves both objects
        // as they were.
        if (curStatus == PossessionStatus.kPossessableReady)
        {
            UpdateStatus(PossessionStatus.kPossessed);
            // The new object's pre-possession event runs before the previous object is released.
            prePossessionEvent.Invoke();

            // The previous object drops to its own post-possession status, ready again by default,
            // so control can switch back to it.
            priorPossessable.UpdateStatus(priorPossessable.postPossessionStatus);
            priorPossessable.postPossessionEvent.Invoke();

            return true;
        }

        Debug.Log("PossessionController.Possess: Could not possess with status " + curStatus, this);
        return false;
    }

    /// <summary>
    /// Makes this posesable ready to possess if possible
    /// </summary>
    /// <returns>Whether it was possible to make this possessable ready to possess</returns>
    public bool SetReady()
    {
        // Only a possessable object becomes ready; a possessed or not-possessable one is left
        // alone.
        if (curStatus == PossessionStatus.kPossessable)
        {
            UpdateStatus(PossessionStatus.kPossessableReady);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Makes this posesable not ready to possess if possible
    /// </summary>
    /// <returns>Whether it was possible to make this possessable not ready to possess</returns>
    public bool SetNotReady()
    {
        // Only a ready object can be made not ready, so a possessed object keeps its status.
        if (curStatus == PossessionStatus.kPossessableReady)
        {
            UpdateStatus(PossessionStatus.kPossessable);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Toggles between the possessable states if possible
    /// </summary>
    public void ToggleReady()
    {
        // Statuses other than possessable and ready are left unchanged.
        if (curStatus == PossessionStatus.kPossessable)
        {
            UpdateStatus(PossessionStatus.kPossessableReady);
        }
        else if (curStatus == PossessionStatus.kPossessableReady)
        {
            UpdateStatus(PossessionStatus.kPossessable);
        }
    }

    private void UpdateStatus(PossessionStatus newStatus)
    {
        // Materials are swapped only when the status actually changes.
        if (curStatus != newStatus)
        {
            curStatus = newStatus;
            UpdateMaterials(newStatus);
        }   
    }

    private void UpdateMaterials(PossessionStatus status)
    {
        Material newMat;
        switch (status)
        {
            case PossessionStatus.kNotPossessable:
                newMat = notPossessableMat;
                break;

            case PossessionStatus.kPossessable:
                newMat = possessableMat;
                break;

            case PossessionStatus.kPossessableReady:
                newMat = possessableReadyMat;
                break;

            // Any unlisted status falls through to the possessed material.
            default:
            // This shouldn't happen
            case PossessionStatus.kPossessed:
                newMat = possessedMat;
                break;
        }

        foreach (Renderer r in statusRenderers)
        {
            r.material = newMat;
        }
    }
}
