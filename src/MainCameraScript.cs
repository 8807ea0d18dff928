using UnityEngine;

/// <summary>
/// The main camera's controller: which scene is shown, the ads, the game-feature window, and the
/// events (unlock, comic) that wait until no capsule is in play.
/// </summary>
public class MainCameraScript : MonoBehaviour {

	public enum SCENE_NAME {
		COIN, COLLECTION, GFWINDOW
	}

	public enum EVENT_NAME {
		NONE, UNLOCK, ALIEN
	}

	public SCENE_NAME scene;
	public bool isInPlay;
	//一部のページではバナーを出さない
	public bool isBannershow = true;
	public int usingBannerKind;
	public bool isRectshow;
	public int usingRectKind;
	public bool isNotificationPermitted;
	public string notificationMessage_Capsule;
	public bool isGFWindowOpend;

	public GameObject gameController;
	public GameObject admob;
	public GameObject collectWindow;
	public GameObject mesWindow;
	public GameObject demoPanel;
	public GameObject gameFeatWindow;

	private EVENT_NAME eventName = EVENT_NAME.NONE;
	private Vector3 startPosition;

	// Use this for initialization
	void Start () {
		startPosition = transform.position;
	}

	// Update is called once per frame
	void Update () {
		// A kept event runs once the capsule in play is done.
		if (eventName == EVENT_NAME.NONE || isInPlay) {
			return;
		}
		if (eventName == EVENT_NAME.UNLOCK) {
			startUnlock();
		} else {
			showAlienkDemo();
		}
		eventName = EVENT_NAME.NONE;
	}

	public void setEventName(EVENT_NAME name) {
		eventName = name;
	}

	public void showBannerAD() {
		admob.GetComponent<AdMob>().showBanner();
	}
	public void hideBannerAD() {
		admob.GetComponent<AdMob>().hideBanner();
	}
	public void showRectAD() {
		admob.GetComponent<AdMob>().showRect();
	}
	public void hideRectAD() {
		admob.GetComponent<AdMob>().hideRect();
	}

	//オープニングがガチャ画面を覆う
	public void startOpenning() {
		scene = SCENE_NAME.COIN;
		hideBannerAD();
	}

	public void endOpenning() {
		gameController.GetComponent<GameControllerScript>().respawnCapsuleForInit();
		showBannerAD();
	}

	public void openGameFeatWindow() {
		GameControllerScript gc = gameController.GetComponent<GameControllerScript>();
		gameFeatWindow.SetActive(true);
		scene = SCENE_NAME.GFWINDOW;
		isGFWindowOpend = true;
		//初回だけ通知の許可を求める
		if (!gc.isNotificationAsked) {
			UniLocalNotification.Initialize();
			gc.isNotificationAsked = true;
			gc.saveGameData();
			isNotificationPermitted = UniLocalNotification.IsLocalNotificationPermitted();
		}
	}

	public void closeGameFeatWindow() {
		gameFeatWindow.SetActive(false);
		scene = SCENE_NAME.COIN;
	}

	public void ScrollToGachaScene() {
		scene = SCENE_NAME.COIN;
		transform.position = startPosition;
	}

	public void showCompMess() {
		GameControllerScript gc = gameController.GetComponent<GameControllerScript>();
		if (gc.getCompRate() >= 100 && !gc.isComp) {
			gc.isComp = true;
			gc.saveGameData();
			mesWindow.GetComponent<MesWindow>().showCompMessage();
		}
	}

	public void showAlienkDemo() {
		if (!demoPanel.activeSelf) {
			demoPanel.SetActive(true);
		}
		demoPanel.GetComponent<DemoPanelScript>().StartDemo(0);
	}

	/// <summary>
	/// Shows the page being unlocked. The demo waits a frame, because the old holders are destroyed
	/// only at its end and unlockDemo counts one page of them.
	/// </summary>
	private void startUnlock() {
		GameControllerScript gc = gameController.GetComponent<GameControllerScript>();
		CollectWindow cw = collectWindow.GetComponent<CollectWindow>();
		if (gc.lockLevel >= cw.getMaxLockLevel()) {
			return;
		}
		scene = SCENE_NAME.COLLECTION;
		cw.setPage(gc.lockLevel + 1);
		cw.destroyKeyHolders();
		cw.createCollectScreen();
		cw.hideButtons();
		Invoke("playUnlockDemo", 0.1f);
	}

	private void playUnlockDemo() {
		GameControllerScript gc = gameController.GetComponent<GameControllerScript>();
		collectWindow.GetComponent<CollectWindow>().unlockDemo(gc.numOfGetCapsule >= gc.getUnlockExp(gc.lockLevel + 1));
		gc.incLockLevel();
		mesWindow.GetComponent<MesWindow>().showUnlockMessage(gc.lockLevel);
		//演出が終わったらページを作り直してボタンを戻す
		Invoke("rebuildCollection", 3.5f);
	}

	private void rebuildCollection() {
		collectWindow.GetComponent<CollectWindow>().destroyKeyHolders();
		collectWindow.GetComponent<CollectWindow>().createCollectScreen();
	}
}
