/*
 * Switches which of Left Shift and Left Control is the run key and which is the sneak key, and
 * writes the choice into GameManager's static fields. Each click flips the mapping, plays a sound
 * and shows the matching one of two key objects. Start restores the stored choice from
 * PlayerPrefs, where 0 means Shift runs and Control sneaks, and any other value means the swap.
 */
using UnityEngine;

public class RunButtonBehavior : MonoBehaviour
{
    [SerializeField]
    private GameObject[] keys;

    void Start()
    {
        ResetSetting();
    }

    private void OnMouseDown()
    {
        FindObjectOfType<AudioManager>().Play("OptionArrow");

        // Any value other than 0 counts as the Control-run mapping and flips back to 0.
        if (GameManager.keySelected == 0)
        {
            GameManager.keySelected = 1;

            keys[0].SetActive(false);
            keys[1].SetActive(true);

            GameManager.runKey = KeyCode.LeftControl;
            GameManager.sneakKey = KeyCode.LeftShift;
        }
        else
        {
            GameManager.keySelected = 0;

            keys[0].SetActive(true);
            keys[1].SetActive(false);

            GameManager.runKey = KeyCode.LeftShift;
            GameManager.sneakKey = KeyCode.LeftControl;
        }
    }


    public void ResetSetting()
    {
        GameManager.keySelected = PlayerPrefs.GetInt("KeySelected", 0);


        if (PlayerPrefs.GetInt("KeySelected", 0) == 0)
        {
            keys[0].SetActive(true);
            keys[1].SetActive(false);

            GameManager.runKey = KeyCode.LeftShift;
            GameManager.sneakKey = KeyCode.LeftControl;
        }

        else
        {
            keys[0].SetActive(false);
            keys[1].SetActive(true);

            GameManager.runKey = KeyCode.LeftControl;
            GameManager.sneakKey = KeyCode.LeftShift;
        }
    }

}
