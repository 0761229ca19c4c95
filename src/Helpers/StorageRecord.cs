/*
 * Keeps a best score in PlayerPrefs under the given key, starting at 0. updateRecord saves a value
 * only when it beats the stored one, while increaseRecord adds to it like a running total.
 */
using UnityEngine;

namespace Helpers
{
    public class StorageRecord : Storage
    {
        private static string DEFAULT_KEY = "record";
        private static float INIT_VALUE = 0.0f;

        private float record;

        public StorageRecord(string key) : base(key)
        {
            initRecord();
        }

        public StorageRecord() : base(DEFAULT_KEY)
        {
            initRecord();
        }

        private void initRecord()
        {
            if(PlayerPrefs.HasKey(key))
            {
                record = PlayerPrefs.GetFloat(key);
            } else {
                record = INIT_VALUE;
                PlayerPrefs.SetFloat(key, record);
            }
        }

        public float updateRecord(float new_record)
        {
            // Equal or lower scores change nothing: with a record of 12, passing 9 or 12 returns
            // 12 unchanged.
            if(new_record > record)
            {
                record = new_record;
                PlayerPrefs.SetFloat(key, record);
            }

            return record;
        }

        public float increaseRecord(float new_record)
        {
            // Adds without any check, so a negative argument lowers the stored value.
            record = record + new_record;
            PlayerPrefs.SetFloat(key, record);
            
            return record;
        }

        public float getRecord()
        {
            return record;
        }
    }
}
