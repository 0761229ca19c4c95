/*
 * Keeps a row of owned/not-owned flags plus one selected index in PlayerPrefs, mirrored in an int
 * array so reads don't touch storage. The constructor loads each flag under key_0, key_1 and so
 * on, seeding any that are missing, then loads or seeds key_selected. activeItem and
 * setIndexSelected write storage and the cached copy together, so the two stay equal. Two
 * instances built with the same key and length share the same saved data.
 */
using System;
using UnityEngine;
namespace Helpers
{
    public class StorageItems : Storage
    {
        private int[] items;
        private string prefix;
        private int length;
        private int selected;
        private static int DEFAULT_INDEX_SELECTED = 0;
        private static string DEFAULT_KEY = "item";
        private static int INIT_VALUE = 0;

        public StorageItems(string key, int length) : base(key)
        {
            this.length = length;
            items = new int[length];
            initItems();
        }

        public StorageItems(int length) : base(DEFAULT_KEY)
        {
            this.length = length;
            items = new int[length];
            initItems();
        }

        private void initItems()
        {
            string itemKey = string.Empty;
            int value;
            string keySelected = string.Empty;

            // The underscore keeps flag keys apart from the base key: with the default key and
            // length 3, a first run writes item_0 = 1, item_1 = 0, item_2 = 0 and item_selected =
            // 0.
            prefix = key + "_";

            for (int i = 0; i < length; i++)
            {
                itemKey = prefix + i;
                if(PlayerPrefs.HasKey(itemKey)) {
                    items[i] = PlayerPrefs.GetInt(itemKey);
                } else {
                    // Index 0 starts owned, so the default selected index 0 refers to an owned
                    // item on a fresh install.
                    value = i == DEFAULT_INDEX_SELECTED ? 1 : INIT_VALUE;
                    items[i] = value;
                    PlayerPrefs.SetInt(itemKey, value);
                }
            }

            keySelected = prefix + "selected";

            if(PlayerPrefs.HasKey(keySelected))
            {
                selected = PlayerPrefs.GetInt(keySelected);
            }
            else
            {
                PlayerPrefs.SetInt(keySelected, DEFAULT_INDEX_SELECTED);
                selected = DEFAULT_INDEX_SELECTED;
            }
            
        }

        public void activeItem(bool is_active, int index) {
            string key = prefix + index;
            int value = is_active ? 1 : 0;
            
            if(index >= length)
            {
                Debug.LogError("Index out of array");
                return;
            }

            PlayerPrefs.SetInt(key, value);
            items[index] = value;
        }

        public int[] getItems()
        {
            return items;
        }

        public bool getItem(int index)
        {
            // Any nonzero stored value counts as owned.
            return items[index] != 0;
        }

        public void setIndexSelected(int i)
        {
            PlayerPrefs.SetInt(prefix + "selected", i);
            selected = i;
        }

        public int getIndexSelected()
        {
            return selected;
        }

    }
}
