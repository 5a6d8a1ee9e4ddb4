using System.Collections.Generic;
using CnControls;
using UnityEngine;

// The shopping cart, driven over the floor (x/z) by the on-screen joystick.
public class GS_Driver : MonoBehaviour {
	public static GS_Driver instance;
	public List<GameObject> ObjectsInCart = new List<GameObject>();
	public float speed = 5;

	void Awake() {
		instance = this;
	}

	void Update() {
		Vector3 move = new Vector3(CnInputManager.GetAxis("Horizontal"), 0, CnInputManager.GetAxis("Vertical"));
		transform.position += move * speed * Time.deltaTime;
	}
}
