/*
 * Plays the Throw and Ball scenes with simulated touches. It follows an aim from press to release,
 * the flight, the hit and the restart, and then a ball's bounce sound and removal, reading the
 * printed log and the active trajectory dots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ThrowTests : SceneTest
{
    private static int dots()
    {
        // Trajectory dots are the active clones of an unnamed object; inactive ones are not
        // counted.
        return Player.objects.Count(o => o.name == "New Game Object(Clone)" && o.activeSelf);
    }

    [Fact]
    public void ArrowAimsFliesTurnsHitsTheTargetAndRestarts()
    {
        Scenes.load("Throw");
        GameObject arrow = find("Arrow");
        touch(-3, -2);
        Assert.DoesNotContain("aim", output.ToString());
        // Only a press at the arrow's start, -6, -2, begins an aim; the press 3 units to its right
        // did not.
        touch(-6, -2);
        Assert.Contains("aim", output.ToString());
        Assert.Equal(15, dots());
        touch(-8, -4, TouchPhase.Moved);
        // A pull of 2 left and 2 down from the start has a slope of 1, so the angle is 45 degrees.
        Assert.Contains("angle 45.0", output.ToString());
        touch(-8, -4, TouchPhase.Ended);
        Assert.Contains("shot", output.ToString());
        Player.Frame();
        Vector2 velocity = arrow.GetComponent<Rigidbody2D>().velocity;
        // The arrow's z rotation follows its flight direction, checked to 2 decimals.
        Assert.Equal(Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, arrow.transform.rotation.eulerAngles.z, 2);
        waitFor("hit Target", 1.5f);
        waitFor("restart", 2);
        Assert.Equal(new Vector2(-6, -2), (Vector2)arrow.transform.position);
        Assert.Equal(Vector2.zero, arrow.GetComponent<Rigidbody2D>().velocity);
        Player.Frame();
        Assert.Equal(new Vector2(-6, -2), (Vector2)arrow.transform.position);
        Assert.Equal(0, dots());
    }

    [Fact]
    public void PullToTheWrongSideIsClampedToTheRight()
    {
        Scenes.load("Throw");
        touch(-6, -2);
        touch(-3, -3, TouchPhase.Moved);
        Assert.Contains("angle 63.4", output.ToString());
    }

    [Fact]
    public void BallBouncesWithASoundOnlyWhenFastAndIsDestroyedAtTheEnd()
    {
        Scenes.load("Ball");
        Player.Wait(0.5f);
        Assert.DoesNotContain("sound: bounce", output.ToString());
        touch(-5, -3);
        touch(-5, -3, TouchPhase.Ended);
        waitFor("sound: bounce", 4);
        Assert.NotNull(find("Ball"));
        Player.Wait(3);
        Assert.Equal(1, count("sound: bounce"));
        Assert.Null(find("Ball"));
    }
}
