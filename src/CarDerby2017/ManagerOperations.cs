using UnityEngine;

namespace CarDerby2017
{
    // Scene-wide links for the town: the player, the HUD and the two input panels.
    public class ManagerOperations : MonoBehaviour
    {
        public static ManagerOperations instance;

        public PersonController player;
        public UI.HUD HUD;
        public GameObject joystick;
        public GameObject carControls;
        public EnterTrafficCar currentPlayerTrafficCar;

        void Awake()
        {
            instance = this;
        }

        // true: driving controls on, walking joystick off; false: the reverse.
        public void SwitchInputMethod(bool carInput)
        {
            carControls.SetActive(carInput);
            joystick.SetActive(!carInput);
        }
    }
}
