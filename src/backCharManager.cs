/*
 * Randomly shows or hides each child character on Awake, and fades all children in or out through
 * their BackCharFader.
 */
using UnityEngine;

public class backCharManager : MonoBehaviour {


	// Use this for initialization
	void Awake () {
		activateBackChar();
	}


	public void activateBackChar() {
		foreach(Transform child in this.transform) {
			// Random.Range(0, 100) yields 0 to 99, so values 51 to 99 show a child: a 49 in 100
			// chance.
			if(Random.Range(0, 100) > 50) {
				child.gameObject.SetActive(true);
			}
			else {
				child.gameObject.SetActive(false);
			}
		}
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}


	public void fadeOutChars() {
		foreach(Transform child in this.transform) {
			child.GetComponent<BackCharFader>().fadeOut();
		}
	}

	public void fadeInChars() {
		foreach(Transform child in this.transform) {
			child.GetComponent<BackCharFader>().fadeIn();
		}
	}
}
