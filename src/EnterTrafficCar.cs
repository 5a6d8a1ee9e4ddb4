/*
 * Lets the player take over a nearby car. Trigger enter and exit register this car as the shared
 * current car and show the enter button. GetInCarHandling turns the traffic scripts off and shows
 * the car controls, and StepOutCar followed by GetOutCarHandling hands the car back. The public
 * methods only set flags. FixedUpdate acts on them each physics step: it toggles the exit button
 * by speed, slides the player between positions and turns the doors until they reach their target
 * angles.
 */
using UnityEngine;

public class EnterTrafficCar : MonoBehaviour
{
	[Header("GameObject")]
	public GameObject player;

	[Header("Transform")]
	Transform inOutPosition;
	Transform trafficDriverOutPosition;
	public Transform leftDoor;
	public Transform rightDoor;
	public Transform driverPos;

	#region TrafficSystem

	TSSimpleCar m_TSSimpleCar;
	TSNavigation m_TSNavigation;
	TSTrafficAI m_TSTrafficAI;

	#endregion

	[Header("Floats")]
	public float leftDoor_OpenAngle = 55;
	public float leftDoor_CloseAngle;
	public float rightDoor_OpenAngle = 305f;
	public float rightDoor_CloseAngle;

	[Header("Bools")]
	public bool isTrafficVehicle;
	public bool isPlayerInTrigger;
	public bool inCar;
	public bool moveToSitPosition;
	public bool moveToStandPosition;
	public bool isInOutPositionTrigger;

	bool openLeftDoor;
	bool openRightDoor;
	bool closeLeftDoor;
	bool closeRightDoor;

	Rigidbody rb;

	void Start()
	{
		// Child order matters: the first child is the stand spot beside the car and the second is
		// the traffic driver's exit spot.
		inOutPosition = transform.GetChild(0);
		trafficDriverOutPosition = transform.GetChild(1);

		player = CarDerby2017.ManagerOperations.instance.player.gameObject;

		m_TSSimpleCar = GetComponentInParent<TSSimpleCar>();
		m_TSNavigation = GetComponentInParent<TSNavigation>();
		m_TSTrafficAI = GetComponentInParent<TSTrafficAI>();

		rb = m_TSSimpleCar.GetComponent<Rigidbody>();
	}

	void FixedUpdate()
	{
		// Check if player vehicle speed is low enough then allow to exit vehicle else disable exit button
		if (inCar) {
			// The squared speed is truncated to an int, so the button shows while speed is below
			// about 2.24 units per second. For example, a speed of 2.2 gives 4.84, which truncates
			// to 4 and passes.
			if ((int)rb.velocity.sqrMagnitude < 5 && !isInOutPositionTrigger) {
				CarDerby2017.ManagerOperations.instance.HUD.EnableExitTrafficCarButton(true);
			} else { 
				CarDerby2017.ManagerOperations.instance.HUD.EnableExitTrafficCarButton(false);
			}
		}

		// Move player to driver seat
		if (moveToSitPosition)
		{
			// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the player glides at one
			// unit per second and stops once they are exactly at the seat.
			player.transform.position = Vector3.MoveTowards(player.transform.position, driverPos.position, 1f * Time.deltaTime);
			player.transform.rotation = driverPos.rotation;
			if (player.transform.position == driverPos.position)
				moveToSitPosition = false;
		}

		// Move player to stand position
		if (moveToStandPosition)
		{
			player.transform.position = Vector3.MoveTowards(player.transform.position, inOutPosition.position, 1f * Time.deltaTime);
			if (player.transform.position == inOutPosition.position)
				moveToStandPosition = false;
		}

		if (openLeftDoor)
		{
			// The left door turns 5 degrees per physics step until the truncated local yaw reaches
			// the open angle. Starting from 0, it takes 11 steps to reach 55.
			if ((int)leftDoor.localEulerAngles.y < leftDoor_OpenAngle)
				leftDoor.Rotate (Vector3.up * 5);
			else {
				openLeftDoor = false;
			}
		}

		if (openRightDoor)
		{
			// The right door turns one degree the other way per step. Local yaw wraps from 0 to
			// 359, so from a closed angle of 0 it counts down to 305 in 55 steps.
			if ((int)rightDoor.localEulerAngles.y != rightDoor_OpenAngle) {
				rightDoor.Rotate (-Vector3.up);
			} else {
				openRightDoor = false;
			}
		}

		if (closeLeftDoor == true)
		{
			if ((int)leftDoor.localEulerAngles.y > leftDoor_CloseAngle)
				leftDoor.Rotate (-Vector3.up * 5);
			else {
				closeLeftDoor = false;
			}
		}

		if (closeRightDoor == true)
		{
			if ((int)rightDoor.localEulerAngles.y != rightDoor_CloseAngle) {
				rightDoor.Rotate (Vector3.up);
			} else {
				closeRightDoor = false;
			}
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.CompareTag ("Player")) {
			isPlayerInTrigger = true;

			// Only the first car the player touches becomes the current car; overlapping triggers
			// do not replace it.
			if (CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar == null)
				CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar = this;

			CarDerby2017.ManagerOperations.instance.HUD.EnableEnterTrafficCarButton (true);
		}
	}

	void OnTriggerExit(Collider col) {
		if (col.CompareTag ("Player")) {
			CarDerby2017.ManagerOperations.instance.HUD.EnableEnterTrafficCarButton (false);
			isPlayerInTrigger = false;
			CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar = null;
		}
	}

	public void GetInCarHandling() {
		if (CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar && isPlayerInTrigger) {
			DisableTrafficScripts ();
			CarDerby2017.ManagerOperations.instance.HUD.EnableTrafficCarControls (true);
			CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar = this;
			inCar = true;
		}
	}

	public void StepOutCar()
	{
		player.GetComponent<Animator> ().SetTrigger ("Get Out Car");
		OpenCarDoors (true, false);
		moveToStandPosition = true;
	}

	public void GetOutCarHandling() {
		if (inCar) {
			EnableTrafficScripts ();
			CarDerby2017.ManagerOperations.instance.player.transform.position = inOutPosition.position;
			// Only the stand spot's yaw and roll are copied, so the player is set upright whatever
			// the spot's pitch is.
			CarDerby2017.ManagerOperations.instance.player.transform.rotation = Quaternion.Euler(0f, inOutPosition.eulerAngles.y, inOutPosition.eulerAngles.z);
			CarDerby2017.ManagerOperations.instance.HUD.EnableTrafficCarControls (false);
			CarDerby2017.ManagerOperations.instance.currentPlayerTrafficCar = null;
			inCar = false;
		}
	}

	void OpenCarDoors(bool left, bool right)
	{
		if (left) {
			openLeftDoor = true;
		}

		if (right) {
			openRightDoor = true;
		}
	}

	public void CloseCarDoors(bool left, bool right)
	{
		if (left) {
			closeLeftDoor = true;
		}

		if (right) {
			closeRightDoor = true;
		}
	}

	void DisableTrafficScripts () {
		if (isTrafficVehicle) {
			m_TSSimpleCar.enabled = false;
			m_TSNavigation.enabled = false;
			m_TSTrafficAI.enabled = false;
		}
	}

	void EnableTrafficScripts () {
		if (isTrafficVehicle) {
			m_TSSimpleCar.enabled = true;
			m_TSNavigation.enabled = true;
			m_TSTrafficAI.enabled = true;
		}
	}
}
