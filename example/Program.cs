/*
 * The start: registers the scenes, loads the Menu and reads one command a line from standard
 * input (see README.md). Callbacks print as they happen.
 */
using System;
using Helpers;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each line is one command; the loop ends when standard input closes and ReadLine gives null.
    /// </summary>
    public static void Main()
    {
        Scenes.register();
        Scenes.load("Menu");
        Console.WriteLine("level Menu; commands: load, touch, drag, release, click, wait, coins, show");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "touch  3   4" gives three words; a blank line gives
            // none and is skipped without output.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                string answer = run(words);
                if (answer != null)
                {
                    Console.WriteLine(answer);
                }
            }
        }
    }

    /// <summary>
    /// Returns the text to print, or null when the command prints nothing itself and any output
    /// comes from the scene's callbacks.
    /// </summary>
    private static string run(string[] words)
    {
        // A missing argument becomes the empty string, so a bare "load" answers "no such scene: ".
        string argument = words.Length > 1 ? words[1] : "";
        float x, y;
        switch (words[0])
        {
            case "load":
                if (!Player.scenes.ContainsKey(argument))
                {
                    return "no such scene: " + argument;
                }
                Scenes.load(argument);
                return "level " + Application.loadedLevelName;
            case "touch":
            case "drag":
            case "release":
                // Both coordinates must parse as floats; "touch 3" or "drag a b" prints the usage
                // line instead.
                if (words.Length < 3 || !float.TryParse(words[1], out x) || !float.TryParse(words[2], out y))
                {
                    return "usage: " + words[0] + " <x> <y>";
                }
                // The command word picks the phase: touch begins, drag moves and release ends the
                // touch; one frame then runs so the scene's scripts see it.
                Player.Touch(new Vector2(x, y), words[0] == "touch" ? TouchPhase.Began : words[0] == "drag" ? TouchPhase.Moved : TouchPhase.Ended);
                Player.Frame();
                return null;
            case "click":
                GameObject target = Scenes.find(argument);
                if (target == null)
                {
                    return "no such object: " + argument;
                }
                Player.Click(target);
                Player.Frame();
                return null;
            case "wait":
                if (!float.TryParse(argument, out x))
                {
                    return "usage: wait <seconds>";
                }
                Player.Wait(x);
                return null;
            case "coins":
                if (!float.TryParse(argument, out x))
                {
                    return "usage: coins <n>";
                }
                // A fresh StoragePoints over the coin key each time; whatever updatePoints returns
                // for the amount is printed after "coins ".
                return "coins " + new StoragePoints(GlobalData.COINS_STORAGE_VAR).updatePoints(x);
            case "show":
                return Scenes.show(argument);
            default:
                return "unknown command: " + words[0];
        }
    }
}
