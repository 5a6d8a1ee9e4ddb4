using System;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

namespace CarDerby2017
{
    /// <summary>
    /// Runs the person by personMode. FreeWalk reads joystick input, WalkTowardsCar waits to reach
    /// the door, Drive feeds the car, and Busy covers the enter and exit animations.
    /// </summary>
    [RequireComponent(typeof(ThirdPersonCharacter))]
    public class PersonController : MonoBehaviour
    {
        // ThirdPersonCharacter is provided with CrossPlatform Input
        private ThirdPersonCharacter m_Character;

        private Transform m_Cam; // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward; // The current forward direction of the camera
        private Vector3 m_Move;
        private bool m_Jump;

        private CameraController cameraController;

        //Control Type
        public PersonMode personMode;

        //Var keeping reference of the car.
        public CarController carControl;

        //Var keeping reference of the personMesh incase needed to be enabled/disabled
        public SkinnedMeshRenderer personMesh;

        //Current steering input while driving
        private float inputH;


        /// <summary>
        /// If there is no main camera, m_Cam stays null and FixedUpdate keeps retrying until one
        /// exists.
        /// </summary>
        void Start()
        {
            if (Camera.main != null)
            {
                m_Cam = Camera.main.transform;
                cameraController = m_Cam.GetComponent<CameraController>();
            }
            else
            {
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use world-relative controls in this case, which may not be what the user wants, but hey, we warned them!
            }

            // get the third person character ( this should never be null due to require component )
            m_Character = GetComponent<ThirdPersonCharacter>();
            if (ManagerOperations.instance)
            {
                ManagerOperations.instance.joystick.SetActive(true);
            }
        }

        /// <summary>
        /// Function to define what happens if user clicks on sit button.
        /// </summary>
        public void SitButtonPressed()
        {
            // Busy has no case, so presses made during the enter or exit animation are ignored.
            switch (personMode)
            {
                case PersonMode.FreeWalk:
                    carControl.SetPhysicsState(true);
                    //GAManager
                    if (UserPrefs.currentLevel == 1)
                    {
                        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:EnterCar");
                    }
                    CheckForNearestCarAndEnterIt();
                    break;
                case PersonMode.Drive:
                    carControl.SetPhysicsState(false);
                    carControl.ResetVehicleControllerControls();
                    if (UserPrefs.currentLevel == 1)
                    {
                        SingeltonBase<GAManager>.Instance.LogDesignEvent("Tutorial:ExitCar");
                    }
                    StartCoroutine(GetOutCar());
                    // Busy blocks this switch and FixedUpdate until GetOutCar sets FreeWalk.
                    personMode = PersonMode.Busy;
                    ManagerOperations.instance.HUD.ToggleButtonForSit(personMode);
                    break;
                //In this particular scenario we should change the controller mode
                case PersonMode.WalkTowardsCar:
                    carControl.ResetVehicleControllerControls();
                    personMode = PersonMode.FreeWalk;
                    ManagerOperations.instance.HUD.ToggleButtonForSit(personMode);
                    break;
            }

        }

        public void StopWalkingTowardsCar()
        {
            carControl.ResetVehicleControllerControls();
            personMode = PersonMode.FreeWalk;
        }
        /// <summary>
        /// This function should be called if a person enters door trigger
        /// </summary>
        public void EnteringDoorTrigger(CarController newCarControl)
        {
            // The car whose door trigger was entered last becomes the one SitButtonPressed acts
            // on.
            carControl = newCarControl;
            ManagerOperations.instance.HUD.EnterButtonSprite();
        }

        /// <summary>
        /// This function should be called if a person exits door trigger
        /// </summary>
        public void ExitingDoorTrigger()
        {
            ManagerOperations.instance.HUD.stopButtonSprite();
        }

        void Update()
        {
            if (personMode == PersonMode.Drive)
            {
                // The exit button only shows below 1 unit per second (sqrMagnitude < 1). At any
                // higher speed the stop sprite shows instead.
                if (carControl.objectRigidbody.velocity.sqrMagnitude < 1)
                {
                    ManagerOperations.instance.HUD.ExitButtonSprite();
                }
                else
                {
                    ManagerOperations.instance.HUD.stopButtonSprite();
                }
            }
        }

