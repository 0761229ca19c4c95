/*
 * Drives the Menu scene frame by frame. Each test queues a button click or a world-point touch and
 * runs frames. It then checks the printed log, the loaded level name, the GUI alpha, and which
 * objects and sprite renderers are enabled.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    public MenuTests()
    {
        Scenes.load("Menu");
    }

    [Fact]
    public void ShopButtonPlaysItsSoundAndLoadsAtTheEndOfTheFrame()
    {
        // Player.Frame runs the button's onClick in its Update phase and loads the requested level
        // at the end of that same frame, so the name has already changed without a further frame.
        click("Shop");
        Assert.Equal("Shop", Application.loadedLevelName);
        Assert.Contains("sound: click", output.ToString());
    }

    [Fact]
    public void PlayFadesOutLoadsTheRunnerFadesInAndGoes()
    {
        click("Play");
        Assert.Contains("sound: click", output.ToString());
        Player.Wait(1.2f);
        Assert.Equal("Menu", Application.loadedLevelName);
        // An alpha just short of 1 means the fade is nearly complete while the Runner level has
        // not loaded yet.
        Assert.InRange(GUI.color.a, 0.9f, 0.99f);
        Player.Wait(0.1f);
        Assert.Equal("Runner", Application.loadedLevelName);
        Assert.NotNull(find("Fade(Clone)"));
        Player.Wait(1.3f);
        Assert.Equal(0, GUI.color.a);
        Assert.Null(find("Fade(Clone)"));
    }

    [Fact]
    public void OptionsShowsItsPanel()
    {
        Assert.False(find("OptionsPanel").activeSelf);
        click("Options");
        Assert.True(find("OptionsPanel").activeSelf);
    }

    [Fact]
    public void SoundSpriteCallsBackOncePerPressAndShowsItsSmallCopyWhilePressed()
    {
        touch(3, -3);
        Assert.Equal(0, count("sound button touched"));
        // A Began touch and then a Moved touch inside the sprite give only one callback and one
        // sound between them.
        touch(0, -3);
        touch(0.5f, -3, TouchPhase.Moved);
        Assert.Equal(1, count("sound: sound"));
        Assert.Equal(1, count("sound button touched"));
        Assert.False(find("Sound").GetComponent<SpriteRenderer>().enabled);
        Assert.True(find("Sound_small").GetComponent<SpriteRenderer>().enabled);
        touch(0.5f, -3, TouchPhase.Ended);
        Assert.True(find("Sound").GetComponent<SpriteRenderer>().enabled);
        Assert.False(find("Sound_small").GetComponent<SpriteRenderer>().enabled);
        // A fresh Began touch after the Ended one counts as a second press.
        touch(0, -3);
        Assert.Equal(2, count("sound button touched"));
    }

    [Fact]
    public void SmallCopyUnderAScaledParentKeepsThePushScaleOfTheSpritesSize()
    {
        GameObject holder = new GameObject("Holder");
        holder.transform.localScale = new Vector3(2, 2, 1);
        GameObject button = new GameObject("Scaled");
        button.transform.parent = holder.transform;
        button.AddComponent<SpriteRenderer>();
        button.AddComponent<TouchEvent>().scaleInTouch = true;
        Player.Frame();
        // With the holder scaled by 2, the copy's world scale must stay 0.975 of the button's, so
        // a button at local scale 1 gives 1.95 on x and y.
        Assert.Equal(button.transform.lossyScale * 0.975f, find("Scaled_small").transform.lossyScale);
    }
}
