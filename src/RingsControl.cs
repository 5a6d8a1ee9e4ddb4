using UnityEngine;

/// <summary>
/// Tells the scene's RingsManager when the player passes through this ring.
/// </summary>
public class RingsControl : MonoBehaviour
{
	void OnTriggerEnter(Collider other) {
		if(other.CompareTag("Player")) FindObjectOfType<RingsManager>().NextRing(gameObject.GetInstanceID());
	}
}
