using UnityEngine;
using Xunit;
public class Scratch
{
    [Fact]
    public void Debug()
    {
        Scenes.Register();
        PlayerPrefs.SetInt("DifficultySelected", 0);
        Host.Load("Castle");
        Host.Run(2);
        GameObject.Find("Mario").transform.position = new Vector3(20, 1, 0);
        Host.Run(2);
        Host.Press(KeyCode.E);
        Host.Run(30);
        System.Console.Error.WriteLine("hiding " + GameManager.isHiding + " " + Camera.main.transform.parent?.name);
        Host.Press(KeyCode.E);
        Host.Run(20);
        System.Console.Error.WriteLine("hiding " + GameManager.isHiding + " " + Camera.main.transform.parent?.name);
        Host.Press(KeyCode.Escape);
        Host.Run(2);
        var m = GameObject.Find("Mario").GetComponent<MarioActions>();
        System.Console.Error.WriteLine(m.isMenuOpen + " " + Time.timeScale + " " + Camera.main);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.NotNull(GameObject.Find("Resume"));
    }
}
