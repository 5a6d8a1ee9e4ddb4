using UnityEngine;
using UnityEngine.UI;

// Shows game messages on the top info panel; kept across scene loads (the first one wins).
public class GTTInfoManager : MonoBehaviour {
	public static GTTInfoManager instance;
	public Text topText;

	void Awake() {
		if(instance) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ActivateInfo(InfoState state, string message) {
		Debug.Log("Info " + state + ": " + message);
		topText.text = message;
		topText.gameObject.SetActive(true);
	}
}
