/*
 * Plays the button-click clip on its audio source; Start publishes the instance through the static
 * Instance field.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public AudioSource Source;
	public AudioClip ButtonClick;

	public static AudioController Instance;

	void Start () {
		Instance = this;
	}

	public void ButtonClickSound () {
		Source.PlayOneShot(ButtonClick);
	}
}
