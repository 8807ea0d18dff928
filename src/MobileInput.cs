/*
 * Sets 2D and 3D physics gravity every frame, either from the device tilt or straight down when
 * tilt is off. A button toggles that mode, flashes a status label and saves the setting.
 */
using UnityEngine;

public class MobileInput : MonoBehaviour {
	public GameObject gameController;
	public GameObject GButton;

	public GameObject HelpLabel;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		Vector3 accel; 
		if(this.gameController.GetComponent<GameControllerScript>().isGEnable){
			accel = Input.acceleration; 
		}else{
			// This fixed downward vector is used when tilt is off, so gravity becomes (0, -9.8,
			// 0).
			accel = new Vector3 (0f, -1f, 0f); 
		}
		// Dropping z keeps gravity in the screen plane. For example, acceleration (0.3, -0.4, 0.8)
		// becomes (0.3, -0.4, 0), normalizes to (0.6, -0.8, 0) and gives gravity (5.88, -7.84, 0).
		// With the device lying flat, x and y near zero normalize to a zero vector and leave no
		// gravity.
		accel[2] = 0f;
		Physics2D.gravity = 9.8f*accel.normalized; 
		Physics.gravity = 9.8f*accel.normalized;
	}

	public void switchG(){
		// The button stays disabled until helplabelFadeOut sees alpha 0, about 2.5 seconds later,
		// so repeated taps cannot overlap the fades.
		this.GButton.GetComponent<UIButton>().isEnabled = false; 
		if(this.gameController.GetComponent<GameControllerScript>().isGEnable){
			disenableG();
			this.HelpLabel.GetComponent<UILabel>().text = "　　 傾きセンサー【オフ】\n\n\n\n\n\n\n"; 
		}else{
			enableG();
			this.HelpLabel.GetComponent<UILabel>().text =  "　　 傾きセンサー【オン】\n\n\n\n\n\n\n"; 
		}
		this.HelpLabel.SetActive(true); 
		iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 0.0f, 
				"to", 1.0f, 
				"time", 0.5f, 
				"onupdate", "helplabelFadein", 
				"easetype", iTween.EaseType.linear));
		iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", 1.0f, 
				"to", 0.0f, 
				"time", 0.5f, 
				"delay", 2.0f,
				"onupdate", "helplabelFadeOut", 
				"easetype", iTween.EaseType.linear));

		this.gameController.GetComponent<GameControllerScript>().saveGameData(); 
	}

	public void enableG(){
		this.gameController.GetComponent<GameControllerScript>().isGEnable = true; 
		this.GButton.GetComponent<UIButton>().normalSprite = "btn_g";	
	}
	public void disenableG(){
		this.gameController.GetComponent<GameControllerScript>().isGEnable = false; 

		this.GButton.GetComponent<UIButton>().normalSprite = "btn_g2";
	}

	private void helplabelFadein(float val){
		this.HelpLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
	}
	private void helplabelFadeOut(float val){
		this.HelpLabel.GetComponent<UIWidget>().color = new Color(1.0f, 1.0f, 1.0f, val);
		if(val == 0.0f){
			this.HelpLabel.SetActive(false); 
			this.GButton.GetComponent<UIButton>().isEnabled = true; 
		}
	}
}
