/*
 * Keeps one float total, such as a coin balance, in PlayerPrefs under the given key, starting at 0
 * when nothing is saved. Every change goes through increasePoints or updatePoints. Each of them
 * writes to storage and then calls the single registered listener with the new total.
 */
using UnityEngine;
namespace Helpers
{
    public class StoragePoints : Storage
    {
        public delegate void StoragePointsCallback(float points);
        protected StoragePointsCallback changePoints;
        private float points;
        private static string DEFAULT_KEY = "points";
        private static float INIT_VALUE = 0.0f;

        public StoragePoints(string key) : base(key)
        {
            initPoints();
        }

        public StoragePoints() : base(DEFAULT_KEY)
        {
            initPoints();
        }

        private void initPoints()
        {
            if(PlayerPrefs.HasKey(key))
            {
                points = PlayerPrefs.GetFloat(key);
            } else {
                points = INIT_VALUE;
                PlayerPrefs.SetFloat(key, points);

                if(changePoints != null)
                {
                    changePoints(points);
                }
            }
        }

        public float increasePoints(float add_points)
        {
            // A negative amount spends points: 150 plus -100 leaves 50, which is saved at once. No
            // lower bound is applied here, so callers check the balance first, as the shop does.
            points += add_points;
            PlayerPrefs.SetFloat(key, points);

            if(changePoints != null)
            {
                changePoints(points);
            }

            return points;
        }

        public float updatePoints(float new_points)
        {
            points = new_points;
            PlayerPrefs.SetFloat(key, points);

            if(changePoints != null)
            {
                changePoints(points);
            }

            return points;
        }

        public float getPoints()
        {
            return points;
        }

        /// <summary>
        /// Replaces any earlier listener, because only one is kept.
        /// </summary>
        public void onChangePoints(StoragePointsCallback changePoints)
        {
            this.changePoints = changePoints;
        }
    }
}
