/*
 * Checks the three saved stores (record, points and items), each test starting from emptied
 * PlayerPrefs. Tests in this assembly run one at a time because they share that static store.
 */
using Helpers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StorageTests
{
    public StorageTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void RecordKeepsTheBestAndIncreaseAdds()
    {
        StorageRecord record = new StorageRecord();
        record.updateRecord(12);
        // A lower score leaves the best at 12, and then adding 3 on top gives 15.
        Assert.Equal(12, record.updateRecord(9));
        Assert.Equal(15, record.increaseRecord(3));
        Assert.Equal(15, new StorageRecord().getRecord());
    }

    [Fact]
    public void PointsSpendAndCallTheListener()
    {
        StoragePoints points = new StoragePoints("coins");
        float heard = -1;
        points.onChangePoints(p => heard = p);
        points.updatePoints(150);
        Assert.Equal(50, points.increasePoints(-100));
        Assert.Equal(50, heard);
        Assert.Equal(50, new StoragePoints("coins").getPoints());
    }

    [Fact]
    public void ItemsSeedTheFirstOwnedKeepTheSelectionAndRefuseAnIndexPastTheLength()
    {
        StorageItems items = new StorageItems(3);
        Assert.Equal(new[] { 1, 0, 0 }, items.getItems());
        items.activeItem(true, 2);
        items.setIndexSelected(2);
        // Index 3 is past a length of 3, so no item_3 key may be written.
        items.activeItem(true, 3);
        StorageItems again = new StorageItems(3);
        Assert.Equal(new[] { 1, 0, 1 }, again.getItems());
        Assert.Equal(2, again.getIndexSelected());
        Assert.False(PlayerPrefs.HasKey("item_3"));
    }
}
