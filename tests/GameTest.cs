using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a clean engine: no saved settings, no keys held, time running. What the
/// stand-in prints (sounds, scene loads) is kept for the test to read.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        foreach (KeyCode key in Enum.GetValues<KeyCode>())
            Host.Release(key);
        Host.MouseTo(Screen.width / 2, Screen.height / 2);
        Host.quit = false;
        Time.timeScale = 1;
        AudioListener.pause = false;
        GameManager.canMove = true;
        Console.SetOut(output);
    }

    protected string Heard => output.ToString();
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static GameObject Mario => Find("Mario");
    protected static T The<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void Castle(int difficulty)
    {
        PlayerPrefs.SetInt("DifficultySelected", difficulty);
        Host.Load("Castle");
        Host.Run();
    }

    protected static void Press(KeyCode key)
    {
        Host.Press(key);
        Host.Run();
    }

    // Puts Mario on the path along x and runs a frame.
    protected static void Reach(float x)
    {
        Mario.transform.position = new Vector3(x, 1, 0);
        Host.Run();
    }

    protected static void Put(Component c, float x, float y, float z) => c.transform.position = new Vector3(x, y, z);
}
