/*
 * Exercises the town scene's gameplay through the GameTest base: each test loads a scene, looks
 * objects up by name, drives frames, time, keys and HUD clicks, then asserts on positions,
 * velocities, UI state and the log. Static helpers at the top are shared by the tests: Town skips
 * the tutorial, Board puts the person in the player car, and Progression reads the difficulty
 * values in a fixed order. Settings in UserPrefs and SystemInfo are set before Load wherever a
 * test needs them to shape the loaded scene.
 */
using System.Linq;
using CarDerby2017;
using CarDerby2017.UI;
using CnControls;
using TFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CamType = CarDerby2017.CameraType;
using State = GameManager.GameState;

public class TownTests : GameTest
{
	static HUD Hud => Get<HUD>("HUD");
	/// <summary>
	/// Uses activeInHierarchy, so an object under an inactive parent counts as off even if it is
	/// itself active.
	/// </summary>
	static bool On(string name) => Find(name).activeInHierarchy;
	static Rigidbody Body(string name) => Get<Rigidbody>(name);
	static Vector3 Pos(string name) => Find(name).transform.position;
	/// <summary>
	/// Typed as Object so Assert.Same can compare it directly with the sprites returned by
	/// Scenes.Asset.
	/// </summary>
	static Object SitSprite => Get<Image>("SitButton").sprite;
	static PersonController Player => Get<PersonController>("Player");
	static State GameState => SingeltonBase<GameManager>.Instance.GetCurrentGameState();
	/// <summary>
	/// Passes when the distance between the two points is under tol, which defaults to 0.01; the
	/// failure message shows both vectors.
	/// </summary>
	static void Near(Vector3 want, Vector3 got, float tol = 0.01f) => Assert.True((want - got).magnitude < tol, got + " not near " + want);
	/// <summary>
	/// Clicks the tutorial's skip handler, then advances one frame before the test continues, so no
	/// tutorial panel is in the way.
	/// </summary>
	static void Town() { Load("main"); Get<Tutorial>("Tutorial").OnClickSkipTutorial(); Host.Frame(); }
	// Sit button from anywhere: the person is put at the door and gets in.
	static void Board() { Town(); Hud.OnClickSit(); Wait(2); }
	static void Press(KeyCode key) => Hold(key, 0.02f);
	/// <summary>
	/// TrafficCar_EnterBoardExit asserts that EnterTrafficCarButton shows once the player is moved
	/// here.
	/// </summary>
	static void ToTrafficCarDoor() { Town(); Move("Player", -11.8f, 0, 0); }
	/// <summary>
	/// True only when every one of the three traffic components has enabled equal to the argument,
	/// so a false result means at least one differs, not that all are in the opposite state.
	/// </summary>
	static bool TrafficScriptsOn(bool on) => new MonoBehaviour[] { Get<TSSimpleCar>("TrafficCar"), Get<TSNavigation>("TrafficCar"), Get<TSTrafficAI>("TrafficCar") }.All(s => s.enabled == on);
	/// <summary>
	/// Values come back in the order player car health, enemy car health, total cars, enemies,
	/// player respawns, attack mode probability, attack player probability; the progression tests
	/// compare whole literal arrays against this order, e.g. level 2 gives {120, 100, 6, 2, 3,
	/// 0.35, 0.175}.
	/// </summary>
	static float[] Progression()
	{
		ProgressionManager p = Get<ProgressionManager>("ProgressionManager");
		return new[] { p.GetPlayerCarHealth(), p.GetEnemyCarHealth(), p.GetTotalNumOfCars(), p.GetNumOfEnemies(), p.GetNoOfPlayerRespawns(), p.GetAttackModeProbability(), p.GetAttackPlayerProbability() };
	}

	[Fact]
	public void SpawnCar_RandomUnlockedCarAtTransform()
	{
		Load("main");
		Transform at = Find("SpawnPoint").transform;
		at.rotation = Quaternion.Euler(0, 90, 0);
		GameObject car = Get<CarManager>("CarManager").GetRandomCar(at);
		Assert.Equal("Car0(Clone)", car.name);
		Near(new Vector3(5, 0, -5), car.transform.position);
		// The third argument is precision, so the yaw must equal 90 to two decimal places.
		Assert.Equal(90, car.transform.eulerAngles.y, 2);
	}

