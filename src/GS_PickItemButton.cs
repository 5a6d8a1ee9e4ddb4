using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A pick button: shown for a few seconds when the cart reaches a shelf; a click throws its item in the cart.
public class GS_PickItemButton : MonoBehaviour {
	public StoreItem storeItem;
	public Text label;

	public void DisplayItem(StoreItem item) {
		storeItem = item;
		label.text = item.name + " $" + item.price;
	}

	public void ActivateButton(float seconds) {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(HideAfter(seconds));
	}

	IEnumerator HideAfter(float seconds) {
		yield return new WaitForSeconds(seconds);
		gameObject.SetActive(false);
	}

	public void OnClickPickItem() {
		StopAllCoroutines();
		HUD_GS.instance.AddItemInCart(storeItem, this);
		gameObject.SetActive(false);
	}
}
