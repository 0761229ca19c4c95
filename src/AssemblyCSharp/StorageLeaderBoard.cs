/*
 * Empty class with only a no-argument constructor and no state.
 */
using UnityEngine;
using Helpers;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class StorageLeaderBoard
    {
        public StorageLeaderBoard()
        {
        }
    }
}
