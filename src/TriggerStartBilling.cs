/*
 * When any collider enters, tells the store once of arrival at the counter, then destroys itself.
 */
using UnityEngine;

public class TriggerStartBilling: MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        GroceryStore.instance.ArrivedAtCounter();
        Destroy(gameObject);
    }

    void OnTriggerExit(Collider other) {
        
    }
}
