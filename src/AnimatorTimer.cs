using UnityEngine;

/// <summary>
/// Gives each animator a random speed so copies do not move in step.
/// </summary>
public class AnimatorTimer : MonoBehaviour {

	Animator animator;

	// Use this for initialization
	void Start () {
		animator = gameObject.GetComponent<Animator> ();
		// Speed is between 0.8 and 1.2 times normal.
		animator.speed = Random.Range (0.8f, 1.2f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
