/*
 * Moves the object each frame by velocity times frame time in its local space; setVelocity
 * switches to the preset newVelocity.
 */
using UnityEngine;

public class ConstantMove : MonoBehaviour
{
    [SerializeField]
    private Vector3 velocity;
    [SerializeField]
    private Vector3 newVelocity;
    void Update()
    {
        transform.Translate(velocity * Time.deltaTime);
    }

    public void setVelocity()
    {
        velocity = newVelocity;
    }
}
