/*
 * Quits the built player; in the editor, Application.Quit has no effect.
 */
using UnityEngine;

public class ExitFunction : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
    }
}
