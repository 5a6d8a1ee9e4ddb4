/*
 * Holds a ring array set in the editor; Start does nothing.
 */
using UnityEngine;

public class RingsController : MonoBehaviour
{

	public GameObject[] rings;

	void Start ()
	{
	}
}
