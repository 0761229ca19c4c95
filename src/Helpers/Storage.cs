/*
 * Base for the PlayerPrefs wrappers below: it holds the key under which each subclass reads and
 * writes its saved values.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Helpers
{
    public class Storage
    {
        protected string key;
        public Storage(string key)
        {
            this.key = key;
        }

        protected static List<string> keys = new List<string>();

        public string getKey()
        {
            return key;
        }
    }
}
