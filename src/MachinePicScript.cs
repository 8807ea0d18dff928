using UnityEngine;

public class MachinePicScript : MonoBehaviour {

	public int seriesNo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
