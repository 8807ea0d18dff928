/*
 * Shows one page of 15 collectible key holders at a time, with per-page lock and counter widgets,
 * page navigation, and a staged unlock animation. createCollectScreen is the entry point: it sets
 * up PAGE, resets the panel widgets, builds the holders, then shows or hides the navigation
 * buttons. prevPage and nextPage destroy the current holders and rebuild for the new PAGE.
 * unlockDemo finds the built holders among this object's children by clone name and stores their
 * locks in lockPic. The lockFadeN tween callbacks then read lockPic by slot, so they only work
 * after unlockDemo has filled it.
 */
using UnityEngine;

public class CollectWindow : MonoBehaviour {
	public GameObject keyHolderPrefab;
	public GameObject medal;
	public GameObject gameController;
	public GameObject LButton, RButton, GButton,BButton ;
	public GameObject pageLabel, titleLabel;
	public GameObject lockNumberPanel,caupseleIcon,keyIocn,counterLabel;
	public GameObject unlockParticle;
	public AudioClip unlockSE,trumpetSE;
	private GameObject keyHolder;
	/// <summary>
	/// Has 15 slots, one per holder that createKeyHolders builds on a page; slot n is faded by
	/// lockFade(n+1).
	/// </summary>
	private GameObject[] lockPic = new GameObject[15];
	private GameObject soundController;
	/// <summary>
	/// A value of -1 means no page has been chosen yet, so the next createCollectScreen reads the
	/// page from lockLevel.
	/// </summary>
	private int PAGE = -1;
	/// <summary>
	/// There are 14 page titles, and the index into this array is PAGE.
	/// </summary>
	private string[] collectionTitle = new string[]{"ちびぱん","ちびぱん２","ちびぱん３","ちびぱん４","ちびぱん５","ちびぱん６","ちびぱん７","ご当地１","ご当地２","ご当地３","ご当地４","ご当地５","ご当地６","スイーツ"};
	public string  getpageTitle(int page){
		return collectionTitle[page];
	}
	public int getMaxLockLevel(){
		// Returns the last valid index of collectionTitle, which is 13, not the count of 14.
		return collectionTitle.GetUpperBound(0);
	}
	void Start () {
		soundController = GameObject.Find("SoundController");
	}

	// Update is called once per frame
	void Update () {
	}
	/** コレクションページを作成 **/
	public void createCollectScreen(){
		// Opens on the page matching the player's lockLevel, clamped to the last title. For
		// example, a lockLevel of 20 gives page 13.
		if(PAGE == -1){
			PAGE = gameController.GetComponent<GameControllerScript>().lockLevel;
			if(PAGE > getMaxLockLevel()) PAGE = getMaxLockLevel();
		}
		LButton.GetComponent<UIButton>().isEnabled = true;
		RButton.GetComponent<UIButton>().isEnabled = true;
		GButton.GetComponent<UIButton>().isEnabled = true;
		// 【スクロールカウンター】
		if( gameController.GetComponent<GameControllerScript>().numOfGetSame < 5 ){
			// The B button stays disabled until numOfGetSame reaches 5.
			BButton.GetComponent<UIButton>().isEnabled = false;
		}else{
			BButton.GetComponent<UIButton>().isEnabled = true;
		}
		// ピンと鍵の透明度を更新
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		counterLabel.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		counterLabel.transform.localScale  = new Vector3(0.6f, 0.6f, 1);
		titleLabel.GetComponent<UILabel>().text = collectionTitle[PAGE];
		// The lock number panel is shown only for pages beyond the player's lockLevel.
		if(gameController.GetComponent<GameControllerScript>().lockLevel < PAGE){
			lockNumberPanel.SetActive(true);
		}else{
			lockNumberPanel.SetActive(false);
		}
		// The counter shows getUnlockExp for the page being displayed.
		counterLabel.GetComponent<UILabel>().text = gameController.GetComponent<GameControllerScript>().getUnlockExp(PAGE).ToString() ;
		createKeyHolders();
		setNavButtons();
		
		GButton.GetComponent<UIButton>().isEnabled = true;
	}
	/// <summary>
	/// Instantiates 15 holders for PAGE, places them using itemDataInSeries, and shades each one by
	/// whether the item is owned. The keyHolder field only keeps the last holder built.
	/// </summary>
	private void createKeyHolders(){
		
		// The medal starts visible and is hidden by any unowned item on the page. As a result, it
		// stays up only when all 15 items are owned.
		medal.SetActive(true);
		for(var i = 0; i < 15; i++){
			
			// This is the series index. For example, PAGE 2 with i 0 gives 30, which loads sprites
			// "Dots/031" and "Dots/031_d".
			var itemNoInPage = PAGE * 15 + i;
			keyHolder = Instantiate(keyHolderPrefab);
			// The holder is kept inactive while it is parented, hinged to this object's Rigidbody,
			// scaled, positioned and given sprites, and is activated afterwards.
			keyHolder.SetActive(false);
			keyHolder.transform.parent = transform;
			GameObject chainBase = keyHolder.transform.Find("chainBase").gameObject;
			HingeJoint hingeJoint = chainBase.GetComponent<HingeJoint>();
			hingeJoint.connectedBody = GetComponent<Rigidbody>();
			keyHolder.transform.localScale = new Vector3(0.068f,0.068f,0);
			keyHolder.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Image/pinOrange");
			keyHolder.transform.localPosition = new Vector3(gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInPage].posX ,gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInPage].posY ,0);
			GameObject keyHolderPic = keyHolder.transform.Find("chainBase/KeyHolderBack/KeyHolderPic").gameObject;
			GameObject keyHolderBase = keyHolder.transform.Find("chainBase/KeyHolderBack/KeyHolderPic/KeyHolderBase").gameObject;
			keyHolderPic.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dots/"+((itemNoInPage+1).ToString("D3")));
			keyHolderBase.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dots/"+((itemNoInPage+1).ToString("D3"))+"_d");
			
