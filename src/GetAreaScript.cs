using UnityEngine;

public class GetAreaScript : MonoBehaviour {
	public bool isGetCapsule;
	public GameObject getCapsule;

	// Use this for initialization
	void Start () {

		ClearGetCapsule ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D collider) {
		if (collider.gameObject.name == "Capsule(Clone)" && !isGetCapsule) {
			isGetCapsule = true;
			getCapsule = collider.gameObject;
		}
	}

	public void ClearGetCapsule() {
		isGetCapsule = false;
		getCapsule = null;
	}
}
