using UnityEngine;

// Steps the grocery HUD: pick items, drive to the counter, get billed.
public class GroceryStore : MonoBehaviour {
	public static GroceryStore instance;
	public HUD_GS hud;

	void Awake() {
		instance = this;
	}

	void Start() {
		hud.DeactivateAllButtons();
		hud.ChangeState(HUDDisplayType.AddToCart);
	}

	public void AddedItemsToCart() {
		hud.ChangeState(HUDDisplayType.GetToCounter);
	}

	public void ArrivedAtCounter() {
		hud.ChangeState(HUDDisplayType.GetBilled);
	}
}
