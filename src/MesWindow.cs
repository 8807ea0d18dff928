/*
 * Shows short notices in a popup. Each show method fills the label through openMesWindow, which
 * plays a button sound and scales the window open, and then schedules closeMesWindow after 3, 6 or
 * 30 seconds. The sound object is looked up once in Start, so the show methods rely on Start
 * having run first.
 */
using UnityEngine;

public class MesWindow : MonoBehaviour {
	public GameObject messageLabel;
	public GameObject collectWindow;

	public AudioClip buttonPushSE;
	private GameObject soundController;


	// Use this for initialization
	void Start () {
		// Looked up by name once, and the result is reused for every open.
		this.soundController = GameObject.Find("SoundController");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// lockLevel is passed straight to CollectWindow.getpageTitle to build the quoted title.
	/// </summary>
	public void showUnlockMessage(int lockLevel){
		this.openMesWindow("「" + 
		                   this.collectWindow.GetComponent<CollectWindow>().getpageTitle(lockLevel) + 
		                   "」の\nもちぱんが開放されたよ！");
		// Each call schedules its own close; opening a message cancels a close still pending.
		this.Invoke("closeMesWindow", 3.0f);
	}

	public void showUpdateMessage(){
		this.openMesWindow ("- アップデート予告 -\n\n" +
		                    "・新しい想い出追加\n" +
		                    "・ストーリー完結！");
		this.Invoke("closeMesWindow", 6.0f);
	}
	public void showCompMessage(){
		this.openMesWindow("- コンプおめでとう！ -\n\n" +
		                   "あなたは〜えらい！！\n" +
		                   "最後まで遊んでくれて\nありがとうございます！！");
		this.Invoke("closeMesWindow", 30.0f);
	}

	public void showBonusCapsuleMessage(){
		this.openMesWindow("- 当たりカプセル -\n\n" +
		                   "光っているカプセルからは\n" +
		                   "必ず新しいもちぱんが出るよ\n" +
		                   "つまり、ダブりなし！！");
		this.Invoke("closeMesWindow", 6.0f);
	}

	public void openMesWindow(string mes){
		// Clearing the pending close here stops an older timer from shrinking a message opened
		// during its countdown.
		this.CancelInvoke("closeMesWindow");
		this.messageLabel.GetComponent<UILabel>().text = mes;
		this.soundController.GetComponent<SoundController>().playSE(this.buttonPushSE);
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"scale", new Vector3(5.0f,5.0f,1.0f),
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutBack));

	}
	public void closeMesWindow(){
		// Only the y scale drops to zero while x stays at 5, so the window folds shut vertically
		// and openMesWindow can grow it back.
		iTween.ScaleTo(this.gameObject, iTween.Hash(
			"scale", new Vector3(5.0f,0.0f,1.0f),
			"time", 0.3f,
			"easetype", iTween.EaseType.easeInBack));
	}
}
