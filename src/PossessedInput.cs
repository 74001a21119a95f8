/*
 * Turns an A or D key press into a one-lane shift on the MoveAcrossTile beside the possession
 * controller; A wins if both keys go down together.
 */
using UnityEngine;

public class PossessedInput : MonoBehaviour
{
    [SerializeField] private PossessionController possessionController;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            possessionController.GetComponent<MoveAcrossTile>().SwitchLane(-1);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            possessionController.GetComponent<MoveAcrossTile>().SwitchLane(1);
        }
    }
}
