using System;
using System.IO;
using UnityEngine;

// Loads a scene of the example with fresh saved data, and keeps what it prints.
public abstract class SceneTest
{
    protected readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        Scenes.register();
        Console.SetOut(output);
    }

    protected static GameObject find(string path)
    {
        return Scenes.find(path);
    }

    protected static void click(string name)
    {
        Player.Click(find(name));
        Player.Frame();
    }

    // A touch at a world point.
    protected static void touch(float x, float y, TouchPhase phase = TouchPhase.Began)
    {
        Player.Touch(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), phase);
        Player.Frame();
    }

    protected int count(string text)
    {
        return output.ToString().Split(text).Length - 1;
    }

    // Frames until the line is printed, for at most the given seconds.
    protected void waitFor(string line, float seconds)
    {
        for (float t = 0; t < seconds && count(line) == 0; t += Time.deltaTime)
        {
            Player.Frame();
        }
        Xunit.Assert.Contains(line, output.ToString());
    }
}
