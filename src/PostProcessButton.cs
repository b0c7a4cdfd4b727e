/*
 * Toggles post-processing from the settings menu. A value of 0 in GameManager.postProcessEnabled
 * means the effect object is active, and 1 means it is off. The two options objects show which
 * state is current. ResetSetting reloads the saved value from PlayerPrefs and applies the same
 * display.
 */
using TMPro;
using UnityEngine;

public class PostProcessButton : MonoBehaviour
{
    [SerializeField] private GameObject postProcess;
    [SerializeField] private GameObject[] options;
    private void Start()
    {
        ResetSetting();
    }
    private void OnMouseDown()
    {
        FindObjectOfType<AudioManager>().Play("OptionArrow");
        if (GameManager.postProcessEnabled == 0)
        {
            GameManager.postProcessEnabled = 1;
            options[0].SetActive(false);
            options[1].SetActive(true);
            postProcess.SetActive(false);
        }
        else
        {
            GameManager.postProcessEnabled = 0;
            options[0].SetActive(true);
            options[1].SetActive(false);
            postProcess.SetActive(true);
        }
    }
    public void ResetSetting()
    {
        GameManager.postProcessEnabled = PlayerPrefs.GetInt("PostProcessEnabled", 0);
        // A missing key reads as 0, so by default post-processing is on.
        if (PlayerPrefs.GetInt("PostProcessEnabled", 0) == 0)
        {
            options[0].SetActive(true);
            options[1].SetActive(false);
            postProcess.SetActive(true);
        }
        else
        {
            options[0].SetActive(false);
            options[1].SetActive(true);
            postProcess.SetActive(false);
        }
    }
}
