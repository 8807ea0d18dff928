/*
 * Shows numbered comic pictures in a panel, with five numbered buttons per button page plus left
 * and right page arrows. StartDemo works out how many pictures are available from numOfGetSame,
 * loads the requested one and fades it in. A page-button press fades the picture out, loads the
 * chosen number and fades it back in, and input is blocked until the fade-in completes. Fades run
 * as iTween value tweens that call the PicFade and BackFade setters, and chained steps continue
 * through oncomplete callbacks.
 */
using UnityEngine;
public class DemoPanelScript : MonoBehaviour {
	public GameObject gameController;
	public GameObject buttonPanel;
	public GameObject demoPic,demoBack;
	public GameObject scrollView;
	public GameObject scrollViewPic;
	public GameObject LButton,RButton,backButton;
	public GameObject[] pageButton = new GameObject[5];
	public GameObject[] pageText = new GameObject[5];
	/// <summary>
	/// demoNo is the picture shown, maxDemoNo is the highest available, pageNo is the 0-based
	/// button page, and pushBtnNo is the slot of the last pressed page button.
	/// </summary>
	private int demoNo,maxDemoNo,pageNo,pushBtnNo;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/**
     * デモのスタート
     * @param no 表示デモ番号 0 = 最新デモ
     */ 
	public void StartDemo(int no){
		// The available count grows by one per DEMO_RATE of numOfGetSame, starting at 1. For
		// example, with a rate of 5, a numOfGetSame of 12 gives 3.
		maxDemoNo = gameController.GetComponent<GameControllerScript>().numOfGetSame / GameControllerScript.DEMO_RATE + 1;
		// A value of 0 opens the latest picture with the button panel shown; any other number
		// opens that picture with the panel hidden.
		if(no == 0){
			buttonPanel.SetActive(true);
			no = maxDemoNo;
		}else{
			buttonPanel.SetActive(false);
		}
		SetDemoNo(no);
		ResetScrollPos();
		
		PicFadeIn();
		BackFadeIn();
	}
	private void SetDemoNo(int no){
		demoNo = no;
		// Picture 7 lands on pageNo 1, whose buttons read 6–10, and loads "Comic/comic007".
		pageNo = (demoNo-1) / 5;
		demoPic.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Comic/comic" + demoNo.ToString("D3"));
		SetButtons();
	}
	private void SetButtons(){
		for(var i = 0; i < 5; i++){
			var setNo = pageNo * 5 + i + 1;
			pageText[i].GetComponent<UILabel>().text = setNo.ToString();
			// Numbers above maxDemoNo are disabled and dimmed.
			if(setNo > maxDemoNo){ 
				pageButton[i].GetComponent<UIButton>().isEnabled = false;
				pageText[i].GetComponent<UILabel>().color = new Color(1, 1, 1, 0.3f);
			}
			else{
				pageButton[i].GetComponent<UIButton>().isEnabled = true;
				pageText[i].GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
			}
			UIButton btn = pageButton[i].GetComponent<UIButton>();
			pageButton[i].GetComponent<UIButton>().defaultColor = btn.hover = btn.pressed =  new Color(1, 1, 1, 1);
			pageButton[i].GetComponent<UIButton>().disabledColor = new Color(1, 1, 1, 0.4f);
			// The button for the current picture is disabled and drawn with an orange disabled
			// colour so it reads as selected.
			if(demoNo == setNo){
				pageButton[i].GetComponent<UIButton>().isEnabled = false;
				UIButton btn1 = pageButton[i].GetComponent<UIButton>();
				pageButton[i].GetComponent<UIButton>().defaultColor = btn1.hover = btn1.pressed = new Color(1, 1, 1, 1);
				pageButton[i].GetComponent<UIButton>().disabledColor = new Color(1, 0.6f, 0, 1) ;
			}
			pageButton[i].GetComponent<UIButton>().UpdateColor(true);
		}
		// The arrows are hidden only at pageNo 0 and 5, which are the limits PushLButton and
		// PushRButton clamp to.
		switch(pageNo){
			case 0 : 
				LButton.SetActive(false);
				RButton.SetActive(true);
				break;
			case 5 : 
				LButton.SetActive(true);
				RButton.SetActive(false);
				break;
			default:
				LButton.SetActive(true);
				RButton.SetActive(true);
				break;
		}
	}
	/** スクロール量の初期化 **/
	private void ResetScrollPos(){
		scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x,289f, scrollView.transform.localPosition.z);
		scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 450);
	}

	
	/**
     * ページ送りボタン・右 
     */ 
	public void PushRButton(){
		pageNo = pageNo < 5 ? pageNo + 1 : 5;
		SetButtons();
	}
	/**
     * ページ送りボタン・左
     */ 
	public void PushLButton(){
		pageNo = pageNo > 1 ?  pageNo - 1 : 0;
		SetButtons();
	}
	
	/**
     * デモのコメント終了
     */ 
	public void EndDemoGif(){
		PicFadeOut();
		BackFadeOut();
	}

	public void PushPage1Button(){
		pushBtnNo = 0;
		ChangeDemoPIc();
	}
	public void PushPage2Button(){
		pushBtnNo = 1;
		ChangeDemoPIc();
	}
	public void PushPage3Button(){
		pushBtnNo = 2;
		ChangeDemoPIc();
	}
	public void PushPage4Button(){
		pushBtnNo = 3;
		ChangeDemoPIc();
	}
	public void PushPage5Button(){
		pushBtnNo = 4;
		ChangeDemoPIc();
	}
	/** デモ画像の入れ替えトリガー **/
	private void ChangeDemoPIc(){
		buttonPanel.SetActive(false);
		backButton.SetActive(false);
		scrollViewPic.GetComponent<BoxCollider>().enabled = false;
		// After the 1.5 s fade-out, SetNextDemoPIc loads the picture. The buttons and the scroll
		// collider stay off until SetNextDemoPIcEnd.
		iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",1.5f,"onupdate","PicFade","oncomplete","SetNextDemoPIc","easetype",iTween.EaseType.linear));
	}
	/** デモ画像を入れ替え **/
	private void SetNextDemoPIc(){
		// Uses the current pageNo, which the arrows may have changed since the last load. For
		// example, page 1 with slot 2 loads picture 8.
		SetDemoNo(pageNo * 5 + pushBtnNo + 1);
		ResetScrollPos();
		iTween.ValueTo(gameObject, iTween.Hash("from",0f,"to",1f,"time",0.5f,"onupdate","PicFade","oncomplete","SetNextDemoPIcEnd","easetype",iTween.EaseType.linear));
	}
	private void SetNextDemoPIcEnd(){
		buttonPanel.SetActive(true);
		backButton.SetActive(true);
		scrollViewPic.GetComponent<BoxCollider>().enabled = true;
	}
	/* デモ画像のフラッシュアクション */
	private void PicFlash(float val){
		demoPic.GetComponent<UIWidget>().color = new Color(val,val,val,1f);
	}
	/* デモ画像の表示 */
	public void PicFadeIn(){
		iTween.ValueTo(gameObject, iTween.Hash("from",0f,"to",1f,"time",1f,"delay",1.5f,"onupdate","PicFade","easetype",iTween.EaseType.linear));
	}
	/* デモ画像の非表示 */
	public void PicFadeOut(){
		iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.5f,"onupdate","PicFade","easetype",iTween.EaseType.linear));
	}
	private void PicFade(float val){
		// Fades alpha while keeping the picture tinted at half brightness.
		demoPic.GetComponent<UIWidget>().color = new Color(0.5f,0.5f,0.5f,val);
	}
	/** デモ背景の表示 **/
	public void BackFadeIn(){
		iTween.ValueTo(gameObject, iTween.Hash("from",0f,"to",0.5f,"time",3f,"onupdate","BackFade","easetype",iTween.EaseType.linear));
	}
	/** デモ背景の非表示 **/
	public void BackFadeOut(){
		// When the background has faded out, BackFadeOutEnd deactivates the whole panel.
		iTween.ValueTo(gameObject, iTween.Hash("from",0.5f,"to",0f,"time",1f,"onupdate","BackFade","oncomplete","BackFadeOutEnd","easetype",iTween.EaseType.linear));
	}
	/** デモパネルを閉じる **/
	private void BackFadeOutEnd(){
		gameObject.SetActive(false);
	}
	private void BackFade(float val){
		demoBack.GetComponent<UIWidget>().color = new Color(1f,1f,1f,val);
	}
}