	[Fact]
	public void SpawnCar_RandomNeverGivesLockedCar()
	{
		UserPrefs.vehicleUnlockArray = new[] { false, true, false, true };
		Load("main");
		var names = Enumerable.Range(0, 30).Select(_ => Get<CarManager>("CarManager").GetRandomCar(Find("SpawnPoint").transform).name);
		// The sorted distinct names must be exactly the unlocked indexes 1 and 3: a locked car
		// never appears, and both unlocked ones show up within the 30 draws.
		Assert.Equal(new[] { "Car1(Clone)", "Car3(Clone)" }, names.Distinct().OrderBy(n => n));
	}

	[Fact]
	public void Fps_ShowsFramesPerSecond()
	{
		Load("main");
		Wait(1);
		// The label is compared as formatted text with two decimals, and it shows 50 even though
		// the target rate checked next is 60.
		Assert.Equal("FPS = 50.00", Get<Text>("FPS").text);
		Assert.Equal(60, Application.targetFrameRate);
	}

	[Fact]
	public void AnimatorTimer_CopiesGetSpeedsFrom08To12()
	{
		Load("main");
		GameObject windmill = Find("Windmill");
		// ToList forces all 20 copies to be instantiated now, before the frame runs; left lazy,
		// they would only be created while the assertions enumerate them.
		var speeds = Enumerable.Range(0, 20).Select(_ => Object.Instantiate(windmill).GetComponent<Animator>()).ToList();
		Host.Frame();
		Assert.All(speeds, a => Assert.InRange(a.speed, 0.8f, 1.2f));
		// Both bounds are needed: speeds must spread below 0.9 and above 1.1, not merely sit
		// inside the range at a single value.
		Assert.True(speeds.Min(a => a.speed) < 0.9f && speeds.Max(a => a.speed) > 1.1f);
	}

	[Fact]
	public void Nitro_AcceleratesWhileHeld_ImpulseOnPress()
	{
		Board();
		Rigidbody rb = Body("PlayerCar");
		Hold(KeyCode.N, 1);
		float v = rb.velocity.z;
		Assert.InRange(v, 8.5f, 9.5f); // 0.2 a step less rolling 0.02
		Assert.True(Pos("PlayerCar").z > 3);
		Get<VehicleNitro>("PlayerCar").mode = VehicleNitro.Mode.Impulse;
		Press(KeyCode.N);
		// In impulse mode one press adds just under 10 to forward speed.
		Assert.InRange(rb.velocity.z - v, 9.9f, 10f);
	}

	[Fact]
	public void Nitro_ImpulseCapCheckedBeforeBoost()
	{
		Board();
		Get<VehicleNitro>("PlayerCar").mode = VehicleNitro.Mode.Impulse;
		Rigidbody rb = Body("PlayerCar");
		rb.velocity = new Vector3(0, 0, 45);
		Press(KeyCode.N);
		float v = rb.velocity.z;
		// From 45 the first impulse lands at 54.9 to 55, about 10 more.
		Assert.InRange(v, 54.9f, 55f);
		Press(KeyCode.N);
		// Starting near 55, the second press must add nothing, so the speed can only have fallen.
		Assert.True(rb.velocity.z < v);
	}

	[Fact]
	public void Singleton_FindsSceneOneOrCreatesOne()
	{
		// Found by the getter before its own Awake has run, the scene's one stays.
		GameObject early = new GameObject("EarlyMenus");
		// Deactivated first so that neither component runs Awake while being added; both Awakes
		// run when the object is activated.
		early.SetActive(false);
		early.AddComponent<ReadsMenusInAwake>();
		SubMenusManager menus = early.AddComponent<SubMenusManager>();
		early.SetActive(true);
		Host.Frame();
		// Unity's bool conversion is false for a destroyed object, so this proves the scene's
		// instance survived its own Awake.
		Assert.True(menus);
		Assert.Same(menus, SingeltonBase<SubMenusManager>.Instance);

		Load("main");
		Assert.Same(Get<SubMenusManager>("SubMenusManager"), SingeltonBase<SubMenusManager>.Instance);
		Load("rings");
		SubMenusManager made = SingeltonBase<SubMenusManager>.Instance;
		Assert.True(made);
		// In the "rings" scene, Instance must hand back an object flagged HideAndDontSave, and a
		// second access must return that same object.
		Assert.Equal(HideFlags.HideAndDontSave, made.gameObject.hideFlags);
		Assert.Same(made, SingeltonBase<SubMenusManager>.Instance);
	}

