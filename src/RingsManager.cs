/*
 * Runs the ring course. Rings must be passed in array order, and each correct pass hides the
 * current ring, then shows and colors the next one. A static flag is raised once the last ring
 * becomes active. Shortly after start, the manager also spawns a traffic car at a tagged marker.
 */
using UnityEngine;

public class RingsManager : MonoBehaviour
{

	public GameObject[] rings;
	public Material greenRingMaterial;
	public Transform firstWayPoint;

	[HideInInspector]
	public static bool isAllRingsCollected=false;

	int currentRing;

	GameObject newVehicle;

	void Start () {
		isAllRingsCollected = false;

		SetRingMaterial ();

		Invoke ("InitiateTrafficCar", 0.55f);
	}


	void OnDestroy(){
		isAllRingsCollected = false;
	}

	public void NextRing (int ringID)
	{
		// Rings passed out of order are ignored. With three rings, passing ring 1 first does
		// nothing, while passing ring 0 and then ring 1 leaves index 2 active and sets the flag.
		if (rings [currentRing].GetInstanceID () == ringID) {
			SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.PICKaTHING);
			rings [currentRing++].SetActive (false);

			if (currentRing == rings.Length-1)
			{
				isAllRingsCollected = true;
            }

            rings[currentRing].SetActive(true);
			SetRingMaterial ();
		}
	}

	// Initiate TrafficCar from  TrafficPosition 
	void InitiateTrafficCar()
	{
		GameObject trafficCar = GameObject.FindGameObjectWithTag("TrafficCarPosition");
		if (trafficCar)
		{
			// Even vehicle numbers get ShellyPath unless the level is 9; every other case gets
			// Mercedes_Benz.
			if(UserPrefs.currentVehicle%2==0)
            {
                if (UserPrefs.currentLevel != 9)
                {
                    newVehicle = Instantiate(Resources.Load("Vehicles/MultiLevelParkingVehicles/Traffic/ShellyPath"), new Vector3(-48.2f, -10.26f, -0.0281144f), Quaternion.identity) as GameObject;
                }
                else
                {
                    newVehicle = Instantiate(Resources.Load("Vehicles/MultiLevelParkingVehicles/Traffic/Mercedes_Benz"), new Vector3(-48.2f, -10.26f, -0.0281144f), Quaternion.identity) as GameObject;
                }
            }
			else
			{
				newVehicle = Instantiate(Resources.Load("Vehicles/MultiLevelParkingVehicles/Traffic/Mercedes_Benz"), new Vector3(-48.2f, -10.26f, -0.0281144f), Quaternion.identity) as GameObject;
			}
			newVehicle.transform.position = trafficCar.transform.position;
			newVehicle.transform.rotation = trafficCar.transform.rotation;
		}
	}

	#region Set Material

	void SetRingMaterial ()
	{
		// The last ring keeps its own material.
		if (currentRing != rings.Length-1)
		{
			rings [currentRing].GetComponentInChildren<MeshRenderer> ().material = greenRingMaterial;
		}
	}

	#endregion
}
