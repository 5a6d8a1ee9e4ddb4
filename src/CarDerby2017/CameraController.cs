using UnityEngine;

namespace CarDerby2017
{
    // On the main camera: follows the car or the person from behind and above.
    public class CameraController : MonoBehaviour
    {
        public CameraType cameraType;
        public Transform targetToFollow;
        public Vector3 offset = new Vector3(0, 3, -6);

        public void ChangeCameraType(CameraType type, Transform target)
        {
            cameraType = type;
            targetToFollow = target;
        }

        void LateUpdate()
        {
            if ((cameraType == CameraType.FollowCar || cameraType == CameraType.FollowPerson) && targetToFollow)
            {
                // Only the target's yaw counts, so a tilted car does not tip the camera.
                transform.position = targetToFollow.position + Quaternion.Euler(0, targetToFollow.eulerAngles.y, 0) * offset;
                transform.LookAt(targetToFollow.position);
            }
        }
    }
}
