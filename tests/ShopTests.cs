/*
 * Checks the Shop scene's item list against the saved coins. A purchase subtracts the price and
 * unlocks and selects the item, while an unaffordable click changes nothing. A reload shows the
 * same ownership and selection.
 */
using Helpers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    private static string coins()
    {
        return find("Coins").GetComponent<Text>().text;
    }

    private static void assertOnlyChecked(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(i == index, find("Item" + i + "/Checked").GetComponent<Image>().enabled);
        }
    }

    private static bool owned(int index)
    {
        // Owned means the lock panel is hidden and the vehicle image's red channel is 1.
        return !find("Item" + index + "/LockPanel").activeSelf && find("Item" + index + "/Vehicle").GetComponent<Image>().color.r == 1;
    }

    [Fact]
    public void FreeItemIsOwnedBuyingSpendsUnlocksAndSelectsAndItAllHolds()
    {
        new StoragePoints(GlobalData.COINS_STORAGE_VAR).updatePoints(150);
        Scenes.load("Shop");
        Assert.Equal("150", coins());
        Assert.True(owned(0));
        Assert.False(owned(1));
        assertOnlyChecked(0);

        click("Item1");
        // 150 becomes 50, so Item1 costs 100 coins, which the next test's 120 - 100 = 20 also
        // shows.
        Assert.Equal("50", coins());
        Assert.True(owned(1));
        assertOnlyChecked(1);
        click("Item0");
        assertOnlyChecked(0);

        Scenes.load("Shop");
        Assert.Equal("50", coins());
        Assert.True(owned(1));
        assertOnlyChecked(0);
    }

    [Fact]
    public void TooFewCoinsChangeNothingAndAnOwnedItemIsNotChargedAgain()
    {
        new StoragePoints(GlobalData.COINS_STORAGE_VAR).updatePoints(120);
        Scenes.load("Shop");
        click("Item2");
        Assert.Equal("120", coins());
        Assert.False(owned(2));
        assertOnlyChecked(0);

        click("Item1");
        click("Item0");
        click("Item1");
        Assert.Equal("20", coins());
        assertOnlyChecked(1);
    }
}
