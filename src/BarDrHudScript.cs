/*
 * Starts the bar job: a fade-in, then the job panel shows.
 */
using UnityEngine;

public class BarDrHudScript : MonoBehaviour {
	public bool IsTriggered;
	public GameObject jobPanel;

	public void StartJobActivity() {
		FadeInFadeOut.instance.FadeIn();
		jobPanel.SetActive(true);
	}
}
