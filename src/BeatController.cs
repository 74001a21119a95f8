/*
 * Shows the visual end of one beat. It plays a particle burst matching the hit grade and lights
 * the arrow or button indicator for the combo key to press. Which set of indicators is used
 * depends on whether any joystick is reported when SetControl runs. Indicators are only switched
 * on here, never off.
 */
using System.Collections.Generic;
using UnityEngine;

public class BeatController : MonoBehaviour {
    [SerializeField]
    private ParticleSystem greatParticleSystem;
    [SerializeField]
    private ParticleSystem goodParticleSystem;
    [SerializeField]
    private ParticleSystem badParticleSystem;

    // indicators for which key needs to be pressed with arrows
    [SerializeField]
    private GameObject combo1;
    [SerializeField]
    private GameObject combo2;
    [SerializeField]
    private GameObject combo3;
    [SerializeField]
    private GameObject combo4;

    // indicators for which key needs to be pressed with buttons
    [SerializeField]
    private GameObject joystickCombo1;
    [SerializeField]
    private GameObject joystickCombo2;
    [SerializeField]
    private GameObject joystickCombo3;
    [SerializeField]
    private GameObject joystickCombo4;

    // if a combo is multi-hit, the other hits are stored in this list
    [System.NonSerialized]
    public List<BeatController> childBeats;

    // called from player when player pressed a key
    public void FinishBeat(ScoreHealthSystem.ScoreType scoreType) {
        // Great and Good each get their own effect; every other score type falls to the bad
        // effect.
        switch(scoreType) {
            case ScoreHealthSystem.ScoreType.Great:
                greatParticleSystem.Play();
                break;
            case ScoreHealthSystem.ScoreType.Good:
                goodParticleSystem.Play();
                break;
            default:
                badParticleSystem.Play();
                break;
        }
    }

    public void SetControl(string key) {
        // A non-empty joystick name list selects the button indicators, otherwise the keyboard
        // arrows are used. The check runs on every call, so connecting a pad between beats
        // switches the set.
        if (Input.GetJoystickNames().Length > 0) {
            switch (key) {
                // Keys other than Combo1 to Combo4 match no case and show nothing.
                case "Combo1":
                    joystickCombo1.SetActive(true);
                    break;
                case "Combo2":
                    joystickCombo2.SetActive(true);
                    break;
                case "Combo3":
                    joystickCombo3.SetActive(true);
                    break;
                case "Combo4":
                    joystickCombo4.SetActive(true);
                    break;
            }
        }
        else {
            switch (key) {
                case "Combo1":
                    combo1.SetActive(true);
                    break;
                case "Combo2":
                    combo2.SetActive(true);
                    break;
                case "Combo3":
                    combo3.SetActive(true);
                    break;
                case "Combo4":
                    combo4.SetActive(true);
                    break;
            }
        }
    }
}
