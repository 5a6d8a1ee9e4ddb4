/*
 * Singleton whose Awake makes sure an AudioSource exists before any clip plays. PlaySound maps
 * GameManager's sound states to clips, and two methods play the tick and pick clips directly.
 */
using UnityEngine;

// Plays each game sound once through one AudioSource.
public class SoundManager : SingeltonBase<SoundManager> {
	public AudioSource source;
	public AudioClip tick, pickAThing, buttonClick, levelFail;

	public override void Awake() {
		base.Awake();
		// An assigned source is kept; otherwise this object's own AudioSource is used, and failing
		// that a new one is added.
		if(!source) source = GetComponent<AudioSource>();
		if(!source) source = gameObject.AddComponent<AudioSource>();
	}

	public void PlayTickSound() {
		source.PlayOneShot(tick);
	}

	public void Play1ShotPickAThing() {
		source.PlayOneShot(pickAThing);
	}

	public void PlaySound(GameManager.SoundState sound) {
		switch(sound) {
			case GameManager.SoundState.PICKaTHING: source.PlayOneShot(pickAThing); break;
			case GameManager.SoundState.BUTTONCLICKSOUND: source.PlayOneShot(buttonClick); break;
			case GameManager.SoundState.LEVELFAILSOUND: source.PlayOneShot(levelFail); break;
		}
	}
}
