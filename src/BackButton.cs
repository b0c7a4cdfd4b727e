/*
 * Closes the menu owned by the MenuButton two levels up. It clears isMenuOpened and swaps the
 * colliders so the menu button takes clicks again. It also reloads the saved mouse speed and
 * volume from PlayerPrefs, which discards any edit that was never confirmed.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
    public Transform button;
    public Transform buttonParent;

    void Start()
    {
        button = transform.GetChild(0);
        buttonParent = transform.parent.parent;
    }

    private void OnMouseDown()
    {
        buttonParent.GetComponent<MenuButton>().isMenuOpened = false;
        buttonParent.GetComponent<MenuButton>().lerpTo.GetComponent<Collider>().enabled = false;
        buttonParent.GetComponent<Collider>().enabled = true;
        FindObjectOfType<AudioManager>().Play("CloseMenuButton");
        // Saved values are read as they are, as GameManager.Awake reads them.
        GameManager.mouseSensitivity = PlayerPrefs.GetFloat("MouseSpeed", 400);
        AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1);

    }

}
