/*
 * Scene tests for the rings course, the grocery store, the bar and the home visit, each driving
 * the game only through GameTest's helpers: load a scene, place an object and run one frame so its
 * triggers fire, or let simulated seconds pass. Assertions read back whether objects are active,
 * the contents of UI Text objects, the ring materials, the static session state in UserPrefs and
 * Constants, saved PlayerPrefs values and the log lines the base class captures. That state is
 * static and shared between tests, so each test depends on the base constructor's reset and on
 * tests running one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlacesTests : GameTest
{
	/// <summary>
	/// Uses activeInHierarchy, so an object whose parent is inactive also counts as inactive.
	/// </summary>
	static bool Active(string name) => Find(name).activeInHierarchy;
	static string Text(string name) => Get<Text>(name).text;
	/// <summary>
	/// For example, i = 2 reads the material of the renderer on "Ring2Mesh".
	/// </summary>
	static Material RingMat(int i) => Get<MeshRenderer>("Ring" + i + "Mesh").material;
	static HUD_GS Hud => Get<HUD_GS>("GroceryHUD");
	static HouseHudScript Home => Get<HouseHudScript>("Home_HUD");

	[Fact]
	public void RingCourse_RingsInOrder_CurrentGreen_AllCollected()
	{
		Load("rings");
		Material green = (Material)Scenes.Asset("GreenRing");
		Assert.Same(green, RingMat(1));
		// Ring i is expected at z = 10·i, so the car goes to z 10, 20, 30 and 40; after the fourth
		// ring, "Finish" is the object that appears instead of a next ring.
		for (int i = 1; i <= 4; i++)
		{
			Assert.False(RingsManager.isAllRingsCollected);
			Move("PlayerCar", 0, 0, 10 * i);
			Assert.False(Active("Ring" + i));
			Assert.True(Active(i < 4 ? "Ring" + (i + 1) : "Finish"));
			if (i < 4) Assert.Same(green, RingMat(i + 1));
		}
		Assert.True(RingsManager.isAllRingsCollected);
	}

	[Fact]
	public void RingCourse_OutOfOrderRingIgnored()
	{
		Load("rings");
		// Reports Ring3 as passed before rings 1 and 2, then makes sure Ring3 is active, so the
		// drive-through at z 30 reaches its trigger; the current ring must stay Ring1, and Ring3
		// must not turn green.
		Get<RingsManager>("RingsManager").NextRing(Find("Ring3").GetInstanceID());
		Find("Ring3").SetActive(true);
		Move("PlayerCar", 0, 0, 30);
		Assert.True(Active("Ring1"));
		Assert.False(Active("Ring2"));
		Assert.NotSame(Scenes.Asset("GreenRing"), RingMat(3));
		// A normal drive through ring 1 at z 10 still advances the course afterwards.
		Move("PlayerCar", 0, 0, 10);
		Assert.False(Active("Ring1"));
		Assert.True(Active("Ring2"));
	}

	[Fact]
	public void RingCourse_TrafficCarAtMarkerAfter055s()
	{
		Load("rings");
		// No car exists at 0.5 s and one exists at 0.56 s, which places the spawn between the two
		// times.
		Wait(0.5f);
		Assert.Null(Find("ShellyPath(Clone)"));
		Wait(0.06f);
		Transform car = Find("ShellyPath(Clone)").transform;
		Assert.Equal(new Vector3(10, 0, 10), car.position);
		// The last argument is a precision of 2 decimal places for the yaw of 90 degrees.
		Assert.Equal(90, car.eulerAngles.y, 2);
		Assert.Null(Find("Mercedes_Benz(Clone)"));
	}

	/// <summary>
	/// Vehicle 1 at level 1 and vehicle 0 at level 9 must both get the Mercedes at the same marker,
	/// and no ShellyPath car.
	/// </summary>
	[Theory]
	[InlineData(1, 1)]
	[InlineData(0, 9)]
	public void RingCourse_OddVehicleOrLevel9_GetsMercedes(int vehicle, int level)
	{
		UserPrefs.currentVehicle = vehicle;
		UserPrefs.currentLevel = level;
		Load("rings");
		Wait(0.6f);
		Assert.Equal(new Vector3(10, 0, 10), Find("Mercedes_Benz(Clone)").transform.position);
		Assert.Null(Find("ShellyPath(Clone)"));
	}

	/// <summary>
	/// Reads the labels of PickButton1Text, PickButton2Text and PickButton3Text, in that order.
	/// </summary>
	static string[] Labels() => Enumerable.Range(1, 3).Select(i => Text("PickButton" + i + "Text")).ToArray();

	[Fact]
	public void Grocery_PickAll_Bill_Charge_Pay_BackToMain()
	{
		UserPrefs.totalCoins = 100;
		Load("grocery");
		Assert.Equal("$100", Text("CoinText"));
		Assert.Equal(3, Labels().Distinct().Count());
		Assert.All(Hud.itemDisplayTriggers, d => Assert.NotNull(d.displayedItem));
		Assert.False(Active("GSJoystick"));
		for (int n = 0; n < 3; n++)
		{
			// Going back to z 0 before z 5 makes each round a fresh arrival at the pick spot.
			Move("Cart", 0, 0, 0);
			Move("Cart", 0, 0, 5);
			// Single throws unless exactly one pick button is active.
			GS_PickItemButton b = Hud.pickItemButtons.Single(p => p.gameObject.activeInHierarchy);
			b.OnClickPickItem();
			Host.Frame();
			Assert.False(b.gameObject.activeSelf);
			Assert.Equal(n + 1, GS_Driver.instance.ObjectsInCart.Count);
			Assert.Same(b.storeItem, Hud.itemsPlacedInCart[n]);
		}
		Assert.False(Active("AddToCart"));
		Assert.True(Active("GSJoystick"));
		CnInputManager.SetAxis("Vertical", 1);
		Wait(2);
		CnInputManager.SetAxis("Vertical", 0);
		Assert.True(Active("GetBilled"));
		Wait(5);
		Assert.True(Active("PayButton"));
		string bill = Text("BillText");
		float total = Hud.itemsPlacedInCart.Sum(i => i.price);
		// PadRight(12) pads the name to 12 characters, so "Milk" is followed by 8 spaces.
		foreach (StoreItem i in Hud.itemsPlacedInCart) Assert.Contains(i.name.PadRight(12) + "$" + i.price + "\n", bill);
		Assert.EndsWith("Total Bill:       $ " + total, bill);
		// The charge truncates the total, for example 7.75 costs 7 coins.
		Assert.Equal(100 - (int)total, UserPrefs.totalCoins);
		Assert.Equal(UserPrefs.totalCoins, PlayerPrefs.GetInt("totalCoins"));
		Hud.OnClickPaid();
		Host.Frame();
		Assert.Equal("main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Grocery_Bill_TruncatesTotal_PadsNamesTo12_PayOnlyAtEnd()
	{
		UserPrefs.totalCoins = 100;
		Load("grocery");
		// Swaps in three known items, so the bill text can be compared exactly.
		Hud.itemsPlacedInCart = new List<StoreItem> {
			new StoreItem { name = "Milk", price = 3.5f }, new StoreItem { name = "Bread", price = 2.75f }, new StoreItem { name = "Orange Juice", price = 1.5f } };
		Move("Cart", 0, 0, 15);
		// The bill is not ready after 4.9 s and is ready after 5.1 s, and the coins stay untouched
		// until then.
		Wait(4.9f);
		Assert.False(Active("PayButton"));
		Assert.Equal(100, UserPrefs.totalCoins);
		Wait(0.2f);
		// "Orange Juice" is exactly 12 characters, so it gets no padding; the total 3.5 + 2.75 +
		// 1.5 = 7.75 is charged as 7, which leaves 93.
		Assert.Equal("Milk        $3.5\nBread       $2.75\nOrange Juice$1.5\n\n\nTotal Bill:       $ 7.75", Text("BillText"));
		Assert.True(Active("PayButton"));
		Assert.Equal(93, UserPrefs.totalCoins);
	}

	[Fact]
	public void Grocery_PickButtonsNeverShareAnItem_AndAnyItemCanBeOffered()
	{
		var seen = new HashSet<string>();
		// Over 30 seeds every load must show three different items, and the union of all labels
		// seen must come to exactly 5 names.
		for (int seed = 1; seed <= 30; seed++)
		{
			Random.InitState(seed);
			Load("grocery");
			string[] l = Labels();
			Assert.Equal(3, l.Distinct().Count());
			seen.UnionWith(l);
		}
		Assert.Equal(5, seen.Count);
	}

	[Fact]
	public void Grocery_PayWithGroceryTask_ShowsMessage_StaysInStore()
	{
		// With the grocery task active, paying keeps the grocery scene and sets up the
		// level-complete message and reward instead of going to main.
		Load("grocery");
		Constants.isTaskAssigned = true;
		Constants.currentTask = TaskName.Home_GroceryStore;
		Hud.OnClickPaid();
		Host.Frame();
		Assert.Equal("grocery", SceneManager.GetActiveScene().name);
		Assert.Equal("Groceries you purchased will be delivered to your home.", Constants.msgLevelComplete);
		Assert.Equal(1200, Constants.rewardLevelComplete);
		Assert.True(Constants.showLevelCompleteOnSceneChange);
		Assert.False(Active("GroceryHUD"));
	}

	[Fact]
	public void Pause_DuringGameplay_FreezesTime()
	{
		Load("grocery");
		Hud.onClickPauseButton();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(GameManager.GameState.PAUSED, GameManager.Instance.GetCurrentGameState());
	}

	[Fact]
	public void Pause_IgnoredWhenNotInGameplay()
	{
		Load("grocery");
		// In any state other than gameplay, for example CRASHED, the pause button must change
		// neither timeScale nor the state.
		GameManager.Instance.ChangeState(GameManager.GameState.CRASHED);
		Hud.onClickPauseButton();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameManager.GameState.CRASHED, GameManager.Instance.GetCurrentGameState());
	}

	/// <summary>
	/// The alpha of FadeImage: 1 while the screen is covered and 0 when it is clear.
	/// </summary>
	static float Fade => Get<Image>("FadeImage").color.a;

	[Fact]
	public void BarJob_StartsAfterFade()
	{
		Load("bar");
		Move("Player", 0, 0, 5);
		// Entering at z 5 starts a fade: fully covered and no panel at 1.9 s, panel open at 2.1 s,
		// clear again at 3.1 s.
		Wait(1.9f);
		Assert.Equal(1, Fade);
		Assert.False(Active("JobPanel"));
		Wait(0.2f);
		Assert.True(Active("JobPanel"));
		Wait(1);
		Assert.Equal(0, Fade);
	}

	[Fact]
	public void BarJob_SecondEntryDoesNotStartItAgain()
	{
		Load("bar");
		Move("Player", 0, 0, 5);
		Wait(3.2f);
		// Leaving and coming back after the job has started must not cover the screen again.
		Move("Player", 0, 0, 0);
		Move("Player", 0, 0, 5);
		Wait(1);
		Assert.Equal(0, Fade);
	}

	// Walks into the job trigger; the offer opens after the 2 s fade.
	static void Offer(int roundRobin, bool arrivalShown)
	{
		// Both values are set before Load, so they are in place when the home scene starts.
		UserPrefs.RoundRobin = roundRobin;
		UserPrefs.arrivalShown = arrivalShown;
		Load("home");
		Move("Player", 0, 0, 5);
		Wait(2);
	}

	[Fact]
	public void Home_FirstArrival_AcceptWork_TaskDeadlineHintCharacters()
	{
		// A first arrival offers entry 0 of Home_TaskAssign with only an Accept choice, and hides
		// the player during the dialogue.
		UserPrefs.arrivalShown = false;
		Load("home");
		Assert.False(Active("ExitTrigger"));
		Assert.True(Active("WifeGuide"));
		Move("Player", 0, 0, 5);
		Wait(2);
		Assert.Equal(ConstantTexts.Home_TaskAssign[0], Text("DialogueText"));
		Assert.Equal("Accept", Text("NextButtonText"));
		Assert.False(Active("RejectButton"));
		Assert.False(Active("Player"));
		Home.OnClickDialogueNextButton();
		Assert.Equal(ConstantTexts.Home_PlayerAcceptReply[0], Text("DialogueText"));
		Wait(2);
		Assert.Equal(TaskName.Home_WifeToWork, Constants.currentTask);
		Assert.True(Constants.isTaskAssigned);
		// The deadline is 300 s from now, within 0.1 s; RoundRobin moves from 0 to 1 and is saved
		// with arrivalShown.
		Assert.Equal(Time.time + 300, Constants.endTimeForActiveTask, 0.1f);
		Assert.Equal(ConstantTexts.Home_Hints_OnTaskAssign[0], Text("TopText"));
		Assert.True(Active("TopText"));
		Assert.Contains("GameAnalytics design event: Accept:TaskAssignHome_WifeToWork", log);
		Assert.Equal(1, PlayerPrefs.GetInt("RoundRobin"));
		Assert.Equal(1, PlayerPrefs.GetInt("arrivalShown"));
		Assert.True(Active("ExitTrigger"));
		// Two seconds later, the following wife takes the place of the standing wife.
		Wait(2);
		Assert.False(Active("Wife"));
		Assert.True(Active("FollowingWife"));
		Assert.True(Active("Player"));
		Assert.True(Active("OutsideGuide"));
	}

	[Fact]
	public void Home_Decline_NoTask_NextOfferInSameVisit()
	{
		// Offer 1 shows a reject button; declining still moves RoundRobin from 1 to 2, so the next
		// entry in the same visit offers entry 2.
		Offer(1, true);
		Assert.True(Active("ExitTrigger"));
		Assert.Equal(ConstantTexts.Home_TaskAssign[1], Text("DialogueText"));
		Assert.True(Active("RejectButton"));
		Home.OnClickWifeRejectButton();
		Assert.Equal(ConstantTexts.Home_PlayerRejectReply[1], Text("DialogueText"));
		Assert.Contains("GameAnalytics design event: DeclineButtonPress:TaskHome_WifeToDanceClub", log);
		Wait(4);
		Assert.Equal(2, PlayerPrefs.GetInt("RoundRobin"));
		Assert.False(Constants.isTaskAssigned);
		Assert.Equal(TaskName.None, Constants.currentTask);
		Assert.True(Active("Wife"));
		Assert.True(Active("Player"));
		Assert.True(Active("JobTrigger"));
		Move("Player", 0, 0, 5);
		Wait(2);
		Assert.Equal(ConstantTexts.Home_TaskAssign[2], Text("DialogueText"));
		Assert.True(Active("NextButton"));
		Assert.Equal("Accept", Text("NextButtonText"));
	}

	[Fact]
	public void Home_AcceptRestaurant_RoundRobinWraps4To0_FamilyLeaves()
	{
		// Accepting offer 4 saves RoundRobin as 0 and sets a deadline 598 s away; the whole family
		// is hidden and replaced by its following versions.
		Offer(4, true);
		Home.OnClickDialogueNextButton();
		Wait(4);
		Assert.Equal(0, PlayerPrefs.GetInt("RoundRobin"));
		Assert.Equal(TaskName.Home_FamilyToRestaurant, Constants.currentTask);
		Assert.Equal(Time.time + 598, Constants.endTimeForActiveTask, 0.1f);
		foreach (string n in new[] { "Wife", "Daughter1", "Boy1", "Daughter2", "Boy2", "SchoolBag1" }) Assert.False(Active(n));
		foreach (string n in new[] { "FollowingWife", "FollowingDaughter", "FollowingBoy" }) Assert.True(Active(n));
	}

	[Fact]
	public void TaskClock_DropsExpiredTask_NotOneInTime_NorAFinishedOne()
	{
		Load("home");
		Constants.isTaskAssigned = true;
		Constants.currentTask = TaskName.Home_GroceryStore;
		Constants.endTimeForActiveTask = Time.time + 1;
		// A deadline 1 s away is still running at 0.9 s and has expired by 1.1 s, which clears the
		// task and shows the message.
		GTTSceneManager.instance.ActivityStart();
		Wait(0.9f);
		Assert.True(Constants.isTaskAssigned);
		Assert.Equal(TaskName.Home_GroceryStore, Constants.currentTask);
		Wait(0.2f);
		Assert.False(Constants.isTaskAssigned);
		Assert.Equal(TaskName.None, Constants.currentTask);
		Assert.Equal("Time is up! The task has been cancelled.", Text("TopText"));
		Get<Text>("TopText").text = "";
		Constants.isTaskAssigned = true;
		Constants.endTimeForActiveTask = Time.time + 1;
		GTTSceneManager.instance.ActivityStart();
		Wait(0.5f);
		// A task ended before its deadline must leave TopText empty once the deadline has passed.
		Constants.isTaskAssigned = false;
		Wait(1);
		Assert.Equal("", Text("TopText"));
	}
}
