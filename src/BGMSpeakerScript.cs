/*
 * Plays, stops and fades the AudioSource on this object, choosing clips by BGM_NAME.
 */
using UnityEngine;

public class BGMSpeakerScript : MonoBehaviour {

	public GameObject gameController;

	public AudioClip[] bgm;

	public enum BGM_NAME {
		BGM_NORMAL,
		BGM_BONUS,
		ME_CHANGE,
		BGM_OPENNING,
		BGM_DEMO1,
		BGM_DEMO2
	};

	private AudioSource audioSource;

	// Use this for initialization
	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void playBGM(BGM_NAME bgmNo) {
		audioSource.Stop();
		// The enum ordinal is the array index, so bgm must be filled in enum order: BGM_NORMAL is
		// bgm[0] and BGM_DEMO2 is bgm[5].
		audioSource.clip = bgm[(int)bgmNo];
		audioSource.Play();
	}

	public void stopBGM() {
		audioSource.Stop();
	}

	public void setBGMVolume(float vol) {
		audioSource.volume = vol;
	}

	public void fadeOutBGM(float sec) {
		// iTween calls fadeOut by name on each update; volume stays at 0 afterwards until
		// setBGMVolume is called.
		iTween.ValueTo(gameObject, iTween.Hash("from", audioSource.volume, "to", 0.0f, "time", sec, "onupdate", "fadeOut", "easetype", iTween.EaseType.linear));
	}
	private void fadeOut(float val) {
		setBGMVolume(val);
	}
}
