/*
 * Reverts the listed settings controls to their saved or default state by calling each control's
 * reset method. The difficulty control is optional and is skipped when unassigned.
 */
using UnityEngine;

public class ResetSettings : MonoBehaviour
{
    [SerializeField] private GameObject pageArrow;
    [SerializeField] private GameObject runButton;
    [SerializeField] private GameObject postProcessButton;
    [SerializeField] private GameObject volumeBar;
    [SerializeField] private GameObject mouseBar;
    [SerializeField] private GameObject difficulty;

    private void OnMouseDown()
    {
        pageArrow.GetComponent<ArrowBehavior>().ResetSetting();
        runButton.GetComponent<RunButtonBehavior>().ResetSetting();
        postProcessButton.GetComponent<PostProcessButton>().ResetSetting();
        volumeBar.GetComponent<SettingsBar>().ResetVolume();
        mouseBar.GetComponent<SettingsBar>().ResetMouse();
        if (difficulty)
        {
            difficulty.GetComponent<SelectDifficultyButton>().ResetSetting();
        }
    }
}
