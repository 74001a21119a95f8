/*
 * Each frame, turns a press of the Left or Right button into a one-lane move; Left wins if both
 * are pressed in the same frame.
 */
using UnityEngine;

public class PlayerInputController : MonoBehaviour
{
    [SerializeField]
    private MoveAcrossTile moveAcrossTile;

    void Update()
    {
        if (Input.GetButtonDown("Left"))
        {
            moveAcrossTile.SwitchLane(-1);
        }
        else if (Input.GetButtonDown("Right"))
        {
            moveAcrossTile.SwitchLane(1);
        }
    }
}
