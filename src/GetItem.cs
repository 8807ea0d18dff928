/*
 * Runs the prize reveal after a capsule opens. showGetItem and moveGetItem place and tween this
 * object, itemWindowOpen brings the item window on screen, and itemWindowClose sends it back off.
 * The objects found by name in Start are used by every later call, so Start must run before any of
 * them. Closing also calls back into the game controller to reset capsule ejection, advance the
 * tutorial and check the collection.
 */
using UnityEngine;

public class GetItem : MonoBehaviour {

	public GameObject mainCamera;
	public GameObject gameController;
	public GameObject ShareLabel;
	public GameObject itemPic;
	public GameObject ejectedCapsuleInside;
	public GameObject collectWindowBtns;
	public GameObject collectWindow;
	private GameObject getCapsule;
	private GameObject itemWindow;
	private GameObject soundController;
	public AudioClip ShareBonusSE;

	// Use this for initialization
	void Start () {
		getCapsule = GameObject.Find ("GetCapsule");
		itemWindow = GameObject.Find ("Itemwindow");
		soundController = GameObject.Find ("SoundController");
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void showGetItem () {
		GetComponent<Animator> ().SetBool ("isEnable", true);
		transform.position = new Vector3 (getCapsule.transform.position.x,
			getCapsule.transform.position.y, getCapsule.transform.position.z);
	}

	public void moveGetItem() {
		iTween.MoveTo (this.gameObject, new Vector3 (0, 1, -0.5f), 0.9f);
	}

	void reactivateButtons() {
		itemWindow.GetComponent < UIButton > ().isEnabled = true;
	}

	/// <summary>
	/// Plays the sound, pops the share label to 0.9 scale in 0.4 s, then shrinks it to 0.45 over 1
	/// s after a 0.6 s delay, so the enlarged label holds for about 0.2 s.
	/// </summary>
	void labelPopup() {
		soundController.GetComponent<SoundController>().playSE (ShareBonusSE);
		iTween.ScaleTo (ShareLabel, new Vector3 (0.9f, 0.9f, 0.0f), 0.4f);
		iTween.ScaleTo (
			ShareLabel, iTween.Hash (
				"scale", new Vector3 (0.45f, 0.45f, 0.0f),
				"time", 1.0f,
				"delay", 0.6f
			)
		);
	}
	
	public void itemWindowOpen(bool isNewItem)
	{
		if (mainCamera.GetComponent<MainCameraScript> ().scene == MainCameraScript.SCENE_NAME.GFWINDOW) {
			return;
		}
		itemPic.SetActive (true);
		// The window's button stays disabled until reactivateButtons runs one second later, so it
		// can't be pressed while the window is still arriving.
		itemWindow.GetComponent < UIButton > ().isEnabled = false;
		collectWindowBtns.SetActive (false);
		// A new item snaps the window to its open position at y -2.75 with the picture hidden, and
		// the share popup follows 1.5 s later only when ItemWindowScript.isBonusON is set.
		// Otherwise backlFade on the game controller receives values from 0 to 0.8, and the window
		// slides in over 0.5 s.
		if (isNewItem) {
			itemPic.SetActive (false);
			itemWindow.transform.position = new Vector3 (0, -2.75f, 0.0f);
			if (itemWindow.GetComponent<ItemWindowScript> ().isBonusON) {
				Invoke ("labelPopup", 1.5f);
			}
		} else {
			iTween.ValueTo (gameController, iTween.Hash("from", 0.0f, "to", 0.8f,  "time", 0.5f, 
				"onupdate", "backlFade", "easetype", iTween.EaseType.linear));
			iTween.MoveTo (itemWindow, new Vector3 (0, -2.75f, 0.0f), 0.5f);
		}
		Invoke ("reactivateButtons", 1.0f);
	}

	void itemWindowFade(float val) {
		itemWindow.GetComponent < UIWidget> ().color = new Color (1.0f, 1.0f, 1.0f, val);
	}
	
	public void itemWindowClose()
	{
		// The closed position is y -5.8, so a window at or below -5.7 counts as already closed and
		// nothing is repeated.
		if (itemWindow.transform.position.y <= -5.7f) {
			return;
		}
		if (!ejectedCapsuleInside.activeSelf) {
			itemPic.SetActive (true);
			ejectedCapsuleInside.SetActive (false);
		}
		iTween.ValueTo (gameController, iTween.Hash ("from", 0.8f, "to", 0.0f, "time", 0.5f, 
			"onupdate", "backlFade", "easetype", iTween.EaseType.linear));
		iTween.MoveTo (itemWindow, new Vector3 (0, -5.8f, 0.0f), 0.5f);
		gameController.GetComponent<GameControllerScript> ().initEjectCapsule ();
		itemPic.SetActive (true);
		collectWindowBtns.SetActive (true);
		gameController.GetComponent<GameControllerScript> ().hideNativeAD ();
		//チュートリアル制御
		if (gameController.GetComponent<GameControllerScript> ().tutorialStage == GameControllerScript.TUTORIAL_NAME.ITEM_DISC_SHOWING &&
			gameController.GetComponent<GameControllerScript> ().numOfCoin < GameControllerScript.PLAY_COST) {
			gameController.GetComponent<GameControllerScript> ().tutorialStageUp ();
		}
		mainCamera.GetComponent<MainCameraScript> ().showCompMess ();

		// The all-items check runs only while the controller's lockLevel is below the collection
		// window's highest lock level.
		if (gameController.GetComponent<GameControllerScript> ().lockLevel < collectWindow.GetComponent<CollectWindow> ().getMaxLockLevel ()) {
			gameController.GetComponent<GameControllerScript> ().checkAllGetCurrentItem ();
		}
	}

	void startAlienDEmo () {
		mainCamera.GetComponent<MainCameraScript> ().showAlienkDemo ();
	}

	public void setGetItemSprite() {
		int itemNo = gameController.GetComponent<GameControllerScript> ().gettingItemNoInSeries;

	}

}
