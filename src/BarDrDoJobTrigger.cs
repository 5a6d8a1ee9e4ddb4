/*
 * When the player enters this trigger, it marks the HUD as triggered so the job starts only once,
 * fades the screen out, and starts the job activity two seconds later.
 */
using UnityEngine;
using System.Collections;

public class BarDrDoJobTrigger : MonoBehaviour {

	public BarDrHudScript HUD;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTriggerEnter (Collider collider) {

		if (collider.CompareTag ("Player")) {
			if (!HUD.IsTriggered) {
				HUD.IsTriggered = true;
				StartCoroutine(LoadPlayerForJob());	
			}
		}
	}

	IEnumerator LoadPlayerForJob()
	{
		FadeInFadeOut.instance.FadeOut ();
		yield return new WaitForSeconds (2f);
		HUD.StartJobActivity ();
	}
}
