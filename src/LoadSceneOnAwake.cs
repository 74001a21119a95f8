/*
 * On awake, loads the scene at the serialized build index, then removes this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnAwake : MonoBehaviour
{
  [SerializeField]
  int sceneBuildIndex;

  void Awake()
  {
    SceneManager.LoadScene(sceneBuildIndex);
    Destroy(this);
  }
}
