/*
 * Forwards disappearFeverButton calls to the assigned GameControllerScript.
 */
using UnityEngine;

public class FeverButtonManager : MonoBehaviour {

	public GameObject gameController;

	public void disappearFeverButton(){
		gameController.GetComponent<GameControllerScript>().disappearFeverButton();
	}
}
