using UnityEngine;

namespace CarDerby2017
{
	/// <summary>
	/// How hard UserPrefs.currentLevel is: the number of enemies and cars, the player's respawns, the
	/// fighters' and cars' health and how often AI cars attack, all growing with the level.
	/// </summary>
	public class ProgressionManager : MonoBehaviour
	{
		public int maxEnemies = 5;
		public int spareCars = 1;
		public float playerHealth = 100f, playerHealthPerLevel = 5f;
		public float enemyHealth = 50f, enemyHealthPerLevel = 10f;
		public float playerCarHealth = 150f, playerCarHealthPerLevel = 10f;
		public float enemyCarHealth = 80f, enemyCarHealthPerLevel = 10f;

		int Level
		{
			get { return Mathf.Clamp(UserPrefs.currentLevel, 1, UserPrefs.LevelsPerEpisode); }
		}

		/// <summary>
		/// One enemy on level 1, one more every five levels: 2 from level 5, 5 on level 20.
		/// </summary>
		public int GetNumOfEnemies()
		{
			return Mathf.Min(1 + Level / 5, maxEnemies);
		}

		/// <summary>
		/// A car for every fighter, the player included, and a spare to switch to.
		/// </summary>
		public int GetTotalNumOfCars()
		{
			return GetNumOfEnemies() + 1 + spareCars;
		}

		/// <summary>
		/// Three respawns up to level 7, two up to level 15, then one.
		/// </summary>
		public int GetNoOfPlayerRespawns()
		{
			return Mathf.Max(1, 3 - Level / 8);
		}

		public float GetPlayerHealth()
		{
			return playerHealth + playerHealthPerLevel * (Level - 1);
		}

		public float GetEnemyHealth()
		{
			return enemyHealth + enemyHealthPerLevel * (Level - 1);
		}

		public float GetPlayerCarHealth()
		{
			return playerCarHealth + playerCarHealthPerLevel * (Level - 1);
		}

		public float GetEnemyCarHealth()
		{
			return enemyCarHealth + enemyCarHealthPerLevel * (Level - 1);
		}

		/// <summary>
		/// The chance that an AI car picks the player as its target: 0.3 on level 1, 0.87 on level 20.
		/// </summary>
		public float GetAttackPlayerProbability()
		{
			return Mathf.Min(0.3f + 0.03f * (Level - 1), 0.9f);
		}

		/// <summary>
		/// The chance that a roaming AI car turns to attack: 0.4 on level 1, 0.875 on level 20.
		/// </summary>
		public float GetAttackModeProbability()
		{
			return Mathf.Min(0.4f + 0.025f * (Level - 1), 0.9f);
		}
	}
}
