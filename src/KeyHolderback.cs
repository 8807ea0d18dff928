/*
 * Plays the chain sound on collisions whose relative velocity exceeds 0.9 on x or y, and the break
 * sound when a joint breaks. Both sounds go through the SoundController found in Start.
 */
using UnityEngine;

public class KeyHolderback : MonoBehaviour {

	public int itemNoInSeries;
	public AudioClip chainSE;
	public AudioClip breakSE;
	private GameObject soundController;

	// Use this for initialization
	void Start () {
		soundController = GameObject.Find ("SoundController");
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter (Collision collision) {
		if (Mathf.Abs(collision.relativeVelocity.x)  > 0.9f || Mathf.Abs(collision.relativeVelocity.y)  > 0.9f) {
			soundController.GetComponent<SoundController> ().playSE (chainSE);
		}
	}

	void OnJointBreak (float breakForce) {
		soundController.GetComponent<SoundController> ().playSE (breakSE);
	}
}
