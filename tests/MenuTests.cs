/*
 * Checks the MainMenu scene, which each test's constructor loads and runs for one frame after
 * GameTest has cleared saved settings and input, so every test starts on the menu with default
 * values. Clicks go through Host.Click, hovering through Host.pointed and sliders through
 * Host.Drag with screen coordinates. Animated steps such as opening settings, hovering or turning
 * pages run 60 frames before positions are checked, while most effects on GameManager fields and
 * PlayerPrefs are asserted right after the click.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    public MenuTests()
    {
        Host.Load("MainMenu");
        Host.Run();
    }

    /// <summary>
    /// Sixty frames let the settings mesh finish moving onto the panel, which later asserts on
    /// positions and clickability rely on.
    /// </summary>
    static void OpenSettings()
    {
        Host.Click(Find("Settings"));
        Host.Run(60);
    }

    /// <summary>
    /// A menu control counts as clickable while its collider is enabled.
    /// </summary>
    static bool Clickable(string name) => Find(name).GetComponent<Collider>().enabled;

    [Fact]
    public void MenuPlaysItsThemeFreesTheCursorAndLooksAfterTheMouse()
    {
        Assert.Contains("sound: MenuTheme", Heard);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The mouse is 500 pixels right and 250 up from the centre; after 120 frames CameraLookAt
        // sits at (1, 0.5, 0), one unit per 500 pixels, with camera and title facing it.
        Host.MouseTo(Screen.width / 2 + 500, Screen.height / 2 + 250);
        Host.Run(120);
        Transform target = Find("CameraLookAt").transform, camera = Camera.main.transform, title = Find("Title").transform;
        Assert.True(Vector3.Distance(target.position, new Vector3(1, 0.5f, 0)) < 0.01f);
        Assert.True(Vector3.Angle(camera.forward, target.position - camera.position) < 0.5f);
        Assert.True(Vector3.Angle(title.forward, camera.position - title.position) < 0.5f);
    }

    [Fact]
    public void HoverSetsTheHandsPlaysTheSoundAndPressesIn()
    {
        // Each target is hovered then left for 60 frames each: the cursor opens and the control
        // presses in (meshes below z -0.19, the volume bar scaled past 1.19), then both return.
        foreach ((string name, Func<bool> pressedIn) in new (string, Func<bool>)[]
        {
            ("Play", () => Find("PlayMesh").transform.localPosition.z < -0.19f),
            ("Settings", () => Find("SettingsMesh").transform.localPosition.z < -0.19f),
            ("VolumeBar", () => Find("VolumeBar").transform.localScale.x > 1.19f),
        })
        {
            Host.pointed = Find(name);
            Host.Run(60);
            Assert.Equal("OpenedHand", Cursor.texture.name);
            Assert.True(pressedIn());
            Host.pointed = null;
            Host.Run(60);
            Assert.Equal("ClosedHand", Cursor.texture.name);
            Assert.False(pressedIn());
        }
        // Splitting on the sound line and subtracting one counts its occurrences: one ButtonSound
        // per hover.
        Assert.Equal(3, Heard.Split("sound: ButtonSound").Length - 1);
    }

    [Fact]
    public void SettingsOpensAndBackClosesIt()
    {
        // Opening moves the settings mesh onto the panel and swaps which of the two is clickable;
        // Back reverses both.
        Transform mesh = Find("SettingsMesh").transform, panel = Find("SettingsPanel").transform;
        OpenSettings();
        Assert.Contains("sound: OpenMenuButton", Heard);
        Assert.False(Clickable("Settings"));
        Assert.True(Clickable("SettingsPanel"));
        Assert.True(Vector3.Distance(mesh.position, panel.position) < 0.01f);
        Host.Click(Find("Back"));
        Host.Run(60);
        Assert.Contains("sound: CloseMenuButton", Heard);
        Assert.True(Clickable("Settings"));
        Assert.False(panel.GetComponent<Collider>().enabled);
        Assert.True(Vector3.Distance(mesh.position, Find("Settings").transform.position) < 0.01f);
    }

    [Fact]
    public void BackRestoresTheSavedMouseSpeedAndVolume()
    {
        // Saved values that Back must restore after GameManager and AudioListener are changed by
        // hand.
        PlayerPrefs.SetFloat("MouseSpeed", 200);
        PlayerPrefs.SetFloat("Volume", 0.5f);
        OpenSettings();
        Find("Page1").SetActive(false); // its sliders would set their own values again
        GameManager.mouseSensitivity = 10;
        AudioListener.volume = 0.1f;
        Host.Click(Find("Back"));
        Assert.Equal(200f, GameManager.mouseSensitivity);
        Assert.Equal(0.5f, AudioListener.volume);
    }

    [Fact]
    public void PlaySavesTheDifficultyRestoresTimeAndLoadsTheCastle()
    {
        // Paused time and audio are set first so the Play click is seen to restore them as it
        // saves difficulty 2 and loads Castle.
        GameManager.difficultySelected = 2;
        Time.timeScale = 0;
        AudioListener.pause = true;
        Host.Click(Find("Play"));
        Assert.Contains("sound: StartGame", Heard);
        Assert.Equal("Castle", Host.sceneName);
        Assert.Equal(2, PlayerPrefs.GetInt("DifficultySelected", -1));
        Assert.Equal(1, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void QuitQuitsTheApplication()
    {
        // Quit sets Host.quit and prints the Application.Quit line.
        Host.Click(Find("Quit"));
        Assert.True(Host.quit);
        Assert.Contains("Application.Quit", Heard);
    }

    [Fact]
    public void PageArrowsTurnThePagesAndGreyAtTheirEnd()
    {
        // On the first page PreviousPage is disabled; NextPage sets page 1 with angle 0, greys its
        // icon to red 0.5 and ignores further clicks, and PreviousPage sets page 0 with angle 30.
        OpenSettings();
        Assert.False(Clickable("PreviousPage"));
        Host.Click(Find("NextPage"));
        Host.Run(60);
        Assert.Contains("sound: MenuArrow", Heard);
        Assert.Equal((1, 0), (GameManager.settingPageNumber, GameManager.settingPageAngle));
        Assert.True(Find("Page2").activeSelf);
        Assert.True(Find("SettingsPivot").transform.localEulerAngles.y < 0.01f);
        Assert.False(Clickable("NextPage"));
        Assert.Equal(0.5f, Find("NextPageIcon").GetComponent<Renderer>().material.color.r);
        Host.Click(Find("NextPage"));
        Assert.Equal(1, GameManager.settingPageNumber);
        Host.Click(Find("PreviousPage"));
        Assert.Equal((0, 30), (GameManager.settingPageNumber, GameManager.settingPageAngle));
    }

    [Fact]
    public void SlidersSnapToTheNearestSlotAndSetVolumeAndMouseSpeed()
    {
        // Dragging to the right edge sets the volume bar at x 0 and volume 0; the left edge gives
        // x -100 and volume 1, so the bar runs from full at -100 to silent at 0.
        OpenSettings();
        Host.Drag(Find("VolumeBar"), Screen.width, Screen.height / 2);
        Assert.True(Find("VolumeBar").transform.localPosition.x == 0 && AudioListener.volume == 0);
        Host.Drag(Find("VolumeBar"), 0, Screen.height / 2);
        Assert.Equal(-100, Find("VolumeBar").transform.localPosition.x, 3);
        Assert.Equal(1, AudioListener.volume, 3);
        // The mouse bar at the right edge gives a sensitivity of 0.
        Host.Drag(Find("MouseBar"), Screen.width, Screen.height / 2);
        Assert.True(GameManager.mouseSensitivity == 0);
    }

    [Fact]
    public void RunButtonSwapsTheRunAndSneakKeys()
    {
        // Each RunButton click swaps keySelected between 0 and 1 and shows the matching label
        // object.
        OpenSettings();
        Host.Click(Find("RunButton"));
        Assert.Contains("sound: OptionArrow", Heard);
        Assert.Equal((1, KeyCode.LeftControl, KeyCode.LeftShift), (GameManager.keySelected, GameManager.runKey, GameManager.sneakKey));
        Assert.NotNull(Find("CtrlRuns"));
        Assert.Null(Find("ShiftRuns"));
        Host.Click(Find("RunButton"));
        Assert.Equal((0, KeyCode.LeftShift, KeyCode.LeftControl), (GameManager.keySelected, GameManager.runKey, GameManager.sneakKey));
        Assert.NotNull(Find("ShiftRuns"));
    }

    [Fact]
    public void PostProcessButtonTogglesThePostProcessing()
    {
        // PostProcessButton toggles postProcessEnabled and swaps the PostProcess and
        // PostProcessOff objects.
        OpenSettings();
        Host.Click(Find("PostProcessButton"));
        Assert.Equal(1, GameManager.postProcessEnabled);
        Assert.Null(Find("PostProcess"));
        Assert.NotNull(Find("PostProcessOff"));
        Host.Click(Find("PostProcessButton"));
        Assert.Equal(0, GameManager.postProcessEnabled);
        Assert.NotNull(Find("PostProcess"));
    }

    [Fact]
    public void DifficultyArrowsStepShowTheLevelAndStopAtTheirClamp()
    {
        // With nothing saved the difficulty is 3, so one Up gives 4, the top, which disables Up;
        // five Downs reach 0, the fifth ignored, and disable Down.
        OpenSettings();
        Host.Click(Find("NextPage"));
        Host.Click(Find("DifficultyUp"));
        Assert.Contains("sound: OptionArrow", Heard);
        Assert.Equal(4, GameManager.difficultySelected);
        Assert.NotNull(Find("Difficulty4"));
        Assert.NotNull(Find("Question4"));
        Assert.Null(Find("Difficulty3"));
        Assert.False(Clickable("DifficultyUp"));
        Host.Click(Find("DifficultyUp"));
        Assert.Equal(4, GameManager.difficultySelected);
        for (int i = 0; i < 5; i++)
            Host.Click(Find("DifficultyDown"));
        Assert.Equal(0, GameManager.difficultySelected);
        Assert.False(Clickable("DifficultyDown"));
    }

    [Fact]
    public void ConfirmSavesTheSettingsAndReturnsToPageOne()
    {
        OpenSettings();
        Host.Click(Find("RunButton"));
        Host.Click(Find("PostProcessButton"));
        Host.Drag(Find("VolumeBar"), Screen.width, Screen.height / 2);
        Host.Click(Find("NextPage"));
        // MouseSpeed is saved as 400 though no step changed it; the dragged volume, toggled
        // post-processing and swapped keys are saved, and the page returns to 0.
        Host.Click(Find("Confirm"));
        Assert.Equal((400f, 0f), (PlayerPrefs.GetFloat("MouseSpeed", -1), PlayerPrefs.GetFloat("Volume", -1)));
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("PostProcessEnabled", -1), PlayerPrefs.GetInt("KeySelected", -1)));
        Assert.Equal(0, GameManager.settingPageNumber);
    }

    [Fact]
    public void ResetPutsEveryControlBackToTheSavedValues()
    {
        // Reset brings back difficulty 1 as saved and the defaults for every other control,
        // including the PostProcess object and a volume of 1.
        PlayerPrefs.SetInt("DifficultySelected", 1);
        OpenSettings();
        Host.Click(Find("RunButton"));
        Host.Click(Find("PostProcessButton"));
        Host.Drag(Find("VolumeBar"), Screen.width, Screen.height / 2);
        Host.Click(Find("NextPage"));
        Host.Click(Find("DifficultyUp"));
        Host.Click(Find("Reset"));
        Assert.Equal((0, 0, 0, 1), (GameManager.keySelected, GameManager.postProcessEnabled, GameManager.settingPageNumber, GameManager.difficultySelected));
        Assert.NotNull(Find("PostProcess"));
        Assert.Equal(1, AudioListener.volume, 3);
    }
}
