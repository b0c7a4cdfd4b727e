/*
 * Loads the named scene and stores the chosen difficulty in PlayerPrefs. It first undoes pause
 * state by unpausing audio and restoring timeScale to 1.
 */
using UnityEngine;

public class LoadSceneButton : MonoBehaviour
{
    [SerializeField] private string sceneName;

    private void OnMouseDown()
    {
        // LoadScene finishes after this frame, so the lines below still run in the current scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
        AudioListener.pause = false;
        Time.timeScale = 1;
        Physics.autoSyncTransforms = false;
        FindObjectOfType<AudioManager>().Play("StartGame");
        PlayerPrefs.SetInt("DifficultySelected", GameManager.difficultySelected);
    }
}
