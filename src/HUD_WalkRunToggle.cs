/*
 * Keeps a UI toggle in step with the shared run flag: read on start, written back on change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD_WalkRunToggle : MonoBehaviour
{
	public Toggle isRunToggle;


	void Start ()
	{
		isRunToggle.isOn = Constants.isRun;

	}


	public void UpdateToggle ()
	{
		Constants.isRun = isRunToggle.isOn;

	}

}
