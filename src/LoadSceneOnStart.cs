/*
 * Loads the scene named by SceneName as soon as this object starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnStart : MonoBehaviour
{
    public string SceneName;
    void Start()
    {
        SceneManager.LoadScene(SceneName);
    }
}
