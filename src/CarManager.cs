/*
 * Spawns car prefabs at a given transform, either a chosen index or a random one among the cars
 * the player has unlocked.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarManager : MonoBehaviour {
    public GameObject[] carPrefabs;

    public GameObject GetRandomCar(Transform onTransform) {
        List<int> unlockedVehicles = new List<int>();
        for (int i = 0; i < UserPrefs.vehicleUnlockArray.Length; i++) {
            if (UserPrefs.vehicleUnlockArray[i])
                unlockedVehicles.Add(i);
        }

        // Integer Random.Range excludes its maximum, so with unlocked indices {0, 3} it returns
        // position 0 or 1, picking car 0 or 3.
        return GetCar(unlockedVehicles[Random.Range(0, unlockedVehicles.Count)], onTransform);
    }
    public GameObject GetCar(int carIndex, Transform onTransform) {
        GameObject go = Instantiate(carPrefabs[carIndex]);
        go.transform.position = onTransform.position;
        go.transform.rotation = onTransform.rotation;
        return go;
    }
}
