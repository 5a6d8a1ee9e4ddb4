/*
 * ChangeScene loads a scene by its SceneName text. ActivityStart replaces any running clock with a
 * coroutine that checks the Constants task flags each frame; if the task is still assigned once
 * Time.time reaches its end time, it is cancelled and a top message is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads scenes and runs the active task's clock; kept across scene loads (the first one wins).
public class GTTSceneManager : MonoBehaviour {
	public static GTTSceneManager instance;

	void Awake() {
		if(instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ChangeScene(SceneName scene) {
		SceneManager.LoadScene(scene.ToString());
	}

	public void ActivityStart() {
		StopAllCoroutines();
		StartCoroutine(TaskClock());
	}

	IEnumerator TaskClock() {
		// Ends quietly if another script clears isTaskAssigned first, since the check below then
		// fails.
		while(Constants.isTaskAssigned && Time.time < Constants.endTimeForActiveTask)
			yield return null;
		if(Constants.isTaskAssigned) {
			Constants.isTaskAssigned = false;
			Constants.currentTask = TaskName.None;
			GTTInfoManager.instance.ActivateInfo(InfoState.Top, "Time is up! The task has been cancelled.");
		}
	}
}
