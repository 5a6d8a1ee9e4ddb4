/*
 * Holds a car's door anchors and rigidbody and relays driving input to the EVP.VehicleController
 * on the same object. OpenDoor and CloseDoor swing the door about its local y axis.
 * SetPhysicsState switches the rigidbody between kinematic and simulated.
 */
using UnityEngine;

namespace CarDerby2017
{
    // The person's car: door anchors, door swing, physics state and EVP driving input.
    [RequireComponent(typeof(Rigidbody))]
    public class CarController : MonoBehaviour
    {
        public Rigidbody objectRigidbody;
        // beforeDoorOpeningPos holds the door trigger; the anchors are direct children of the car.
        public Transform beforeDoorOpeningPos, afterDoorOpeningPos, driversPos, door;
        public float doorOpenAngle = 60;

        EVP.VehicleController vehicle;

        void Awake()
        {
            // When nothing is wired, this falls back to the rigidbody that RequireComponent
            // guarantees.
            if (!objectRigidbody)
            {
                objectRigidbody = GetComponent<Rigidbody>();
            }
        }

        public void OpenDoor()
        {
            // This sets a local yaw, 60 degrees by default, and CloseDoor resets it to zero.
            door.localRotation = Quaternion.Euler(0, doorOpenAngle, 0);
        }

        public void CloseDoor()
        {
            door.localRotation = Quaternion.identity;
        }

        public void SetPhysicsState(bool on)
        {
            // Passing on=true makes the body non-kinematic, so physics moves it.
            objectRigidbody.isKinematic = !on;
        }

        public void SetVehicleControllerControls(float steer, float throttle, float brake, float handbrake)
        {
            // The vehicle controller is looked up on the first call and then cached.
            if (!vehicle)
            {
                vehicle = GetComponent<EVP.VehicleController>();
            }
            vehicle.steerInput = steer;
            vehicle.throttleInput = throttle;
            vehicle.brakeInput = brake;
            vehicle.handbrakeInput = handbrake;
        }

        public void ResetVehicleControllerControls()
        {
            // This zeroes steering, throttle, brake and handbrake together.
            SetVehicleControllerControls(0, 0, 0, 0);
        }
    }
}