			GameObject keyHolderBack = keyHolder.transform.Find("chainBase/KeyHolderBack").gameObject;
			keyHolderBack.GetComponent<KeyHolderback>().itemNoInSeries = itemNoInPage;
			keyHolder.SetActive(true);
			GameObject lockgo = keyHolder.transform.Find("chainBase/KeyHolderBack/lock").gameObject;
			// itemDataInSeries maps the series slot to an item number, and isHaveItem is indexed
			// by that item number, not by the slot.
			int itemIdx = gameController.GetComponent<GameControllerScript>().itemDataInSeries[itemNoInPage].itemNo;
			//not get yet
			if(gameController.GetComponent<GameControllerScript>().isHaveItem[itemIdx] == 0){
				// An unowned item is drawn as a half-transparent black silhouette and its collider
				// is turned off. Its lock shows only when the page is beyond lockLevel.
				keyHolderPic.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0.5f);
				keyHolderBase.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0.5f);
				keyHolderBack.GetComponent<SphereCollider>().enabled  = false;
				medal.SetActive(false);
				if(gameController.GetComponent<GameControllerScript>().lockLevel < PAGE){
					lockgo.SetActive(true);
				}else{
					lockgo.SetActive(false);
				}
			}else{
				// Owned items pulse to scale 13 and then settle to 11, staggered by 0.03 s per
				// slot. For example, slot 4 starts at 0.42 s and settles at 0.62 s.
				iTween.ScaleTo(keyHolderBack,iTween.Hash("scale",new Vector3(13f,13f,0f),"time",0.3f,"delay",0.3f+i*0.03f));
				iTween.ScaleTo(keyHolderBack,iTween.Hash("scale",new Vector3(11f,11f,0f),"time",0.3f,"delay",0.5f+i*0.03f));
				lockgo.SetActive(false);
			}
			
			
			
		}
	}
	
	// Demo
	/*
	 * ロックパーツフェードアウト演出
	 */
	public void unlockDemo(bool isNormal){
		// Plays the unlock sequence on the holders currently built. With isNormal, the lock number
		// panel is shown, its counter grows, and after 2 s the panel widgets fade out over 1.5 s
		// through lockNumberFade.
		soundController.GetComponent<SoundController>().playSE(trumpetSE);
		if(isNormal){
			lockNumberPanel.SetActive(true);
			iTween.ScaleTo (counterLabel, iTween.Hash("scale",new Vector3(1.5f,1.5f,1f),"time",1.5f));
			iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",1.5f,"delay",2.0f,"onupdate","lockNumberFade","easetype",iTween.EaseType.linear));
		
		}else{
			lockNumberPanel.SetActive(false);
		}
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,1);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
		counterLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
		// childIdx counts only holder children, so other children of this object do not shift the
		// lockPic slots or the choice of lockFadeN.
		int childIdx = 0;
		for(var i = 0;i < this.transform.childCount;i++){
			GameObject child = this.transform.GetChild(i).gameObject;
			// Holders are recognised by the name Unity gives instances cloned from the KeyHolder
			// prefab.
			if(child.name == "KeyHolder(Clone)"){
				GameObject lockgObj = child.transform.Find("chainBase/KeyHolderBack/lock").gameObject;
				lockPic[childIdx] = lockgObj;
				// Only locks that createKeyHolders left active are animated. Each gets a sound, a
				// shrink to 0.3 and a 0.3 s fade, all starting at 1.5 + 0.1 × childIdx s. For
				// example, childIdx 3 starts at 1.8 s using lockFade4.
				if(lockgObj.activeSelf){
					// 少し遅延してならす
					Invoke("playUnlockSE",1.5f+0.1f*childIdx);
					iTween.ScaleTo(lockgObj,iTween.Hash("scale",new Vector3(0.3f,0.3f,1f),"time",0.3f,"delay",1.5f+0.1f*childIdx));
					// Each case's delay equals 1.5 + 0.1 × childIdx. Changing the stagger
					// therefore means updating both the Invoke/ScaleTo delay and every case here.
					switch(childIdx){
						case 0:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",1.5f,"onupdate","lockFade1","easetype",iTween.EaseType.linear));
							break;
						case 1:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",1.6f,"onupdate","lockFade2","easetype",iTween.EaseType.linear));
							break;
						case 2:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",1.7f,"onupdate","lockFade3","easetype",iTween.EaseType.linear));
							break;
						case 3:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",1.8f,"onupdate","lockFade4","easetype",iTween.EaseType.linear));
							break;
						case 4:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",1.9f,"onupdate","lockFade5","easetype",iTween.EaseType.linear));
							break;
						case 5:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.0f,"onupdate","lockFade6","easetype",iTween.EaseType.linear));
							break;							
						case 6:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.1f,"onupdate","lockFade7","easetype",iTween.EaseType.linear));
							break;
						case 7:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.2f,"onupdate","lockFade8","easetype",iTween.EaseType.linear));							
							break;
						case 8:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.3f,"onupdate","lockFade9","easetype",iTween.EaseType.linear));
							break;
						case 9:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.4f,"onupdate","lockFade10","easetype",iTween.EaseType.linear));
							break;
						case 10:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.5f,"onupdate","lockFade11","easetype",iTween.EaseType.linear));
							break;
						case 11:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.6f,"onupdate","lockFade12","easetype",iTween.EaseType.linear));
							break;
						case 12:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.7f,"onupdate","lockFade13","easetype",iTween.EaseType.linear));
							break;
						case 13:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.8f,"onupdate","lockFade14","easetype",iTween.EaseType.linear));
							break;
						case 14:
							iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"time",0.3f,"delay",2.9f,"onupdate","lockFade15","easetype",iTween.EaseType.linear));
							break;
					}
				}
				childIdx++;
			}
			
		}
		
	}
	// ロック解除SE演出
	private void playUnlockSE(){
		soundController.GetComponent<SoundController>().playSE(unlockSE);
	}
	// 鍵パネルフェードアウト
	private void lockNumberFade(float val){
		// Receives the 1→0 tween value from unlockDemo and applies it as alpha to the three lock
		// panel widgets.
		keyIocn.GetComponent<UIWidget>().color = new Color(1,1,1,val);
		caupseleIcon.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
		counterLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
	}
	// ロックフェードアウト
	private void lockFade1(float val){
		// Greys the lock and applies the tween value as alpha. The burst is spawned only on a call
		// whose value is exactly 1, the tween's start value.
		lockPic[0].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[0]);
	}
	private void lockFade2(float val){
		lockPic[1].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[1]);
	}
	private void lockFade3(float val){
		lockPic[2].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[2]);
	}
	private void lockFade4(float val){
		lockPic[3].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[3]);
	}
	private void lockFade5(float val){
		lockPic[4].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[4]);
	}
	private void lockFade6(float val){
		lockPic[5].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[5]);
	}
	private void lockFade7(float val){
		lockPic[6].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[6]);
	}
	private void lockFade8(float val){
		lockPic[7].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[7]);
	}
	private void lockFade9(float val){
		lockPic[8].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[8]);
	}
	private void lockFade10(float val){
		lockPic[9].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[9]);
	}
	private void lockFade11(float val){
		lockPic[10].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[10]);
	}
	private void lockFade12(float val){
		lockPic[11].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[11]);
	}
	private void lockFade13(float val){
		lockPic[12].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[12]);
	}
	private void lockFade14(float val){
		lockPic[13].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[13]);
	}
	private void lockFade15(float val){
		lockPic[14].GetComponent<SpriteRenderer>().color = new Color(0.5f,0.5f,0.5f,val);
		if(val == 1f) showUnlockEffect(lockPic[14]);
	}
	
	/*
	 * ロックリリースエフェクト演出
	 */
	private void showUnlockEffect(GameObject obj){
		GameObject unLockEffect = Instantiate(unlockParticle);
		unLockEffect.transform.position = new Vector3(obj.transform.position.x,obj.transform.position.y,obj.transform.position.z);
		unLockEffect.SetActive(true);
		for(var i = 0;i<unLockEffect.transform.childCount;i++){
			GameObject child = unLockEffect.transform.GetChild(i).gameObject;
			child.SetActive(true);
			ParticleSystem childPs = child.GetComponent<ParticleSystem>();
			childPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		}
		ParticleSystem rePrefabPs = unLockEffect.GetComponent<ParticleSystem>();
		rePrefabPs.GetComponent<Renderer>().sortingLayerName = "GUI";
		// Only a looping root effect gets the CFX3_AutoStopLoopedEffect and
		// CFX_AutoDestructShuriken components; a non-looping one gets neither.
		if(rePrefabPs != null && rePrefabPs.loop)
		{
			rePrefabPs.gameObject.AddComponent<CFX3_AutoStopLoopedEffect>();
			rePrefabPs.gameObject.AddComponent<CFX_AutoDestructShuriken>();
		}
	}
	/* 鍵一覧を閉じてデストロイ */
	public void destroyKeyHolders(){
		// Finds holders by the same clone name that unlockDemo uses.
		for(var i = 0;i<this.transform.childCount;i++){
		  GameObject child = this.transform.GetChild(i).gameObject;
		  if(child.name == "KeyHolder(Clone)") DestroyObject(child);
		}
	}
	/* ページナビボタンの表示・非表示をセット */
	public void setNavButtons(){
		LButton.SetActive(false);
		RButton.SetActive(false);
		// Computes the page count as a rounded-up division of MAX_ITEM by 15. For example, 40
		// items give 2 + 1 = 3 pages.
		var itemRate = gameController.GetComponent<GameControllerScript>().MAX_ITEM / 15;
		int amari ;
		if( (gameController.GetComponent<GameControllerScript>().MAX_ITEM % 15) != 0 ){ amari = 1; }else{ amari = 0; }
		var MAX_PAGE = itemRate + amari;
		// LButton shows on every page after the first, and RButton on every page before MAX_PAGE.
		// The label is 1-based.
		if( (PAGE+1) > 1) LButton.SetActive(true);
		if( (PAGE+1) < MAX_PAGE ) RButton.SetActive(true);
		pageLabel.GetComponent<UILabel>().text = (PAGE+1).ToString();
	}
	/* 特定の演出用にボタンを無効化 */
	public void hideButtons(){
		// createCollectScreen re-enables these three buttons.
		LButton.GetComponent<UIButton>().isEnabled = false;
		RButton.GetComponent<UIButton>().isEnabled = false;
		GButton.GetComponent<UIButton>().isEnabled = false;
	}
	/// <summary>
	/// Changes PAGE without rebuilding. Passing -1 makes the next createCollectScreen read
	/// lockLevel again.
	/// </summary>
	public void setPage(int val){
		PAGE = val;
	}
	public void prevPage(){
		// PAGE is not bounds-checked here. setNavButtons hides LButton on the first page and
		// RButton on the last.
		PAGE--;
		destroyKeyHolders();
		createCollectScreen();
	}
	public void nextPage(){
		PAGE++;
		destroyKeyHolders();
		createCollectScreen();
	}
}
