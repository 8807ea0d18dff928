using UnityEngine;

/// <summary>
/// Plays sound effects once through the AudioSource on the object named "SoundController".
/// </summary>
public class SoundController : MonoBehaviour {

	public void playSE(AudioClip clip) {
		GetComponent<AudioSource>().PlayOneShot(clip);
	}

	public void playSE(AudioClip clip, float volume) {
		GetComponent<AudioSource>().PlayOneShot(clip, volume);
	}
}
