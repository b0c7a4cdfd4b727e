/*
 * Drives the game from a console: it registers the scene builders, loads the main menu, runs
 * frames through Host and prints a status line, then reads one command per line from standard
 * input. Each command becomes input fed to Host, most of them followed by Host.Run so the frames
 * see it, and a status line follows each command that succeeds. The loop ends on quit, at end of
 * input, or once Host.quit is set.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts the game at the main menu and runs the frames, taking typed commands on standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load("MainMenu");
        Host.Run();
        Status();
        string line;
        // Host.quit is tested before each read, so a quit raised during the frames ends the loop
        // without waiting for another line.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                continue;
            try
            {
                switch (w[0])
                {
                    case "click": Host.Click(Find(w[1])); break;
                    case "drag": Host.Drag(Find(w[1]), Number(w[2]), Number(w[3])); break;
                    case "mouse": Host.MouseTo(Number(w[1]), Number(w[2])); Host.Run(); break;
                    case "press": Host.Press(Key(w[1])); Host.Run(); break;
                    case "hold": Host.Hold(Key(w[1])); Host.Run(); break;
                    case "release": Host.Release(Key(w[1])); Host.Run(); break;
                    case "look": Host.Look(Number(w[1]), Number(w[2])); Host.Run(); break;
                    case "wait": Host.Run(int.Parse(w[1])); break;
                    case "quit": return;
                    // continue skips the status line, as a bad command does.
                    default: Console.WriteLine("commands: click NAME, drag NAME X Y, mouse X Y, press KEY, hold KEY, release KEY, look DX DY, wait N, quit"); continue;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // A missing argument surfaces as IndexOutOfRangeException, an unparsable number as
                // FormatException, and an unknown key name or inactive object as
                // ArgumentException.
                Console.WriteLine("bad command: " + e.Message);
                continue;
            }
            Status();
        }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    /// <summary>
    /// Key names match case-insensitively, so "e" gives KeyCode.E.
    /// </summary>
    static KeyCode Key(string s) => Enum.Parse<KeyCode>(s, true);
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    // The scene, Mario's position, and GameManager's public static flags and counters.
    static void Status()
    {
        GameObject mario = GameObject.Find("Mario");
        // Only value-type fields are listed, so reference fields such as hidingSpot are left out;
        // the invariant culture prints 0.5 rather than 0,5.
        string flags = string.Join(" ", typeof(GameManager).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(f => f.FieldType.IsValueType).Select(f => f.Name + "=" + Convert.ToString(f.GetValue(null), CultureInfo.InvariantCulture)));
        // A missing or destroyed Mario converts to false, which leaves only the scene name and the
        // flags.
        Console.WriteLine("[" + Host.sceneName + "]" + (mario ? " Mario " + mario.transform.position : "") + " " + flags);
    }
}
