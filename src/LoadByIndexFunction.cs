/*
 * Loads a scene by build index, either at once or after the given number of seconds using a
 * coroutine on this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadByIndexFunction : MonoBehaviour
{

    public void LoadByIndex(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }

    public void LoadByIndexDelayed(int sceneIndex, float time)
    {
        StartCoroutine(LoadByIndexDelayedCoroutine(sceneIndex, time));
    }

    /// <summary>
    /// The wait is dropped if this object is destroyed or deactivated before it ends.
    /// </summary>
    System.Collections.IEnumerator LoadByIndexDelayedCoroutine(int sceneIndex, float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene(sceneIndex);
    }
}
