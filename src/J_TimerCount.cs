/*
 * Counts elapsed frame time and logs it every frame, plus a marker message on every frame after
 * 8.5 and after 22 seconds.
 */
using UnityEngine;

public class J_TimerCount : MonoBehaviour {
    private float contCount;

    public float timeLeft = 8.5f;

    // Update is called once per frame
    public void Update () {
        timeLeft -= Time.deltaTime;
        contCount += Time.deltaTime;

        Debug.Log(contCount);

        if(timeLeft <= 0) {
            Debug.Log("08.5: Kick drum starts");
        }
        if(contCount >= 22f) {
            Debug.Log("22.0: Build up starts");
        }


    }
}