        /// <summary>
        /// This function places the person at the car door and starts entering it, or walks towards the door
        /// </summary>
        void CheckForNearestCarAndEnterIt()
        {
            GetComponent<DoorHelper>().triggerCount = 0;
            transform.position = carControl.beforeDoorOpeningPos.position;
            // Within 1 unit the entry animation starts and the person is marked Busy. Otherwise
            // FixedUpdate watches the WalkTowardsCar approach.
            if ((Vector3.Distance(transform.position, carControl.beforeDoorOpeningPos.position) < 1))
            {
                StartCoroutine(GetInCar());
                personMode = PersonMode.Busy;
            }
            else
            {
                personMode = PersonMode.WalkTowardsCar;
            }
        }

        /// <summary>
        /// Function that defines how the person enters the car.
        /// </summary>
        /// <returns></returns>
        IEnumerator GetInCar()
        {
            //Disable collider and gravity
            DisableColliderAndGravity();
            //Change the camera type to car's follow
            if (cameraController)
            {
                cameraController.ChangeCameraType(CameraType.FollowCar, carControl.transform);
            }
            //enable input
            ManagerOperations.instance.SwitchInputMethod(true);
            GetComponent<Animator>().SetBool("InCar", true);
            //Open door
            carControl.OpenDoor();
            //Disable the actual trigger which the person is colliding with (to be restored later) 
            if (carControl.beforeDoorOpeningPos.GetComponent<Collider>())
                carControl.beforeDoorOpeningPos.GetComponent<Collider>().enabled = false;
            // Parenting makes the person ride with the car and lets the anchor local positions
            // below apply directly.
            transform.SetParent(carControl.transform);
            // The anchor's localPosition is used under the car transform, so it only lines up if
            // the anchors are direct children of the car.
            transform.localPosition = carControl.beforeDoorOpeningPos.localPosition;
            //Define time and positions variables to be used to smoothly have a sitting anim
            Vector3 currentPos = transform.localPosition;
            Quaternion currentRot = transform.localRotation;

            Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
            Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;
            // Gives the door 0.4 s to open before the person steps in.
            yield return new WaitForSeconds(0.4f);
            //Lerp from current pos to Door opening pos while open, walking into the car
            float t = 0;
            while (t < 1)
            {
                // At rate 2 this leg takes about 0.5 s. The last step may push t past 1, but Lerp
                // clamps t, so the pose ends exactly on the anchor.
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
                yield return null;
            }

            currentPos = carControl.afterDoorOpeningPos.localPosition;
            currentRot = carControl.afterDoorOpeningPos.localRotation;

            nextPos = carControl.driversPos.localPosition;
            nextRot = carControl.driversPos.localRotation;
            //Lerp from door opening position to driver's position, sitting it on cars seat
            t = 0;
            while (t < 1)
            {
                // At rate 3 this leg takes about 0.33 s.
                t += Time.deltaTime * 3;
                transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
                yield return null;
            }
            carControl.CloseDoor();
            //Delay some time then let the person follow the car to get relative velocity.
            yield return new WaitForSeconds(0.3f);
            //Finally set the person mode to Drive
            personMode = PersonMode.Drive;
            //Change the camera to track the car
            if (cameraController)
            {
                cameraController.cameraType = CameraType.FollowCar;
                cameraController.targetToFollow = carControl.transform;
                cameraController.ChangeCameraType(CameraType.FollowCar, carControl.transform);
            }
            //Switch to the car controls and update UI
            ManagerOperations.instance.SwitchInputMethod(true);
            ManagerOperations.instance.HUD.ToggleButtonForSit(personMode);
            //Disable skinned mesh to reduce number of verts per car.
            personMesh.enabled = false;
            //Also Disable animator component
            GetComponent<Animator>().enabled = false;
        }

