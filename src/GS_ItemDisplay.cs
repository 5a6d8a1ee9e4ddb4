using UnityEngine;

// A shelf spot: shows a copy of one unpicked item and offers its pick button when the cart arrives.
public class GS_ItemDisplay : MonoBehaviour {
	public int buttonID;
	public GameObject displayedItem;

	public void UpdateItemOnDisplay(int id, GameObject item) {
		buttonID = id;
		if(displayedItem) Destroy(displayedItem);
		displayedItem = Instantiate(item, transform.position, transform.rotation);
		displayedItem.transform.SetParent(transform);
	}

	void OnTriggerEnter(Collider other) {
		if(other.GetComponentInParent<GS_Driver>())
			HUD_GS.instance.ActivateButton(buttonID, transform.position);
	}
}
