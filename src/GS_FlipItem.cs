using UnityEngine;

// Throws an item into the cart under gravity until it lies at local height 0.
public class GS_FlipItem : MonoBehaviour {
	Vector3 velocity;
	bool flipping;

	public void StartFlip(Vector3 startVelocity) {
		velocity = startVelocity;
		flipping = true;
	}

	void Update() {
		if(!flipping) return;
		velocity.y -= 9.81f * Time.deltaTime;
		Vector3 p = transform.localPosition + velocity * Time.deltaTime;
		if(p.y <= 0) {
			p.y = 0;
			flipping = false;
		}
		transform.localPosition = p;
	}
}
