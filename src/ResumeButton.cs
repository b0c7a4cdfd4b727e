/*
 * Unpauses the game: it relocks the cursor, hides the pause menu, restores timeScale and audio,
 * resets the button child's offset and tells MarioActions the menu is closed.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
    public GameObject pauseMenu;

    void OnMouseDown()
    {
        Cursor.lockState = CursorLockMode.Locked;
        pauseMenu.SetActive(false);
        transform.GetChild(0).localPosition = Vector3.zero;
        AudioListener.pause = false;
        FindObjectOfType<AudioManager>().Play("PauseSound");
        Time.timeScale = 1;
        Physics.autoSyncTransforms = false;
        GameManager.mario.GetComponent<MarioActions>().isMenuOpen = false;
    }
}
