using System.Collections.Generic;
using System.IO;
using CarDerby2017;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine with the example's scenes registered, an empty save and the game's
// session state as a new install has it, then loads a scene as the example does.
public abstract class GameTest
{
	protected readonly List<string> log = new List<string>();

	protected GameTest()
	{
		Host.Reset();
		Host.log = log.Add;
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		UserPrefs.vehicleUnlockArray = new[] { true, false, false, false };
		UserPrefs.currentVehicle = UserPrefs.totalCoins = UserPrefs.RoundRobin = 0;
		UserPrefs.currentLevel = UserPrefs.currentEpisode = 1;
		UserPrefs.accelerometerFactor = 2;
		UserPrefs.arrivalShown = false;
		Constants.isTaskAssigned = Constants.isRun = Constants.showLevelCompleteOnSceneChange = false;
		Constants.currentTask = TaskName.None;
		Constants.endTimeForActiveTask = 0;
		Constants.userCanControl = true;
		HUDMenuEventListner.isAccel = HUDMenuEventListner.isBrakePressed = HUDMenuEventListner.isLeft = HUDMenuEventListner.isRight = false;
		HUDMenuEventListner.steerPressedTime = 0;
		SystemInfo.systemMemorySize = 4096;
		Scenes.Register();
	}

	protected static void Load(string scene) { SceneManager.LoadScene(scene); Host.Frame(); }
	protected static GameObject Find(string name) => Host.Find(name);
	protected static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();
	protected static void Wait(float seconds) => Host.RunSeconds(seconds);
	// As the example's move: the object is put there and one frame runs, so triggers fire.
	protected static void Move(string name, float x, float y, float z) { Find(name).transform.position = new Vector3(x, y, z); Host.Frame(); }
	protected static void Hold(KeyCode key, float seconds) { Host.HoldKey(key); Wait(seconds); Host.ReleaseKey(key); }
}