	[Fact]
	public void Singleton_SecondCopyDestroysItsGameObject()
	{
		Load("main");
		GameObject copy = Object.Instantiate(Find("GameManager"));
		// The copy still exists straight after Instantiate; Unity's Destroy takes effect only at
		// the end of the frame, hence the Host.Frame before checking it is gone.
		Assert.True(copy);
		Host.Frame();
		Assert.False(copy);
		Assert.True(Find("GameManager"));
		// The original keeps the singleton slot after the copy removes itself.
		Assert.Same(Get<GameManager>("GameManager"), SingeltonBase<GameManager>.Instance);
	}

	// Another scene script that reads the singleton in its own Awake, which may run first.
	class ReadsMenusInAwake : MonoBehaviour { void Awake() => _ = SingeltonBase<SubMenusManager>.Instance; }

	/// <summary>
	/// Shared check for the state once no tutorial runs: no Tutorial object, HUD, joystick and
	/// camera path shown, and the camera giving a round view.
	/// </summary>
	static void AssertRoundView()
	{
		Assert.Null(Find("Tutorial"));
		Assert.True(On("HUD") && On("Joystick") && On("CameraPath"));
		Assert.Equal(CamType.GivingRoundView, Get<CameraController>("MainCamera").cameraType);
	}

	[Fact]
	public void Tutorial_HintsOnEpisode1Levels1To3_SkipOrOtherLevelsGiveRoundView()
	{
		// Indexed by level - 1, so levels 1 to 3 of episode 1 each have their own hint.
		string[] hints = { "Destroy enemy car to complete the level!", "Find closest car and press enter button!", "Switch your car when health is low!" };
		for (int level = 1; level <= 3; level++)
		{
			UserPrefs.currentLevel = level;
			Load("main");
			Assert.Equal(hints[level - 1], Get<UILabel>("TutorialPanel").text);
			Assert.True(On("TutorialPanel"));
			Assert.False(On("HUD") || On("Joystick") || On("CameraPath"));
			Assert.Equal(CamType.Idle, Get<CameraController>("MainCamera").cameraType);
		}
		// Skipping while level 3 is loaded must give the same round view as levels with no
		// tutorial.
		Get<Tutorial>("Tutorial").OnClickSkipTutorial();
		Host.Frame();
		AssertRoundView();
		UserPrefs.currentLevel = 4;
		Load("main");
		AssertRoundView();
		// The chained assignment sets both values to 2, so level 2 of episode 2 expects no hints
		// even though level 2 of episode 1 shows one.
		UserPrefs.currentLevel = UserPrefs.currentEpisode = 2;
		Load("main");
		AssertRoundView();
	}

	[Fact]
	public void RigidbodyImpulse_KeyEHopsTheCar()
	{
		Board();
		float start = Pos("PlayerCar").y;
		Press(KeyCode.E);
		// The third argument is precision: the upward velocity must be 6 to three decimals right
		// after the key press.
		Assert.Equal(6, Body("PlayerCar").velocity.y, 3);
		Wait(0.3f);
		Assert.True(Pos("PlayerCar").y > start + 1);
		Wait(2);
		// After 2 seconds the car is expected back at exactly its starting height and at rest
		// vertically.
		Assert.Equal(start, Pos("PlayerCar").y);
		Assert.Equal(0, Body("PlayerCar").velocity.y);
	}

