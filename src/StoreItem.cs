/*
 * Serializable shop entry: name, price and the item object shown.
 */
using UnityEngine;

[System.Serializable]
public class StoreItem {
	public string name;
	public float price;
	public GameObject obj;
}
