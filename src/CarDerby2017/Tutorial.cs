/*
 * Shows a level-specific tutorial message on the first three levels of episode 1, and otherwise
 * removes itself. For a tutorial level it activates its first child, hides the HUD and joystick,
 * and idles the main camera. For any other level, or when the tutorial is skipped, it activates
 * the camera animation path, shows the HUD, switches the camera to its round view and destroys
 * this object.
 */
using UnityEngine;

namespace CarDerby2017
{
	public class Tutorial : MonoBehaviour {

		public GameObject Joystick ;

        public GameObject cameraAnimationPath;
        void Start()
        {
            StartTutorial();
        }

        /// <summary>
        /// This starts up tutorial
        /// </summary>
        public void StartTutorial()
        {
            // The three tutorial branches differ only in the label text, and all of them require
            // episode 1.
            if (UserPrefs.currentLevel == 1 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.gameObject.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                // Writes to the first active UILabel found under this object.
                GetComponentInChildren<UILabel>().text = "Destroy enemy car to complete the level!";
                Joystick.SetActive(false);
            }
            else if (UserPrefs.currentLevel == 2 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.gameObject.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                GetComponentInChildren<UILabel>().text = "Find closest car and press enter button!";
                Joystick.SetActive(false);
            }
            else if (UserPrefs.currentLevel == 3 && UserPrefs.currentEpisode == 1)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                ManagerOperations.instance.HUD.gameObject.SetActive(false);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.Idle;
                GetComponentInChildren<UILabel>().text = "Switch your car when health is low!";
                Joystick.SetActive(false);
            }
            else
            {
                cameraAnimationPath.SetActive(true);
                transform.GetChild(0).gameObject.SetActive(false);
                ManagerOperations.instance.HUD.gameObject.SetActive(true);
                Camera.main.GetComponent<CameraController>().cameraType = CameraType.GivingRoundView;
                // Destroy is deferred to the end of the current frame, and it removes the whole
                // tutorial object for this scene.
                Destroy(gameObject);
            }
        }

		/// <summary>
		/// this function calls when skip tutorial is clicked.
		/// </summary>
		public void OnClickSkipTutorial()
		{
			// Unlike the non-tutorial branch of StartTutorial, skipping also re-enables the
			// joystick that was hidden when the tutorial was shown.
			Joystick.SetActive (true);
            cameraAnimationPath.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            ManagerOperations.instance.HUD.gameObject.SetActive(true);
            Camera.main.GetComponent<CameraController>().cameraType = CameraType.GivingRoundView;
			Destroy (gameObject);
		}
	}
}
