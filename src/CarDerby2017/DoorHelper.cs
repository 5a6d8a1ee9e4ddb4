/*
 * Counts how many car door triggers the person stands in. It tells PersonController on every
 * entry, and once more when the last trigger is left.
 */
using UnityEngine;

namespace CarDerby2017
{
    // On the person: counts the car door triggers it stands in.
    public class DoorHelper : MonoBehaviour
    {
        public int triggerCount;

        void OnTriggerEnter(Collider other)
        {
            CarController car = DoorOf(other);
            if (car)
            {
                triggerCount++;
                GetComponent<PersonController>().EnteringDoorTrigger(car);
            }
        }

        void OnTriggerExit(Collider other)
        {
            // The greater-than-zero guard stops an unmatched exit from driving the count negative.
            // ExitingDoorTrigger fires only when the count reaches zero.
            if (DoorOf(other) && triggerCount > 0 && --triggerCount == 0)
            {
                GetComponent<PersonController>().ExitingDoorTrigger();
            }
        }

        static CarController DoorOf(Collider other)
        {
            CarController car = other.GetComponentInParent<CarController>();
            // Only the collider on beforeDoorOpeningPos itself counts, so touching the car body is
            // ignored.
            return car && car.beforeDoorOpeningPos == other.transform ? car : null;
        }
    }
}