        /// <summary>
        /// Function that moves the person out of the car after setting its parent as null and enabling collider
        /// </summary>
        /// <returns></returns>
        IEnumerator GetOutCar()
        {
            // GetInCar turned these off, so they must come back on before the exit animation
            // plays.
            personMesh.enabled = true;
            GetComponent<Animator>().enabled = true;
            GetComponent<Animator>().SetBool("InCar", false);
            // Open the door
            carControl.OpenDoor();
            //Define time and positions variables to be used to smoothly have a sitting anim
            Vector3 currentPos = carControl.driversPos.localPosition;
            Quaternion currentRot = carControl.driversPos.localRotation;

            Vector3 nextPos = carControl.afterDoorOpeningPos.localPosition;
            Quaternion nextRot = carControl.afterDoorOpeningPos.localRotation;
            //Lerp out of the car seat
            float t = 0;
            while (t < 1)
            {
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
                yield return null;
            }

            currentPos = carControl.afterDoorOpeningPos.localPosition;
            currentRot = carControl.afterDoorOpeningPos.localRotation;

            nextPos = carControl.beforeDoorOpeningPos.localPosition;
            nextRot = carControl.beforeDoorOpeningPos.localRotation;
            //Lerp from mid pos to door pos
            t = 0;
            while (t < 1)
            {
                t += Time.deltaTime * 2;
                transform.localPosition = Vector3.Lerp(currentPos, nextPos, t);
                transform.localRotation = Quaternion.Lerp(currentRot, nextRot, t);
                yield return null;
            }
            // One extra frame passes before the door closes.
            yield return null;
            carControl.CloseDoor();
            // Re-enables the door collider that GetInCar disabled, so the door trigger can fire
            // again.
            if (carControl.beforeDoorOpeningPos.GetComponent<Collider>())
                carControl.beforeDoorOpeningPos.GetComponent<Collider>().enabled = true;

            // After unparenting, pitch and roll are zeroed so the person stands upright even if
            // the car is tilted. Yaw is kept.
            transform.SetParent(null);
            Vector3 tempEulerAngles = transform.eulerAngles;
            tempEulerAngles.x = tempEulerAngles.z = 0;
            transform.eulerAngles = tempEulerAngles;
            // Physics comes back only after the person is unparented and levelled.
            EnableColliderAndGravity();
            personMode = PersonMode.FreeWalk;
            //Change the camera type to follow person
            if (cameraController)
            {
                cameraController.ChangeCameraType(CameraType.FollowPerson, transform);
            }
            //Switch back to the joystick and update UI
            ManagerOperations.instance.SwitchInputMethod(false);
            ManagerOperations.instance.HUD.ToggleButtonForSit(personMode);
        }

