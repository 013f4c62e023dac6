using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On a loading panel: showing the panel loads the scene levelName.
/// </summary>
public class LoadSceneController : MonoBehaviour
{
    public string levelName = "GamePlay";

    void OnEnable()
    {
        SceneManager.LoadScene(levelName);
    }
}
