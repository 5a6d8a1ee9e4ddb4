/*
 * Ends a level when the car enters a trigger named ParkingLot_ followed by an outcome, and lets
 * the car be revived. The static isLevelFinished flag lets only the first outcome through. The
 * matching handler runs one second later via Invoke, hides the HUD and freezes the car; for fail
 * and out of time it also changes the game state. Revive clears the flag, returns to gameplay and
 * unfreezes the car after a short delay.
 */
using TFramework;
using UnityEngine;
using System.Collections.Generic;
using CarDerby2017;
using System.Collections;

public class WheelControllerGenericNew : MonoBehaviour
{
	public static bool isLevelFinished = false;
	// Use this for initialization
	void Start ()
	{
		// Time scale and the static flag are reset on each load because static state outlives the
		// scene.
		Time.timeScale = 1;
		isLevelFinished = false;
	}

	#region ADD SCRIPTS PER THE CAR

	void LateUpdate ()
	{
	
	}

	void OnCollisionEnter (Collision collision)
	{
		
	}


	void OnTriggerEnter(Collider collisionInfo)
	{
		if ((SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY && collisionInfo.gameObject.name.Contains("ParkingLot_")) )
		{
			// The text after the first underscore picks the outcome; for example, ParkingLot_Fail
			// gives Fail. Text that matches no case does nothing.
			switch(collisionInfo.gameObject.name.Split('_')[1])
			{
				case "Complete":
					Debug.LogError("Complete");
					levelCompleted(1);
					break;
				
				case "Fail":
					Debug.LogError("Fail");
					levelFailed(1);
					break;

				case "OutOfTime":
					Debug.LogError("OutOfTime");
					levelOutofTime(1);
					break;
			}

		}
		
	}

	 void OnTriggerStay (Collider collisionInfo)
	{
	}

	 void OnTriggerExit (Collider collisionInfo)
	{
	}

	#endregion

	#region Level outcome

	public void levelOutofTime (float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			// Invoke calls the handler by its method name, so renaming OutofTime, levelFail or
			// levelComplete breaks it silently.
			Invoke ("OutofTime", time);
		}		
	}


	public void levelFailed (float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			Invoke ("levelFail", time);
		}		
	}

	public void levelCompleted (float time)
	{
		if (!isLevelFinished) {
			isLevelFinished = true;
			Invoke ("levelComplete", time);
		}
    }

    void OutofTime()
    {
        SingeltonBase<SubMenusManager>.Instance.DisableHud();
        removePhysics();
        SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.LEVELOUTOFTIME);
    }

	void levelFail ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud();
		removePhysics();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.LEVELFAILSOUND, GameManager.GameState.CRASHED);
	}

	void levelComplete ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud();
		removePhysics();
	}

	#endregion

	#region Physics

	static Dictionary<string,int> gb;

	public void removePhysics ()
	{
		// Clearing the velocity and making the body kinematic freezes the car in place until
		// addPhysics is called.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().isKinematic = true;
	}

	public void addPhysics ()
    {
		GetComponent<Rigidbody>().isKinematic = false;
	}
	#endregion

	#region Character functions

	public void Revive ()
	{
        isLevelFinished = false;
        SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAY);
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();
        Respawn();
	}

    public void Respawn()
    {
        removePhysics();
        // The body stays kinematic for 0.3 seconds before physics returns.
        StartCoroutine(AddPhysicsWithDelay());
    }

    IEnumerator AddPhysicsWithDelay()
    {
        yield return new WaitForSeconds(0.3f);
        addPhysics();
    }

    /// <summary>
    /// Hides and shows every child renderer three times at 0.2 second intervals, then restores
    /// physics; the whole sequence takes about one second.
    /// </summary>
    IEnumerator RespawnEffect()
    {
        EnableMeshRendererInChildren(false);
        yield return new WaitForSeconds(0.2f);
        EnableMeshRendererInChildren(true);
        yield return new WaitForSeconds(0.2f);
        EnableMeshRendererInChildren(false);
        yield return new WaitForSeconds(0.2f);
        EnableMeshRendererInChildren(true);
        yield return new WaitForSeconds(0.2f);
        EnableMeshRendererInChildren(false);
        yield return new WaitForSeconds(0.2f);
        EnableMeshRendererInChildren(true);
        addPhysics();
    }

    void EnableMeshRendererInChildren(bool enable)
    {
        foreach (var item in transform.GetComponentsInChildren<MeshRenderer>())
        {
            item.enabled = enable;
        }

        foreach (var item in transform.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            item.enabled = enable;
        }
    }


    #endregion
}
