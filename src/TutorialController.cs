/*
 * Has an empty trigger handler, so entering its trigger does nothing.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    private void OnTriggerEnter()
    {
    }
}
