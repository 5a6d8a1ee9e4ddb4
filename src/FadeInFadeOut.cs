using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Fades the full-screen image (black, set in the scene) in or out over about a second.
public class FadeInFadeOut : MonoBehaviour {
	public static FadeInFadeOut instance;
	public Image fadeImage;
	IEnumerator fade;

	void Awake() {
		instance = this;
	}

	public void FadeOut() {
		StartFade(1);
	}

	public void FadeIn() {
		StartFade(0);
	}

	void StartFade(float alpha) {
		if(fade != null) StopCoroutine(fade);
		fade = Fade(alpha);
		StartCoroutine(fade);
	}

	IEnumerator Fade(float alpha) {
		Color c = fadeImage.color;
		while(c.a != alpha) {
			c.a = Mathf.MoveTowards(c.a, alpha, Time.deltaTime);
			fadeImage.color = c;
			yield return null;
		}
		fade = null;
	}
}
