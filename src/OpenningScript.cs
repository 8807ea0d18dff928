/*
 * Runs a timed opening sequence from Start. The camera enters opening mode, and the NB logo, front
 * panel and back panel fade out between 2 and 3 seconds while the logo fades in and then out by
 * 4.5 seconds. At 2 seconds the main BGM starts and the camera leaves opening mode, showing the
 * help label on a first launch. At 4.5 seconds the first-launch flag is cleared and this object
 * destroys itself.
 */
using UnityEngine;

public class OpenningScript : MonoBehaviour {
	
	public GameObject openningFront; 
	public GameObject openningBack; 
	public GameObject logo; 
	public GameObject openningLabel;
	public GameObject openningLabel2;

	public GameObject NBlogo;

	public GameObject BGMSpeaker;
	public GameObject gameController;

	public GameObject mainCamera;

	public GameObject HelpLabel;
	public GameObject itemWindowBackBlocker;


	// Use this for initialization
	void Start () {
		this.mainCamera.GetComponent<MainCameraScript>().startOpenning(); 

		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1.0f, 
			"to", 0.0f, 
			"time", 1.0f, 
			"delay", 2.0f,
			"onupdate", "NBLogoFadeOut"));
		// The blocker is hidden here and again when the main BGM starts at 2 seconds.
		this.itemWindowBackBlocker.SetActive(false); 

		// Both labels start fully transparent, and the second is tinted red.
		this.openningLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		this.openningLabel2.GetComponent<UIWidget>().color = new Color(1.0f, 0.3f, 0.3f, 0.0f);
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0.0f, 
			"to", 1.0f, 
			"time", 1.0f, 
			"delay", 2.0f,
			"onupdate", "logoFadein", 
			"easetype", iTween.EaseType.linear));
		// This reuses logoFadein with a 1-to-0 range. The logo, fully shown at 3 seconds, holds
		// for half a second and is gone at 4.5 seconds.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1.0f, 
			"to", 0.0f, 
			"time", 1.0f, 
			"delay", 3.5f,
			"onupdate", "logoFadein", 
			"easetype", iTween.EaseType.linear));
		// The front panel is tinted black while its alpha falls from 1 to 0.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1.0f, 
			"to", 0.0f, 
			"time", 1.0f, 
			"delay", 2.0f,
			"onupdate", "frontPanelFadeOut", 
			"easetype", iTween.EaseType.linear));
		// These fire together with the panel fades, so the game becomes active as the screen
		// clears.
		this.Invoke("playMainBGM", 2.0f); 
		this.Invoke("activateMachine", 2.0f); 
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1.0f, 
			"to", 0.0f, 
			"time", 1.0f, 
			"delay", 2.0f,
			"onupdate", "openingPanelFadeOut2", 
			"easetype", iTween.EaseType.linear));
		// This is timed to match the end of the logo fade-out.
		this.Invoke("deactivateOpenning", 4.5f); 
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void NBLogoFadeOut(float val){
		this.NBlogo.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}


	private void LabelCrossFade1(float val){
		this.openningLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}
	private void labelFadeOut(float val){
		this.openningLabel2.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}


	private void openingPanelFadeOut(float val){
		this.openningBack.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}
	private void openingPanelFadeOut2(float val){
		this.openningBack.GetComponent<UIWidget>().color = new Color(0.0f, 0.0f, 0.0f, val);
	}



	private void openingbackFadein(float val){
		this.openningBack.GetComponent<UIWidget>().color = new Color(val, val, val, 1.0f);
	}

	private void logoFadein(float val){
		this.logo.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}

	private void frontPanelFadeOut(float val){
		this.openningFront.GetComponent<UIWidget>().color = new Color(0.0f, 0.0f, 0.0f, val);
	}

	private void playOpeningBGM(){
		this.BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_OPENNING); 
	}
	private void BGMFadeOut(float val){
		this.BGMSpeaker.GetComponent<BGMSpeakerScript>().setBGMVolume(val); 
	}

	private void playMainBGM(){
		this.itemWindowBackBlocker.SetActive(false); 
		this.BGMSpeaker.GetComponent<BGMSpeakerScript>().playBGM(BGMSpeakerScript.BGM_NAME.BGM_NORMAL); 
	}

	private void activateMachine(){
		this.mainCamera.GetComponent<MainCameraScript>().endOpenning(); 

		// This check runs at 2 seconds, before deactivateOpenning clears the flag at 4.5 seconds.
		// Swapping those delays would hide the help on a first launch.
		if(this.gameController.GetComponent<GameControllerScript>().isFirstLaunch){
			this.HelpLabel.SetActive(true);
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 0.0f, 
				"to", 1.0f, 
				"time", 0.5f, 
				"onupdate", "helplabelFadein", 
				"easetype", iTween.EaseType.linear));
		}
	}
	private void helplabelFadein(float val){
		this.HelpLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}

	void deactivateOpenning(){
		this.gameController.GetComponent<GameControllerScript>().isFirstLaunch = false; 
		Destroy(this.gameObject); 
	}

}
