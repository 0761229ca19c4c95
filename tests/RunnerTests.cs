/*
 * Plays the Runner and Evade scenes through simulated taps and frames. It checks that the world
 * holds still before the first tap, scrolls at fixed rates after it, and stops at game over. It
 * also covers the jump limit, coin pickup, and the saved record, balance and vehicle choice.
 */
using DG.Tweening;
using Helpers;
using UnityEngine;
using Xunit;

public class RunnerTests : SceneTest
{
    private GameObject body;

    /// <summary>
    /// Loads the level, keeps its Runner object and taps once at the world origin, which starts the
    /// run before the test body begins.
    /// </summary>
    private void start(string level)
    {
        Scenes.load(level);
        body = find("Runner");
        touch(0, 0);
    }

    private float x(string name)
    {
        return find(name).transform.position.x;
    }

    [Fact]
    public void JumpRunStartsOnTheFirstTapCountsAndEndsOnceBelowTheScreen()
    {
        Scenes.load("Runner");
        float block = x("block_2"), cloud = x("Cloud"), hills = x("Hills");
        Player.Wait(0.5f);
        Assert.Equal(block, x("block_2"));
        Assert.Equal(cloud, x("Cloud"));
        touch(0, 0);
        Player.Frame();
        Assert.True(x("block_2") < block);
        // Each layer scrolls at a fixed rate. The cloud moves 8.9 / 4 * 2 = 4.45 units a second
        // and the hills 8.9 / 5 * 2 = 3.56, each times one frame's deltaTime and compared to 4
        // decimals.
        Assert.Equal(cloud - 8.9f / 4 * 2 * Time.deltaTime, x("Cloud"), 4);
        Assert.Equal(hills - 8.9f / 5 * 2 * Time.deltaTime, x("Hills"), 4);
        waitFor("distance 1", 1.2f);

        // Placing the Runner at y -4.6 must end the run within a second.
        find("Runner").transform.position = new Vector3(-5, -4.6f, 0);
        waitFor("game over: distance 1, best 1", 1);
        block = x("block_2");
        cloud = x("Cloud");
        Player.Wait(1);
        Assert.Equal(1, count("game over"));
        Assert.Equal(block, x("block_2"));
        Assert.Equal(cloud, x("Cloud"));
        Assert.Equal(1, new StorageRecord().getRecord());
    }

    [Fact]
    public void JumpsOnceMoreInTheAirButNotAThirdTime()
    {
        start("Runner");
        Rigidbody2D rigidbody = body.GetComponent<Rigidbody2D>();
        touch(0, 0);
        // The tap in start made no jump, as the count of two jump sounds at the end shows. This
        // tap jumps at once because touch runs its own frame.
        Assert.Equal(8, rigidbody.velocity.y);
        Player.Wait(0.2f);
        touch(0, 0);
        Assert.Equal(8, rigidbody.velocity.y);
        Player.Wait(0.2f);
        touch(0, 0);
        Assert.True(rigidbody.velocity.y < 8);
        Assert.Equal(2, count("sound: jump"));
    }

    [Fact]
    public void CoinComesInAtABonusHeightAndIsCollected()
    {
        Scenes.load("Runner");
        body = find("Runner");
        body.GetComponent<Runner>().bonusFrequency = 0.1f;
        touch(0, 0);
        Player.Wait(0.2f);
        GameObject coin = find("coin");
        // A coin appears only at one of the two bonus heights, y -2 or 0.
        Assert.Contains(coin.transform.position.y, new[] { -2f, 0f });
        coin.transform.position = new Vector3(coin.transform.position.x, body.transform.position.y, 0);
        waitFor("coin: balance 1", 2);
        Assert.Contains("sound: coin", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetFloat(GlobalData.COINS_STORAGE_VAR));
        Assert.True(coin.transform.position.x > 8);
    }

    [Fact]
    public void VehicleShowsTheSelectedSprite()
    {
        Scenes.load("Runner");
        Assert.Equal("car", find("Runner").GetComponent<SpriteRenderer>().sprite.name);
        new StorageItems(3).setIndexSelected(2);
        Scenes.load("Runner");
        Assert.Equal("truck", find("Runner").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void EvadeFloatsUntilTheFirstTapFlapsAndEndsOnHittingABlock()
    {
        Scenes.load("Evade");
        body = find("Runner");
        Rigidbody2D rigidbody = body.GetComponent<Rigidbody2D>();
        Player.Wait(0.5f);
        Assert.Equal(-1, body.transform.position.y);
        touch(0, 0);
        Player.Frame();
        Assert.True(rigidbody.velocity.y < 0);
        touch(0, 0);
        Assert.Equal(8, rigidbody.velocity.y);

        rigidbody.gravityScale = 0;
        // With no gravity and no speed the Runner keeps the block's height, so the moved block has
        // to run into it.
        rigidbody.velocity = Vector2.zero;
        GameObject block = find("block_1");
        block.transform.position = new Vector3(block.transform.position.x, body.transform.position.y, 0);
        waitFor("game over", 2);
        Assert.Equal(RigidbodyConstraints2D.None, rigidbody.constraints);
    }
}
