/*
 * The static constructor loads every field from PlayerPrefs once, before the first use of the
 * class, and Save writes each field back under the same key and then flushes PlayerPrefs to disk,
 * so changes made without Save are lost when the game quits.
 */
using UnityEngine;

// The player's saved progress, read from PlayerPrefs on first use.
public static class UserPrefs {
	public const int vehicleCount = 4;
	public static bool[] vehicleUnlockArray = new bool[vehicleCount];
	public static int currentVehicle, currentLevel, currentEpisode, totalCoins, RoundRobin, accelerometerFactor;
	public static bool arrivalShown;

	static UserPrefs() {
		// Vehicle 0 defaults to unlocked and the rest to locked; each flag is stored as int 1 or 0
		// under "vehicleUnlock" plus its index, e.g. "vehicleUnlock3".
		for(int i = 0; i < vehicleCount; i++)
			vehicleUnlockArray[i] = PlayerPrefs.GetInt("vehicleUnlock" + i, i == 0 ? 1 : 0) == 1;
		currentVehicle = PlayerPrefs.GetInt("currentVehicle", 0);
		// On a fresh install level and episode start at 1, coins at 0 and accelerometerFactor at
		// 2.
		currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
		currentEpisode = PlayerPrefs.GetInt("currentEpisode", 1);
		totalCoins = PlayerPrefs.GetInt("totalCoins", 0);
		arrivalShown = PlayerPrefs.GetInt("arrivalShown", 0) == 1;
		RoundRobin = PlayerPrefs.GetInt("RoundRobin", 0);
		accelerometerFactor = PlayerPrefs.GetInt("accelerometerFactor", 2);
	}

	public static void Save() {
		for(int i = 0; i < vehicleCount; i++)
			PlayerPrefs.SetInt("vehicleUnlock" + i, vehicleUnlockArray[i] ? 1 : 0);
		PlayerPrefs.SetInt("currentVehicle", currentVehicle);
		PlayerPrefs.SetInt("currentLevel", currentLevel);
		PlayerPrefs.SetInt("currentEpisode", currentEpisode);
		PlayerPrefs.SetInt("totalCoins", totalCoins);
		PlayerPrefs.SetInt("arrivalShown", arrivalShown ? 1 : 0);
		PlayerPrefs.SetInt("RoundRobin", RoundRobin);
		PlayerPrefs.SetInt("accelerometerFactor", accelerometerFactor);
		PlayerPrefs.Save();
	}
}
