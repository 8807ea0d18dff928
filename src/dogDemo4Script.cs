/*
 * Plays the assigned dog sound through the SoundController found by name in Start, passing 0.6.
 */
using UnityEngine;

public class dogDemo4Script : MonoBehaviour {

	private GameObject soundController;
	public AudioClip dogSE;

	void Start () {
		soundController = GameObject.Find("SoundController");
	}

	void Update () {
	}

	//鳴き声
	public void playSE_dog(){
		soundController.GetComponent<SoundController>().playSE(dogSE,0.6f);
	}

}
