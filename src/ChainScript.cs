using UnityEngine;

public class ChainScript : MonoBehaviour {

	public AudioClip breakSE;
	
	private GameObject soundController;
	
	// Use this for initialization
	void Start () {
		soundController = GameObject.Find ("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Unity calls this when a joint on this object breaks. Turning on gravity lets the freed piece
	/// fall, which needs a 3D Rigidbody.
	/// </summary>
	void OnJointBreak(float breakForce)
	{
		soundController.GetComponent<SoundController>().playSE(breakSE);
		this.GetComponent<Rigidbody>().useGravity = true;
	}

}
