/*
 * When the player enters while no task is assigned, fades out and opens the house conversation two
 * seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HouseJobsTrigger : MonoBehaviour {
	public HouseHudScript HUD;

	void Start()
	{
	}

	void Update()
	{

	}

	public void OnTriggerEnter(Collider collider)
	{
		// Blocks a new conversation while a task is active.
		if (collider.CompareTag("Player") && !Constants.isTaskAssigned)
		{
			StartCoroutine(LoadPlayerOnJob());
		}
	}

	IEnumerator LoadPlayerOnJob()
	{
		FadeInFadeOut.instance.FadeOut();
		yield return new WaitForSeconds(2.0f);
		HUD.StartWifeConversation();
	}
}
