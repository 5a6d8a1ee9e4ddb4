/*
 * Button handlers only set static flags that other scripts read, and Update turns the left and
 * right flags into a steering value that glides between -1 and 1.
 */
using UnityEngine;

namespace CarDerby2017
{
    // Press/release handlers of the HUD's drive buttons; one instance drives steerPressedTime.
    public class HUDMenuEventListner : MonoBehaviour
    {
        public static bool isAccel, isBrakePressed, isLeft, isRight;
        public static float steerPressedTime;

        public float steerRate = 2;

        void Update()
        {
            // Right wins if both are held; with steerRate 2 a 0.02 s frame moves the value by
            // 0.04, so going from 0 to full right takes half a second.
            steerPressedTime = Mathf.MoveTowards(steerPressedTime, isRight ? 1 : isLeft ? -1 : 0, steerRate * Time.deltaTime);
        }

        public void AccelDown() { isAccel = true; }
        public void AccelUp() { isAccel = false; }
        public void BrakeDown() { isBrakePressed = true; }
        public void BrakeUp() { isBrakePressed = false; }
        public void LeftDown() { isLeft = true; }
        public void LeftUp() { isLeft = false; }
        public void RightDown() { isRight = true; }
        public void RightUp() { isRight = false; }
    }
}
