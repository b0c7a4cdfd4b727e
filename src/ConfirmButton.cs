/*
 * Writes the current mouse speed, volume, post-process flag and key choice to PlayerPrefs. It then
 * returns the settings panel to its first page through ArrowBehavior.ResetSetting.
 */
using TMPro;
using UnityEngine;

public class ConfirmButton : MonoBehaviour
{
    public GameObject postProcess;
    public GameObject pageArrow;

    private void OnMouseDown()
    {
        PlayerPrefs.SetFloat("MouseSpeed", GameManager.mouseSensitivity);
        PlayerPrefs.SetFloat("Volume", AudioListener.volume);
        PlayerPrefs.SetInt("PostProcessEnabled", GameManager.postProcessEnabled);
        PlayerPrefs.SetInt("KeySelected", GameManager.keySelected);
        pageArrow.GetComponent<ArrowBehavior>().ResetSetting();

    }
}
