/*
 * Every frame, turns this object so its forward axis points at the assigned transform.
 */
using UnityEngine;

public class ConstantLookAt : MonoBehaviour
{
    [SerializeField]
    private Transform position;

    void Update()
    {
        transform.LookAt(position);
    }
}
