/*
 * Runs the vehicle shop. Each entry in items is paired by index with a price and backed by the
 * same saved ownership and selection that Vehicle reads. Owned or free entries are unlocked and
 * become selected on click, while the others are bought on click. A purchase spends coins through
 * StoragePoints, whose listener refreshes the coin text, and then unlocks and selects the entry.
 * One child image named Checked per entry marks the current selection.
 */
using UnityEngine;
using UnityEngine.UI;
using Helpers;

public class ItemShop : MonoBehaviour
{
    public GameObject[] items;
    public int[] prices;
    public Text textCoins;

    private StorageItems storageItems;
    private StoragePoints storageCoins;

    private GameObject vehicle;
    private GameObject lockPanel;
    private GameObject[] checkmarks;

    void Start()
    {
        int i = 0;

        if(items.Length != prices.Length)
        {
            Debug.LogError("Items and prices aren`t equal");
        } 

        storageItems = new StorageItems(items.Length);

        storageCoins = new StoragePoints(GlobalData.COINS_STORAGE_VAR);
        storageCoins.onChangePoints(UpdateCoins);
        textCoins.text = storageCoins.getPoints().ToString(); 

        this.checkmarks = new GameObject[items.Length];

        foreach(GameObject item in items)
        {
            checkmarks[i] = item.transform.Find("Checked").gameObject;
            // i++ passes the current value, so each entry's click listener keeps its own index.
            checkItem(item, i++);
        }

        markSelected(storageItems.getIndexSelected());
    }

    void checkItem(GameObject item, int i)
    {
        bool hasItem = storageItems.getItem(i);
        
        // A price of 0 makes the entry owned at once and saves that.
        if(!hasItem && prices[i] == 0)
        {
            storageItems.activeItem(true, i);
            hasItem = true;
        }

        if(hasItem)
        {
            UnlockItem(i);
        } else {
            item.GetComponent<Button>().onClick.AddListener(() => BuyItem(i));
        }
    }

    void UnlockItem(int index)
    {

        GameObject item = items[index];

        vehicle = item.transform.Find("Vehicle").gameObject;
        
        if(vehicle != null)
        {
            vehicle.GetComponent<Image>().color = Color.white;
        }

        lockPanel = item.transform.Find("LockPanel").gameObject;

        if(lockPanel != null)
        {
            lockPanel.SetActive(false);
        }

        item.GetComponent<Button>().onClick.AddListener(() => SelectItem(index));
    }

    void BuyItem(int index)
    {
        if(storageCoins.getPoints() >= prices[index])
        {
            // Adding the negative price fires UpdateCoins: with 150 coins and a price of 100, 50
            // remain and the label shows 50. If coins are short, the click does nothing.
            storageCoins.increasePoints( -prices[index] );

            storageItems.activeItem(true, index);
            // Removing the buy listener before UnlockItem adds the select listener means later
            // clicks only select instead of charging again.
            items[index].GetComponent<Button>().onClick.RemoveAllListeners();
            UnlockItem(index);
            SelectItem(index);
        }
    }

    void SelectItem(int index)
    {
        storageItems.setIndexSelected(index);
        markSelected(index);
    }

    void markSelected(int index)
    {
        Image image;
        
        // Every checkmark is hidden first, so exactly one stays visible.
        foreach(GameObject item in checkmarks)
        {
            image = item.GetComponent<Image>();
            image.enabled = false;
        }

        image = checkmarks[index].GetComponent<Image>();
        image.enabled = true;
    }

    void UpdateCoins(float coins)
    {
        textCoins.text = storageCoins.getPoints().ToString();
    }
}
