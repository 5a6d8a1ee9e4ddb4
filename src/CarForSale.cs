/*
 * Shows a car the player can buy. It hides at start if already unlocked, its trigger opens the HUD
 * buy popup, and a completed purchase unlocks and spawns the car.
 */
using CarDerby2017;
using CarDerby2017.UI;
using UnityEngine;

public class CarForSale : MonoBehaviour {
    public int carIndex;
    public GameObject carMesh;
    public GameObject buyBoard;
    public TextMesh priceText;
    public VehicleStats carStats;

	// Use this for initialization
	void Start () {
        // carIndex indexes the same unlock array that CarManager reads.
        if (UserPrefs.vehicleUnlockArray[carIndex]) {
            gameObject.SetActive(false);
        }
        priceText.text = carStats.price.ToString();
	}
    
    void OnTriggerEnter(Collider other) {
        if (other.gameObject.CompareTag("Player")) {
            ManagerOperations.instance.HUD.ShowVehicleBuyPopup(this);
        }
    }

    public void VehiclePurchaseSuccessful() {
        UserPrefs.vehicleUnlockArray[carIndex] = true;
        GAManager.Instance.LogDesignEvent("CarUnlocked:Vehicle"+carIndex+"Unlocked");
        // GetCar places the new car at this transform, so the car spawns one unit higher.
        carMesh.transform.position += Vector3.up;
        GTT_TriggerManager.instance.GetComponent<CarManager>().GetCar(carIndex, carMesh.transform);
        this.gameObject.SetActive(false);
    }
}
