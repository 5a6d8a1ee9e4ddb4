/*
 * Runs the grocery-store HUD through its display states: a pick phase, a walk phase with the
 * joystick, and a timed bill. In the pick phase each button shows a different random store item.
 * Activating a button records where its item is thrown from, and adding the item spawns a flipping
 * copy in the driver's cart. Once every button's item is in the cart, the store is told. The bill
 * coroutine lists the cart one line per second and deducts the total from the coins. Pay then
 * returns to the main scene or marks the grocery task complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUD_GS : MonoBehaviour {

	public HUDDisplayType currentDisplayType;
	public GameObject joystick;
	public GameObject addToCart;
	public GS_ItemDisplay[] itemDisplayTriggers;
	public GS_PickItemButton[] pickItemButtons;

	public GameObject getBilled;
	public Text billText;

	public Button billPayButton;
	/// <summary>
	/// One store-item index per pick button, with -1 meaning not yet chosen. Its length also sets
	/// how many cart objects end the pick phase.
	/// </summary>
	int[] itemIndexesForPlacingInCart;
	public StoreItem[] allStoreItems;
	/// <summary>
	/// Buttons whose item is not yet in the cart. ActivateButton and the item displays address
	/// buttons by their position in this list.
	/// </summary>
	List<GS_PickItemButton> unclickedPickItemButtons;
	public List<StoreItem> itemsPlacedInCart;

	/// <summary>
	/// Spawn point for the next thrown item, set by the activate methods with its height fixed at
	/// 2.5.
	/// </summary>
	Vector3 throwStartPos;

	public static HUD_GS instance;

	public Text coinText;
	
	void Awake() {
		itemsPlacedInCart = new List<StoreItem>();
		ChangeState(HUDDisplayType.none);
		UpdateCoinText();
	}

	public void UpdateCoinText() {
		coinText.text = "$" + UserPrefs.totalCoins;
	}

	public void ChangeState(HUDDisplayType newDisplayType) {
		currentDisplayType = newDisplayType;

		Debug.Log("Change State called:");

		// Every panel is hidden first so that only the new state's panel is shown; the none state
		// leaves all of them hidden.
		joystick.SetActive(false);
		addToCart.SetActive(false);
		getBilled.SetActive(false);

		switch(currentDisplayType) {
			case HUDDisplayType.AddToCart:
				addToCart.SetActive(true);
				UpdateItemsInPickItemArray();
				break;

			case HUDDisplayType.GetToCounter:
				joystick.SetActive(true);
				break;

			case HUDDisplayType.GetBilled:
				StartCoroutine(GetBilled());
				break;

		}
	}

	IEnumerator GetBilled() {
		float totalBill = 0;

		getBilled.SetActive(true);

		string displayText = string.Empty;

		billPayButton.gameObject.SetActive(false);

		yield return new WaitForSeconds(1);

		for(int i = 0; i < itemsPlacedInCart.Count; i++) {
			totalBill += itemsPlacedInCart[i].price;
			displayText += itemsPlacedInCart[i].name;

			// Pads each name to 12 characters so the prices line up. For example, Milk (4
			// characters) gets 8 spaces, and names of 12 or more characters get none.
			for(int j = itemsPlacedInCart[i].name.Length; j < 12; j++) {
				displayText += " ";
			}

			displayText += "$" + itemsPlacedInCart[i].price + "\n";

			yield return new WaitForSeconds(1);

			SoundManager.Instance.PlayTickSound();
			billText.text = displayText;
		}

		yield return new WaitForSeconds(1);

		SoundManager.Instance.PlayTickSound();
		displayText += "\n\nTotal Bill:       $ " + totalBill;
		billText.text = displayText;

		billPayButton.gameObject.SetActive(true);

		// Coins drop by the total cast to int, so items priced 2.5 and 3.75 (6.25 in total) deduct
		// 6.
		GameManager.Instance.AddCoins(-(int) totalBill);
	}

	void UpdateItemsInPickItemArray() {
		int maxValue = allStoreItems.Length;

		itemIndexesForPlacingInCart = new int[pickItemButtons.Length];
		
		// Free slots are marked -1 rather than left at 0, because 0 is a valid store index and
		// would block item 0 from being drawn.
		for(int i = 0; i < itemIndexesForPlacingInCart.Length; i++) {
			itemIndexesForPlacingInCart[i] = -1;
		}

		unclickedPickItemButtons = new List<GS_PickItemButton>();

		for(int i = 0; i < pickItemButtons.Length; i++) {
			// Each draw rejects indexes that are already taken, so the buttons show different
			// items. A free index exists only if there are at least as many store items as
			// buttons.
			itemIndexesForPlacingInCart[i] = GetARandomIntNotInArray(itemIndexesForPlacingInCart, maxValue);
		}

		for(int i = 0; i < pickItemButtons.Length; i++) {
			pickItemButtons[i].DisplayItem(allStoreItems[itemIndexesForPlacingInCart[i]]);
			unclickedPickItemButtons.Add(pickItemButtons[i]);
		}

		UpdateItemList();
	}

	/// <summary>
	/// Redraws from 0 to maxValue-1 until the value matches no entry of intArray.
	/// </summary>
	int GetARandomIntNotInArray(int[] intArray, int maxValue) {
		bool isRandomInIntArray = true;
		int randomValue = 0;

		while(isRandomInIntArray) {
			randomValue = Random.Range(0, maxValue);

			isRandomInIntArray = false;

			for(int i = 0; i < intArray.Length; i++) {
				if(randomValue == intArray[i]) {
					isRandomInIntArray = true;
				}
			}
		}

		return randomValue;
	}


	public void AddItemInCart(StoreItem storeItem, GS_PickItemButton itemButton) {
		itemsPlacedInCart.Add(storeItem);
		unclickedPickItemButtons.Remove(itemButton);

		GameObject item = GameObject.Instantiate(storeItem.obj);
		item.transform.SetParent(GS_Driver.instance.transform);
		GS_Driver.instance.ObjectsInCart.Add(item);
		item.transform.position = throwStartPos;
		// Random launch vector: x in -0.1..0, y in 0..0.3, z in 0..0.5.
		item.GetComponent<GS_FlipItem>().StartFlip(
			new Vector3(
				0.1f * Random.Range(0, 1.0f) - 0.1f,
				0.3f * Random.Range(0, 1.0f),
				0.5f * Random.Range(0, 1.0f)));

		if(GS_Driver.instance.ObjectsInCart.Count == itemIndexesForPlacingInCart.Length) {
			GroceryStore.instance.AddedItemsToCart();
		}

		// Displays are refreshed because removing a button shifts the list positions they were
		// given.
		UpdateItemList();
	}

	public void ActivateRandomButton(Vector3 startingPos) {
		if(unclickedPickItemButtons.Count <= 0)
			return;

		throwStartPos = startingPos;
		throwStartPos.y = 2.5f;

		unclickedPickItemButtons[Random.Range(0, unclickedPickItemButtons.Count)].ActivateButton(4.0f);
	}

	public void ActivateButton(int buttonID, Vector3 startingPos) {
		if(unclickedPickItemButtons.Count <= 0)
			return;

		throwStartPos = startingPos;
		throwStartPos.y = 2.5f;

		// buttonID is a position in the unclicked list, as handed out by UpdateItemList, not a
		// position in pickItemButtons.
		unclickedPickItemButtons[buttonID].ActivateButton(4.0f);
	}

	void UpdateItemList() {
		if(unclickedPickItemButtons.Count > 0) {
			for(int i = 0; i < itemDisplayTriggers.Length; i++) {
				// Each display draws independently, so two displays can show the same item.
				int randomID = Random.Range(0, unclickedPickItemButtons.Count);
				itemDisplayTriggers[i].UpdateItemOnDisplay(randomID, unclickedPickItemButtons[randomID].storeItem.obj);
			}
		}
	}

	public void DeactivateAllButtons() {
		foreach(GS_PickItemButton b in pickItemButtons) b.gameObject.SetActive(false);
	}

	public void onClickPauseButton () {
		if(GameManager.Instance.GetCurrentGameState() != GameManager.GameState.GAMEPLAY)
			return;
		
		// A time scale of zero also stalls the WaitForSeconds steps in the bill coroutine.
		Time.timeScale = 0;
		GameManager.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.PAUSED);
	}

	public void OnClickPaid () {
		// Refreshes the coin label after GetBilled has deducted the bill.
		instance.UpdateCoinText();
		SoundManager.Instance.Play1ShotPickAThing();

		// When the grocery task is active the scene is not changed here; the completion message
		// and a reward of 1200 are set, to be shown on the next scene change.
		if(Constants.isTaskAssigned && Constants.currentTask == TaskName.Home_GroceryStore) {
			Constants.showLevelCompleteOnSceneChange = true;
			Constants.msgLevelComplete = "Groceries you purchased will be delivered to your home.";
			Constants.rewardLevelComplete = 1200;
		} else {
			GTTSceneManager.instance.ChangeScene(SceneName.main);
		}
		
		// Disabling fires OnDisable, which clears instance.
		gameObject.SetActive(false);
	}

	void OnEnable() {
		instance = this;
	}

	void OnDisable() {
		instance = null;
	}
}