	[Fact]
	public void GroundMaterial_LookupByPhysicMaterial()
	{
		Load("main");
		EVP.GroundMaterialManager m = Get<EVP.GroundMaterialManager>("GroundMaterials");
		Assert.Equal(EVP.GroundMaterial.SurfaceType.Hard, m.GetGroundMaterial((PhysicMaterial)Scenes.Asset("Asphalt")).surfaceType);
		EVP.GroundMaterial grass = m.GetGroundMaterial((PhysicMaterial)Scenes.Asset("Grass"));
		Assert.Equal(EVP.GroundMaterial.SurfaceType.Soft, grass.surfaceType);
		Assert.Equal(0.6f, grass.grip);
		// An unlisted material and a null argument both give null rather than a default entry.
		Assert.Null(m.GetGroundMaterial(new PhysicMaterial()));
		Assert.Null(m.GetGroundMaterial(null));
	}

	[Fact]
	public void TrafficCar_EnterBoardExit()
	{
		ToTrafficCarDoor();
		Assert.True(On("EnterTrafficCarButton"));
		Hud.OnClickEnterTrafficCar();
		Host.Frame();
		Assert.True(TrafficScriptsOn(false));
		Assert.True(On("CarControls") && On("ExitTrafficCarButton"));
		Assert.False(On("Joystick"));
		Hud.OnClickExitTrafficCar();
		Wait(1);
		Assert.True(TrafficScriptsOn(true));
		Assert.True(On("Joystick"));
		Assert.False(On("CarControls") || On("EnterTrafficCarButton") || On("ExitTrafficCarButton"));
		Near(Pos("TrafficInOut"), Pos("Player"));
		// After exiting, the left door's yaw must be 55 degrees to one decimal place.
		Assert.Equal(55, Find("TrafficLeftDoor").transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void TrafficCar_ExitButtonOnlyBelowSquaredSpeed5()
	{
		ToTrafficCarDoor();
		Hud.OnClickEnterTrafficCar();
		Rigidbody rb = Body("TrafficCar");
		// Each pair is a forward speed and whether the exit button should show; 2.25 and 2.2 fall
		// on either side of a squared speed of 5.
		foreach ((float speed, bool shown) in new[] { (0f, true), (2.25f, false), (2.2f, true) })
		{
			rb.velocity = new Vector3(0, 0, speed); // 2.25² = 5.06, 2.2² = 4.84
			Host.Frame();
			Assert.Equal(shown, On("ExitTrafficCarButton"));
		}
	}

	[Fact]
	public void LevelEnd_CompleteZoneEndsLevelAfterOneSecond()
	{
		Board();
		Move("PlayerCar", 0, 0, 40);
		// The log must hold this line as soon as the car is moved into the zone, while the HUD
		// stays up until a second has passed.
		Assert.Contains("Error: Complete", log);
		Assert.True(On("HUD"));
		Wait(1);
		Assert.False(On("HUD"));
		Assert.True(Body("PlayerCar").isKinematic);
		// Ending the level hides the HUD and makes the car kinematic, but the game state stays
		// GAMEPLAY.
		Assert.Equal(State.GAMEPLAY, GameState);
	}

	[Fact]
	public void LevelEnd_FirstOutcomeWinsUntilRevive()
	{
		// Uses Town rather than Board, so the player car is moved without anyone driving it.
		Town();
		Move("PlayerCar", 15, 0, 40);
		Move("PlayerCar", 30, 0, 40); // out of time, too late
		Wait(1.5f);
		// The first move decides the outcome, CRASHED, and the second move does not replace it.
		Assert.Equal(State.CRASHED, GameState);
		Assert.Contains("Sound: LevelFail", log);
		Assert.False(On("HUD"));
		Get<WheelControllerGenericNew>("PlayerCar").Revive();
		Wait(0.5f);
		Assert.Equal(State.GAMEPLAY, GameState);
		Assert.True(On("HUD"));
		Assert.False(Body("PlayerCar").isKinematic);
		// The car goes to z = 0 first, so that it arrives at (30, 0, 40) again from outside.
		Move("PlayerCar", 30, 0, 0);
		Move("PlayerCar", 30, 0, 40);
		Wait(1.5f);
		Assert.Equal(State.LEVELOUTOFTIME, GameState);
	}

	[Fact]
	public void WalkRunToggle_WalkingHalvesJoystick()
	{
		Town();
		Toggle run = Get<Toggle>("RunToggle");
		Assert.False(run.isOn);
		CnInputManager.SetAxis("Vertical", 1);
		Wait(1);
		// With the toggle off, one second of full vertical input moves the player 1 unit along z.
		Assert.Equal(1, Pos("Player").z, 2);
		run.isOn = true;
		// UpdateToggle is called by hand after isOn changes, before the speed is measured again.
		Get<HUD_WalkRunToggle>("WalkRunToggle").UpdateToggle();
		Wait(1);
		// With run on, the same second of input covers 3 units.
		Assert.Equal(3, Pos("Player").z, 2);
	}

	[Fact]
	public void CarForSale_PriceShown_PopupOnEntering_BuySpawnsAndSaves()
	{
		UserPrefs.totalCoins = 500;
		Town();
		Assert.Equal("500", Get<TextMesh>("BuyBoard").text);
		Move("Player", 0, 0, -10);
		Assert.True(On("BuyPopup"));
		Assert.Equal("$500", Get<Text>("BuyPrice").text);
		Hud.OnClickBuy();
		Host.Frame();
		Assert.Equal(0, UserPrefs.totalCoins);
		// The -1 default means a missing key fails this check, so the saved value itself must be
		// 0.
		Assert.Equal(0, PlayerPrefs.GetInt("totalCoins", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("vehicleUnlock1"));
		Assert.False(On("BuyPopup") || On("CarForSale"));
		Near(new Vector3(0, 1, -10), Pos("Car1(Clone)"));
		Assert.Contains("GameAnalytics design event: CarUnlocked:Vehicle1Unlocked", log);
		// Reloading checks that the purchase persists and the sale object stays hidden.
		Load("main");
		Assert.False(On("CarForSale")); // owned now
	}

	[Fact]
	public void CarForSale_RefusedWithoutEnoughCoins()
	{
		// One coin below the 500 price shown in the buy test.
		UserPrefs.totalCoins = 499;
		Town();
		Move("Player", 0, 0, -10);
		Hud.OnClickBuy();
		Host.Frame();
		Assert.Equal("Not enough coins", Get<Text>("BuyMessage").text);
		Assert.Equal(499, UserPrefs.totalCoins);
		Assert.False(UserPrefs.vehicleUnlockArray[1]);
		// HasKey proves nothing was written at all, not only that the stored value is false.
		Assert.False(PlayerPrefs.HasKey("vehicleUnlock1"));
		Assert.True(On("BuyPopup") && On("CarForSale"));
		Assert.Null(Find("Car1(Clone)"));
	}

	[Fact]
	public void NpcWalk_ReachesCheckpointsInOrder()
	{
		Load("main");
		// reached[i] holds the first frame on which the NPC is within a squared distance of 0.1,
		// about 0.32 units, of Checkpoint i+1; 0 means not yet reached.
		int[] reached = new int[3];
		for (int f = 1; f <= 600; f++)
		{
			Host.Frame();
			for (int i = 0; i < 3; i++)
				if (reached[i] == 0 && (Pos("Checkpoint" + (i + 1)) - Pos("NPC")).sqrMagnitude <= 0.1f) reached[i] = f;
		}
		// Strict ordering with reached[0] > 0 requires all three checkpoints, each on a later
		// frame than the one before.
		Assert.True(0 < reached[0] && reached[0] < reached[1] && reached[1] < reached[2], string.Join(",", reached));
		Vector3 end = Pos("NPC");
		Wait(1);
		// After the last checkpoint the NPC must stand still.
		Assert.Equal(end, Pos("NPC"));
	}

	[Fact]
	public void Person_WalksToDoor_SitsIn_Drives_GetsOut()
	{
		Town();
		Move("Player", 6, 0, 0);
		CnInputManager.SetAxis("Horizontal", 1);
		Wait(1.5f);
		CnInputManager.SetAxis("Horizontal", 0);
		// The sit button's sprite goes through a set sequence: enter on foot, exit once seated,
		// stop while the car moves, and exit again once it has stopped.
		Assert.Same(Scenes.Asset("EnterSprite"), SitSprite);
		Hud.OnClickSit();
		Wait(0.5f);
		// Half a second after the click the person is Busy, and Drive is reached by two seconds
		// in.
		Assert.Equal(PersonMode.Busy, Player.personMode);
		Wait(1.5f);
		Assert.Equal(PersonMode.Drive, Player.personMode);
		Assert.Same(Find("PlayerCar").transform, Find("Player").transform.parent);
		Assert.True(On("CarControls"));
		Assert.False(On("Joystick"));
		Assert.Same(Scenes.Asset("ExitSprite"), SitSprite);
		Hold(KeyCode.W, 1);
		Assert.True(Pos("PlayerCar").z > 2);
		Assert.Same(Scenes.Asset("StopSprite"), SitSprite);
		Wait(8); // rolls to a stop
		Assert.Same(Scenes.Asset("ExitSprite"), SitSprite);
		Hud.OnClickSit();
		Assert.False(On("SitButton"));
		Wait(1.5f);
		Assert.Equal(PersonMode.FreeWalk, Player.personMode);
		Assert.Null(Find("Player").transform.parent);
		Assert.True(On("Joystick") && On("SitButton"));
		Assert.False(On("CarControls"));
		Assert.True(Body("PlayerCar").isKinematic);
		// Each tutorial event is logged exactly once across the whole enter and exit.
		Assert.Single(log, l => l.EndsWith("Tutorial:EnterCar"));
		Assert.Single(log, l => l.EndsWith("Tutorial:ExitCar"));
	}

	[Fact]
	public void AiWalk_RoundTheNearerEndToTheDoor_GetsIn()
	{
		Load("main");
		Transform front = Find("AICarFront").transform, back = Find("AICarBack").transform;
		Get<NavMeshController>("AIPerson").AssignTarget(Find("AICarBeforeDoor").transform, front, back);
		// 99 is only a starting value large enough to be replaced by the first measured distance.
		float nearBack = 99, nearFront = 99;
		for (int f = 0; f < 400; f++)
		{
			Host.Frame();
			nearBack = Mathf.Min(nearBack, (Pos("AIPerson") - back.position).magnitude);
			nearFront = Mathf.Min(nearFront, (Pos("AIPerson") - front.position).magnitude);
		}
		// The person must pass within 0.5 of the back end while never coming within 2 of the
		// front.
		Assert.True(nearBack < 0.5f && nearFront > 2, nearBack + " " + nearFront);
		Assert.Equal(PersonMode.Drive, Get<PersonController>("AIPerson").personMode);
		Assert.Same(Find("AICar").transform, Find("AIPerson").transform.parent);
	}

	[Fact]
	public void Progression_ValuesByLevel_SystemInfoSentOnStart()
	{
		UserPrefs.currentLevel = 2;
		Load("main");
		Assert.Contains("GameAnalytics design event: SystemInfo:systemMemorySize = 4096", log);
		Assert.Contains("GameAnalytics design event: SystemInfo:graphicsMemorySize = 0", log);
		Assert.Contains("GameAnalytics design event: SystemInfo:graphicsMultiThreaded = 0", log);
		// These are level 2's values with the memory size reported above.
		Assert.Equal(new[] { 120f, 100, 6, 2, 3, 0.35f, 0.175f }, Progression());
	}

	[Fact]
	public void Progression_LowEndTableOnlyBelow1900MbForLevelsItHolds()
	{
		UserPrefs.currentLevel = 2;
		// 1899 MB is just under the 1900 threshold in the test's name.
		SystemInfo.systemMemorySize = 1899;
		Load("main");
		Assert.Equal(new[] { 100f, 80, 4, 1, 3, 0.2f, 0.1f }, Progression());
		SystemInfo.systemMemorySize = 1900;
		// SystemInfo changes without a reload and the values change with it, so the getters are
		// expected to read memory size on every call.
		Assert.Equal(new[] { 120f, 100, 6, 2, 3, 0.35f, 0.175f }, Progression());
		SystemInfo.systemMemorySize = 1899;
		UserPrefs.currentLevel = 3;
		// With 1899 MB, level 3 still expects {150, 130, 8, 3, 2, 0.5, 0.25}, not a low-end set of
		// values.
		Assert.Equal(new[] { 150f, 130, 8, 3, 2, 0.5f, 0.25f }, Progression());
	}
}
