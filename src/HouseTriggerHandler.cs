using UnityEngine;

// The home scene's job triggers, characters, talk cameras and talking animators.
public class HouseTriggerHandler : MonoBehaviour {
	public GameObject[] jobTriggers;
	public GameObject wife;
	public GameObject[] kids;
	public GameObject talkingPlayer;
	public Camera[] talkCameras;
	public Animator wifeAnimator, playerAnimator;
	Camera mainCamera;

	public void SetTriggers(bool on) {
		foreach(GameObject t in jobTriggers) t.SetActive(on);
	}

	public void SetWife(bool on) {
		wife.SetActive(on);
	}

	public void SetKids(bool on) {
		foreach(GameObject k in kids) k.SetActive(on);
	}

	public void SetTalkingPlayer(bool on) {
		talkingPlayer.SetActive(on);
	}

	// Talk cameras on and the main camera off, or back.
	public void SetCameras(bool on) {
		if(on && Camera.main) mainCamera = Camera.main;
		if(mainCamera) mainCamera.enabled = !on;
		foreach(Camera c in talkCameras) c.enabled = on;
	}

	public void SetWifeAnimator(bool on) {
		wifeAnimator.SetBool("Talking", on);
	}

	public void SetPlayerAnimator(bool on) {
		playerAnimator.SetBool("Talking", on);
	}

	// Colliders off and on again, so the next overlap fires OnTriggerEnter again.
	public void resetTrigger() {
		foreach(GameObject t in jobTriggers) {
			Collider c = t.GetComponent<Collider>();
			c.enabled = false;
			c.enabled = true;
		}
	}
}