        void FixedUpdate()
        {

            switch (personMode)
            {
                case PersonMode.WalkTowardsCar:
                    // sqrMagnitude < 2 means within about 1.41 units of the door point.
                    if ((transform.position - carControl.beforeDoorOpeningPos.position).sqrMagnitude < 2)
                    {
                        StartCoroutine(GetInCar());
                        personMode = PersonMode.Busy;
                        ManagerOperations.instance.HUD.ToggleButtonForSit(personMode);
                    }
                    break;
                case PersonMode.Drive:
                    float acceleration = 0;
                    // Forward wins when forward and back are pressed together.
                    if (Input.GetKey(KeyCode.W) || HUDMenuEventListner.isAccel)
                    {
                        acceleration = 1;
                    }
                    else if (Input.GetKey(KeyCode.S) || HUDMenuEventListner.isBrakePressed)
                    {
                        acceleration = -1;
                    }
                    else
                    {
                        acceleration = 0;
                    }
                    if (UserPrefs.accelerometerFactor == 2)
                    {
                        // For Tilt controller, check the keyboard and make necessary changes.
                        if (Input.GetKey(KeyCode.D) || HUDMenuEventListner.isRight)
                        {
                            inputH = Mathf.MoveTowards(inputH, 1, Time.fixedDeltaTime);
                            // In this branch steering always ends as exactly 1, -1 or 0 for each
                            // step.
                            inputH = 1;
                        }
                        else if (Input.GetKey(KeyCode.A) || HUDMenuEventListner.isLeft)
                        {
                            inputH = Mathf.MoveTowards(inputH, -1, Time.fixedDeltaTime);
                            inputH = -1;
                        }
                        else
                        {
                            // If not moving on left or right side
                            // Return states to neutral
                            inputH = Mathf.MoveTowards(inputH, 0, 4.0f * Time.fixedDeltaTime);
                            inputH = 0;
                        }
                    }
                    else
                    {
                        // For button controller, make steer state equal to steerDirection
                        inputH = HUDMenuEventListner.steerPressedTime;
                    }
                    // Without user control, steering and throttle are 0 and the last two controls
                    // are set to 1.
                    if (Constants.userCanControl)
                    {
                        carControl.SetVehicleControllerControls(inputH, acceleration, 0, 0);
                    }
                    else
                    {
                        carControl.SetVehicleControllerControls(0, 0, 1, 1);
                    }
                    break;
                case PersonMode.FreeWalk:
                    // read inputs
                    float h = 0;
                    float v = 0;
                    if (HUDMenuEventListner.isAccel)
                    {
                        v = 1;
                    }
                    else if (HUDMenuEventListner.isBrakePressed)
                    {
                        v = -1;
                    }
                    else
                    {
                        v = 0;
                    }
                    if (HUDMenuEventListner.isRight)
                    {
                        h = 1;
                    }
                    else if (HUDMenuEventListner.isLeft)
                    {
                        h = -1;
                    }
                    else
                    {
                        h = 0;
                    }
                    // These axes replace the button values above, so only the CnControls axes
                    // reach the character.
                    h = CnControls.CnInputManager.GetAxis("Horizontal");
                    v = CnControls.CnInputManager.GetAxis("Vertical");
                    //Slow Down player when not running
                    if (!Constants.isRun)
                    {
                        // Walking halves both axes. For example, a full stick of 1 gives 0.5.
                        v *= 0.5f;
                        h *= 0.5f;
                    }
                    bool crouch = Input.GetKey(KeyCode.C);

                    // calculate move direction to pass to character
                    if (m_Cam != null)
                    {
                        // calculate camera relative direction to move:
                        m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                        // Camera forward is flattened to horizontal and renormalized, so camera
                        // pitch does not change walking speed.
                        m_Move = v * m_CamForward + h * m_Cam.right;

                    }
                    else
                    {
                        // we use world-relative directions in the case of no main camera
                        m_Move = v * Vector3.forward + h * Vector3.right;
                        // Keeps looking for a main camera so camera-relative controls take over
                        // once one appears.
                        if (Camera.main)
                        {
                            m_Cam = Camera.main.transform;
                        }
                    }

                    // pass all parameters to the character control script
                    if (Constants.userCanControl)
                    {
                        m_Character.Move(m_Move, false, false);
                    }
                    else
                    {
                        m_Character.Move(Vector3.zero, false, false);
                    }
                    m_Jump = false;
                    break;
            }
        }

        /// <summary>
        /// This function resets the player in case car gets stuck.
        /// </summary>
        public void ResetVehicle()
        {
            if (carControl)
            {
                // Rotation goes to identity, so yaw is lost too. The position moves up to 4 units
                // on x and z, with no height change.
                carControl.transform.rotation = Quaternion.identity;
                carControl.transform.position += new Vector3(UnityEngine.Random.Range(-4f, 4f), 0, UnityEngine.Random.Range(-4f, 4f));
            }
        }
        /// <summary>
        /// Helper function to disable collider and gravity
        /// </summary>
        private void DisableColliderAndGravity()
        {
            // The body is made kinematic with its collider off, so physics does not fight the
            // parenting and scripted lerps.
            GetComponent<CapsuleCollider>().enabled = false;
            GetComponent<Rigidbody>().useGravity = false;
            GetComponent<Rigidbody>().isKinematic = true;
        }

        /// <summary>
        /// Helper function to enable collider and gravity
        /// </summary>
        private void EnableColliderAndGravity()
        {
            GetComponent<CapsuleCollider>().enabled = true;
            GetComponent<Rigidbody>().useGravity = true;
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
}
