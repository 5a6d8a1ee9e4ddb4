/*
 * Supplies per-level tuning values for the level in UserPrefs.currentLevel, and at start logs
 * device memory and graphics threading to GameAnalytics. Each getter chooses between two
 * inspector-filled tables. It uses the low-end table when the device reports under 1900 MB of
 * system memory and that table has a row for the level. Otherwise it uses the normal table. Levels
 * are 1-based, so level n reads element n-1.
 */
using UnityEngine;
using GameAnalyticsSDK;

namespace CarDerby2017
{
    /// <summary>
    /// A class to store level specific progression values.
    /// </summary>
    [System.Serializable]
    public class LevelProgression
    {
        public float playerCarHealth;
        public float enemyCarHealth;
        public int totalNumOfCars;
        public int noOfEnemies;
        public int noOfPlayerRespawns;
        public float attackModeProbability;
        public float attactPlayerProbability;
    }

	public class ProgressionManager : MonoBehaviour 
	{
		/// <summary>
		/// Indexed by level minus one. Every getter falls back to this table, so it needs a row for
		/// each playable level; a level of 0 or past its length throws an index error.
		/// </summary>
		public LevelProgression[] levelProgression;
		
		//if ram is less than 1900MB, we use the values for low end devices
		public LevelProgression[] lowEndLevelProgression;

        void Start()
        {
            // SystemInfo reports these sizes in megabytes, so the logged memory value is the same
            // figure the 1900 cutoff below is compared against.
            GameAnalytics.NewDesignEvent("SystemInfo:systemMemorySize", SystemInfo.systemMemorySize);
            GameAnalytics.NewDesignEvent("SystemInfo:graphicsMemorySize", SystemInfo.graphicsMemorySize);
            // The flag is sent as 1 or 0 because the design event takes a numeric value.
            if (SystemInfo.graphicsMultiThreaded)
            {
                GameAnalytics.NewDesignEvent("SystemInfo:graphicsMultiThreaded", 1);
            }
            else
            {
                GameAnalytics.NewDesignEvent("SystemInfo:graphicsMultiThreaded", 0);
            }
        }

		public float GetPlayerCarHealth()
		{
            // Example: on a 1500 MB device at level 3 with two low-end rows, the length check
            // fails, so the value comes from levelProgression[2] even on a low-end device.
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].playerCarHealth;
			}
			return levelProgression[UserPrefs.currentLevel-1].playerCarHealth;
		}

		public float GetEnemyCarHealth()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].enemyCarHealth;
			}
			return levelProgression[UserPrefs.currentLevel-1].enemyCarHealth;
		}

		public int GetTotalNumOfCars()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].totalNumOfCars;
			}
			return levelProgression[UserPrefs.currentLevel-1].totalNumOfCars;
		}

		public int GetNumOfEnemies()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].noOfEnemies;
			}
			return levelProgression[UserPrefs.currentLevel-1].noOfEnemies;
		}

		public float GetAttackModeProbability()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].attackModeProbability;
			}
			return levelProgression[UserPrefs.currentLevel-1].attackModeProbability;
		}

		public float GetAttackPlayerProbability()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].attactPlayerProbability;
			}
			return levelProgression[UserPrefs.currentLevel-1].attactPlayerProbability;
		}

		public int GetNoOfPlayerRespawns()
		{
            if (SystemInfo.systemMemorySize < 1900 && UserPrefs.currentLevel <= lowEndLevelProgression.Length)
			{
				return lowEndLevelProgression[UserPrefs.currentLevel-1].noOfPlayerRespawns;
			}
			return levelProgression[UserPrefs.currentLevel-1].noOfPlayerRespawns;
		}
	}
}
