/*
 * Each frame, maps the four combo buttons to Animator triggers on this object's Animator; buttons
 * pressed in the same frame each set their own trigger.
 */
using UnityEngine;

public class AnimationOnPress : MonoBehaviour {
    private Animator m_Animator;

    void Start () {
        m_Animator = gameObject.GetComponent<Animator> ();
    }

    void Update () {
        if (Input.GetButtonDown ("Combo1")) {
            m_Animator.SetTrigger ("Twirl");
        }
        if (Input.GetButtonDown ("Combo2")) {
            m_Animator.SetTrigger ("TSpin");
        }
        if (Input.GetButtonDown ("Combo3")) {
            m_Animator.SetTrigger ("Nyan");
        }
        if (Input.GetButtonDown ("Combo4")) {
            m_Animator.SetTrigger ("DoubleSpin");
        }
    }
}
