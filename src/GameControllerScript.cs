using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


#if UNITY_IOS

using UnityEngine.iOS;

#endif

public class GameControllerScript : MonoBehaviour
{
    public static int PLAY_COST = 2;

	public static int PAGE_RATE = 20;
    public static int MAX_PAGE = 14;

    public static int MAX_SAME = 1450;
    public static int SAME_RATE = 20;


    public static int DEMO_RATE = 50;

    public int MAX_ITEM;

    public int REWARD_COIN_SMALL;
    public int REWARD_COIN_MIDDLE;
    public int REWARD_COIN_BIG;

    public int CURRENT_MAX_SEREASE_NO = 4;
    public int seriesNo = 1;
    public int gettingItemNoInSeries;
    public int numOfCoinMax = 32;
    public int numOfDropingCoinMax = 12;
    public int NUM_OF_CAPSULE_MAX = 5;
    public int CAPSULE_RESPAWN_TIME = 90*60;
    public int COIN_RESPAWN_TIME = 30*60;
    public int FEVER_SPAN_TIME = 30*60;
	public int popupTime = 0;

    public bool isCanCapsuleSpawn;

    public TextAsset itemDataCSV;
    public TextAsset seriesDataCSV;
    public TextAsset scenarioDataCSV;

    public GameObject coinPrefab;
    public GameObject capsulePrefab;

    public GameObject capsulesArea;
    public GameObject coinArea;
    public GameObject ejectArea;
    public GameObject mainCamera;
    public GameObject back;
    public GameObject UIRoot;
    public GameObject UICamera;
    public GameObject presentButton;
    public GameObject feverButton;
    public GameObject feverNyanko;
    public GameObject feverBtnEffectPrefab;
    public GameObject CompRateLabel;
    public GameObject SeriesRateLabel;
    public GameObject CounterLabel;
    public GameObject LevelLabel;
    public GameObject expMeter;
    public GameObject HelpLabel;
    public GameObject machine;
    public GameObject openningPanel;
    public GameObject buttonBlocker;
    public GameObject mobileInput;
    public GameObject remainLabel;
    public GameObject remainLabelGF;
    public GameObject ejectedCapsule;
    public GameObject ejectedCapsuleUp;
    public GameObject ejectedCapsuleDown;
    public GameObject ejectedCapsuleInside;
    public GameObject ejectedCapsuleInsideBase;
    public GameObject fadeBack;

    public GameObject getItem;
    public GameObject itemWindow;
    public GameObject mesWindow;
    public GameObject collectWindow;
    public GameObject hazureButton;
    public GameObject numLabel;
    public GameObject itemNameLabel2;

    public GameObject tutorial1Prefab;
    public GameObject tutorial2Prefab;
    public GameObject tutorial3Prefab;
    public GameObject tutorial4Prefab;
    public GameObject tutorial5Prefab;

    public GameObject coinLabel;

    public GameObject nopeLabel;
    public GameObject nopeMaxLabel;
    public GameObject nopeIcon;

    public ItemData[] itemData;
    public ItemData[] itemDataInSeries;
    public SeriesData[] seriesData;
    public ScenarioData[] scenarioData;

    //Particles///////////////////////
    public GameObject bonusButtonParticle;
    public GameObject spawnParticle;
    public GameObject fireworksParticle;
    public GameObject changeParticle;
    public GameObject smokeParticle;
    public GameObject puffParticle;
    public GameObject[] starParticle;
    //////////////////////////////////

    public int[] isHaveItem; 
    public int[] isHaveSeries;

    public bool isFirstLaunch = true;
    public bool isFirstBonusCapsule = true;

    public bool isGEnable;

    public float itemWindowOpenGap = 2.0f;

    public AudioClip newItemSE;
    public AudioClip bonusCapsuleSE;
    public AudioClip bonusCapsule2SE;
    public AudioClip LevelUpSE;
    public AudioClip capsuleSpawnSE;
    public AudioClip capsuleOpenSE;
    public AudioClip coinSpawnSE;
    public AudioClip coinGetSE;
    public AudioClip noCoinSE;
    public AudioClip ShareBonusSE;
    public AudioClip boxOpenSE;
    public AudioClip[] catSE;
    public AudioClip[] rareSE;
    public AudioClip feverSE;
    public AudioClip feverBtnSE;

    GameObject soundController;
    MainCameraScript mainCameraScript;

    public DateTime lastDateTime;
    DateTime capsuleSapwnTime;
    DateTime feverSpanTime;
    public bool isFeverOK;
    
    int nextItemNo;

	int[] defaultItem = {5, 0, 2, 10, 3, 14,
								6, 1, 1, 11, 9, 5, 4};

    public int numOfCapsule;
    public int numOfGetCapsule;
    public int numOfBonusCapsule;
    public int numOfGetPage;
    public int numOfGetSame;
    public int lockLevel;
    public int[] numOfUnlockExp;

    public GameObject[] outline =new GameObject[4];
    GameObject[] bonusCapsle = new GameObject[15];

    public Sprite capsuleDownOrange;
    public Sprite capsuleDownRed;
    public Sprite capsuleDownGreen;
    public Sprite capsuleDownBlue;
    public Sprite capsuleDownYellow;
    public Sprite capsuleDownPurple;

    public int numOfCoin;
    public int numOfDropingCoin;

    bool isCapselNeedRespawn = true;


    public enum TUTORIAL_NAME
    {
        INSERT_COIN,        //0
        INSERT_COIN_AFTER,  //1
        ROTATE_LEVER,       //2
        ROTATE_LEVER_AFTER, //3
        GET_CAPSULE,        //4
        GET_CAPSULE_AFTER,  //5
        ITEM_DISC_SHOWING,  //6
        CHENGE_SCENE,       //7
        CHENGE_SCENE_AFTER, //8
        GET_COIN,           //9
        GET_COIN_AFTER,     //10
        TUTORIAL_FINISHED   //11
    }

    public bool isComp;
    public TUTORIAL_NAME tutorialStage;
    GameObject tutorialObj;

    public bool isInReview;
    public bool isPresentBoxAlreadyShown = false;

    public bool isNotificationAsked = false;

    bool isCoupsuleReward;
    int rewardKind;

    bool isFinishedPlaying;

    public GameObject DebuglLabel;
    public GameObject admob;

    public GameObject bonusPanel;
    public GameObject bonusLabel;
    public GameObject bonusLabel2;
    public GameObject bonusCoin;
    public GameObject presentBox;
    public GameObject presentEffect;
    public GameObject getBtn;
    public GameObject bonusBack;
    public GameObject bonusEffect;


    void Awake ()
    {

		QualitySettings.vSyncCount = 0;    // 垂直同期をオフに
		Application.targetFrameRate = 30; // 30FPSに固定する

        openningPanel.SetActive(true);

        //アイテムのCSV読み込み
        string[,] thisCsv = CSVReader.SplitCsvGrid(itemDataCSV.text);

		itemData = new ItemData[thisCsv.GetUpperBound(1)];
        for (int i = 1;i< thisCsv.GetUpperBound(1); i++)
        {
           

            itemData[i].itemNo = int.Parse( thisCsv[0,i]);
            itemData[i].seriesNo = int.Parse(thisCsv[1, i]);
            itemData[i].picFileName = thisCsv[2, i];
            itemData[i].itemName = thisCsv[3, i];
            itemData[i].itemDescription = thisCsv[4, i];
            itemData[i].rarelyty = thisCsv[5, i];
            itemData[i].posX = float.Parse( thisCsv[6,i]);
            itemData[i].posY = float.Parse( thisCsv[7, i]);
            itemData[i].gapX = float.Parse(thisCsv[8, i]);
            itemData[i].gapY = float.Parse( thisCsv[9, i]);
            itemData[i].prevItemNo = int.Parse( thisCsv[10, i]);
            itemData[i].nextItemNo = int.Parse(thisCsv[11, i]);
            itemData[i].shareRate = int.Parse(thisCsv[12, i]);
        }




        //シリーズに関するCSV 読み込み
        string[,] thisSeriesCsv = CSVReader.SplitCsvGrid(seriesDataCSV.text);

        seriesData = new SeriesData[thisSeriesCsv.GetUpperBound(1)];

        for (int i = 1; i < thisSeriesCsv.GetUpperBound(1); i++)
        {
            seriesData[i].seriesNo = int.Parse(thisSeriesCsv[0, i]);

            seriesData[i].seriesNameJ = thisSeriesCsv[1, i];
            seriesData[i].seriesNameE = thisSeriesCsv[2, i];

            seriesData[i].DirectoryName = thisSeriesCsv[3, i];
            seriesData[i].machieFileName = thisSeriesCsv[4, i];
            seriesData[i].miniMachieFileName = thisSeriesCsv[5, i];

			seriesData[i].titleFileName = thisSeriesCsv[6, i];

			seriesData[i].backPicFileName = thisSeriesCsv[7, i];


		}



        //******シリーズ物語の読み込み**********

        string[,] thisScenarioCsv = CSVReader.SplitCsvGrid(scenarioDataCSV.text);

        scenarioData = new ScenarioData[thisScenarioCsv.GetUpperBound(1)];

        for (int i = 1; i < thisScenarioCsv.GetUpperBound(1); i++)
        {
            scenarioData[i].scenarioNo = int.Parse(thisScenarioCsv[0, i]);

            scenarioData[i].scenarioDate = thisScenarioCsv[1, i];

            scenarioData[i].scenarioText = thisScenarioCsv[2, i];

            scenarioData[i].numOfFonts = int.Parse(thisScenarioCsv[3, i]);
        }


        //初めてか否か
        isFirstLaunch = PlayerPrefsX.GetBool("FLAGFIRSTLAUNCH",true);
        //シリーズ1から開始
        seriesNo = 1;


        //*****これまで保存データ読み込み************

        isGEnable = PlayerPrefsX.GetBool("FLAGGENABLE", true);
        //G有効無効フラグを反映
        if (isGEnable)
        {
			mobileInput.GetComponent<MobileInput>().enableG();
		}
        else
        {
			mobileInput.GetComponent<MobileInput>().disenableG();
		}

        isInReview = false;

    }

    // Use this for initialization
    void Start()

    {
        mainCameraScript = mainCamera.GetComponent<MainCameraScript>();
        soundController = GameObject.Find("SoundController");


        //各データを初期化しまたデータがあれば読み込み
        //ボーナスカプセルの保存データ読み込む/////////////////////////////////////////
        isFirstBonusCapsule = PlayerPrefsX.GetBool("FLAGFIRSTBONUS", true);
        /////////////////////////////////////////////////////////

        //所持コイン
        if(PlayerPrefs.GetInt("NUMOFCOIN", -1) == -1)
        {
            numOfCoin = 10;
        }
        else
        {
            numOfCoin = PlayerPrefs.GetInt("NUMOFCOIN");
        }


        //投入済みコイン数も読み出す/////////////////////////////////////////////////////////
        if (PlayerPrefs.GetInt("NUMOFDROPCOIN", 0) == 0)
        {
            numOfDropingCoin = 0;
            if(isFirstLaunch)
            {
                numOfDropingCoin = 10;
            }
        }
        else
        {
            numOfDropingCoin = PlayerPrefs.GetInt("NUMOFDROPCOIN");
        }
        /////////////////////////////////////////////////////////

        ///所持カプセル数読み出す//////////////////////////////////////////////////////////
        if (PlayerPrefs.GetInt("NUMOFCAPSULE", -1) == -1)
        {
            numOfCapsule = NUM_OF_CAPSULE_MAX;
        }
        else
        {
            numOfCapsule = PlayerPrefs.GetInt("NUMOFCAPSULE");

           
        }
        isCapselNeedRespawn = true;

		//*****************************************************************

		//取得カプセル数を読み込み
		if (PlayerPrefs.GetInt ("NUMOFGETCAPSULE", 0) == 0) {
			numOfGetCapsule = 0;
		} else {
			numOfGetCapsule = PlayerPrefs.GetInt ("NUMOFGETCAPSULE");
		}

        reflashCounterLabel();

        //ボーナスカプセル残数を読み込み
        if (PlayerPrefs.GetInt("NUMOFBUNUSCAPSULE", 0) == 0)
        {
            numOfBonusCapsule = 0;
        }
        else
        {
            numOfBonusCapsule = PlayerPrefs.GetInt("NUMOFBUNUSCAPSULE");
        }


        //ノペ取得数
        if (PlayerPrefs.GetInt("NUMOFPAGE", 0) == 0)
        {
            numOfGetPage = 0;
        }
        else
        {
            numOfGetPage = PlayerPrefs.GetInt("NUMOFPAGE");
        }

        //背景を設定
        back.GetComponent<BackScript>().SetBack();

		//同じアイテム数読み込み
		if (PlayerPrefs.GetInt("NUMOFSAME", 0) == 0) {
			numOfGetSame = 0;
		} else {
			numOfGetSame = PlayerPrefs.GetInt("NUMOFSAME");
		}

        //ロック解除レベルを読み込み
        if (PlayerPrefs.GetInt("LOCKLEVEL", 0) == 0)
        {
            lockLevel = 0;
        }
        else
        {
            lockLevel = PlayerPrefs.GetInt("LOCKLEVEL");
        }

        if (lockLevel > collectWindow.GetComponent<CollectWindow>().getMaxLockLevel())
        {
            lockLevel = collectWindow.GetComponent<CollectWindow>().getMaxLockLevel();
        }



        //チュートリアルステージ読み込み
        if (PlayerPrefs.GetInt("TUTORIALSTAGE", 0) == 0)
        {
            tutorialStage = TUTORIAL_NAME.INSERT_COIN;

        }
        else
        {
            tutorialStage = (TUTORIAL_NAME)PlayerPrefs.GetInt("TUTORIALSTAGE");
        }


        //最後にあそんだ時間
        if (PlayerPrefs.GetString("LASTDATETIME", string.Empty) == string.Empty)
        {
            lastDateTime = System.DateTime.UtcNow;

        }
        else
        {

            long tempSecondsLast = System.Convert.ToInt64(PlayerPrefs.GetString("LASTDATETIME"));

            lastDateTime = System.DateTime.FromBinary(tempSecondsLast);


        }

		//最後にカプセル補充した時間
		if (PlayerPrefs.GetString("CAPSULESPAWNTIME", string.Empty) == string.Empty) {
			capsuleSapwnTime = System.DateTime.UtcNow;

		} else {

			long tempSecondsLast = System.Convert.ToInt64(PlayerPrefs.GetString("CAPSULESPAWNTIME"));

			capsuleSapwnTime = System.DateTime.FromBinary(tempSecondsLast);


		}


        //フィーバーボタンを使った時間
        if (PlayerPrefs.GetString("FEVERSPANTIME", string.Empty) == string.Empty)
        {
            feverSpanTime = System.DateTime.MinValue;

        }
        else
        {

            long tempSecondsLast = System.Convert.ToInt64(PlayerPrefs.GetString("FEVERSPANTIME"));

            feverSpanTime = System.DateTime.FromBinary(tempSecondsLast);


        }

        //所有可否データの生成及び読み出し
        isHaveItem = new int[itemData.GetUpperBound(0) + 1];
        int[] loadedArray = PlayerPrefsX.GetIntArray("HAVEITEM", 0, isHaveItem.GetUpperBound(0) + 1);
		for (int i = 0; i<loadedArray.GetUpperBound(0)+1; i++)
        {
            isHaveItem[i] = loadedArray[i];
        }

        //シリーズの有無読み込み
        isHaveSeries = new int[seriesData.GetUpperBound(0) + 1];
        int[] loadedSeriesArray = PlayerPrefsX.GetIntArray("HAVESERIES", 0, isHaveSeries.GetUpperBound(0) + 1);
        for (int i = 0; i < loadedSeriesArray.GetUpperBound(0) + 1; i++)
        {
            isHaveSeries[i] = loadedSeriesArray[i];
        }
        isHaveSeries[1] = 1;//1シリーズ目のカウンターがうごかなないのを防ぐ


        changeSeries( seriesNo );


        //コンプレートの保存データを読み込み
        isComp = PlayerPrefsX.GetBool("FLAGGCOMP", false);
        /////////////////////////////////////////////////////////

        isNotificationAsked = PlayerPrefsX.GetBool("FLAGNOTIFICATION", false);
        //通知の許可状態を確認
        if(isNotificationAsked)
        {
            #if UNITY_ANDROID
            UniLocalNotification.Initialize();
            #endif
            #if UNITY_IOS
			NotificationServices.RegisterForRemoteNotificationTypes(RemoteNotificationType.Alert | RemoteNotificationType.Badge | RemoteNotificationType.Sound);
            #endif
            mainCameraScript.isNotificationPermitted = UniLocalNotification.IsLocalNotificationPermitted();
        }

        nextItemNo = PlayerPrefs.GetInt("NEXTITEMNO", 0);

        //***************************************************************
       
        for (int i = 0; i < numOfDropingCoin; i++) {
            redropCoin();
        }


		reflashSameCount ();

		admob = GameObject.Find ("AdMob");

      
    }



    // Update is called once per frame
    void Update()
    {
        coinLabel.GetComponent<UILabel>().text = numOfCoin.ToString();

      

        //各カプセルのリスポーン待ち
        if (capsulesArea.activeSelf)
        {
            if (numOfCapsule <= 0)
            {

                TimeSpan reSpawn = TimeSpan.FromSeconds(CAPSULE_RESPAWN_TIME) - (DateTime.UtcNow - capsuleSapwnTime);
                remainLabelGF.GetComponent<UILabel>().text = ((int)reSpawn.TotalMinutes).ToString() + ":" + reSpawn.Seconds.ToString("00");

                if (System.DateTime.UtcNow - capsuleSapwnTime >= TimeSpan.FromSeconds(CAPSULE_RESPAWN_TIME))
                {
                    //ボーナスカプセルの数を先に決める
                    int num = UnityEngine.Random.Range(0, 101);
                    if (num < 5)
                    {
                        numOfBonusCapsule = UnityEngine.Random.Range(1, 4);

                    }
                    else if (num < 15)
                    {
                        numOfBonusCapsule = UnityEngine.Random.Range(1, 3);
                        
                    }
                    else if (num < 50)
                    {
                        numOfBonusCapsule = 1;

                    }

                    //もしボーナスカプセルの量が超えていたら、、、
                    if( numOfBonusCapsule > getNumberOfNotGetItem())
                    {
                        numOfBonusCapsule = getNumberOfNotGetItem();
                    }

                    //最大数までリスポーン
                    respawnCapsule(NUM_OF_CAPSULE_MAX);
    
                    isCapselNeedRespawn = false;

                    remainLabelGF.GetComponent<UILabel>().text = "入荷済み";

                    //ゲームフィーチャーウィンドウを閉じる
                    mainCameraScript.closeGameFeatWindow();
                    mainCameraScript.isGFWindowOpend = false;


                }

                
            }

        }
        

        //もし機械なら一定時間毎にコイン投入
        if (mainCameraScript.scene == MainCameraScript.SCENE_NAME.COIN)
        {
			float delay = 0;
			int dropCount = 0;
            TimeSpan reSpawn = DateTime.UtcNow - lastDateTime;


            if (reSpawn >= TimeSpan.FromSeconds(COIN_RESPAWN_TIME))
            {

                while (reSpawn >= TimeSpan.FromSeconds(COIN_RESPAWN_TIME))
                {
                    //コインが上限未満のときだけ追加
                    if (numOfDropingCoin + dropCount < numOfDropingCoinMax)
                    {
                        delay += 0.1f;

                        Invoke("dropCoin", delay);
                        dropCount++;
                      


                    }
					else
                    {
                        lastDateTime = System.DateTime.UtcNow;
                        break;
                    }

                    reSpawn -= TimeSpan.FromSeconds(COIN_RESPAWN_TIME);

                    lastDateTime += TimeSpan.FromSeconds(COIN_RESPAWN_TIME);
                }

           
            }




        }


        //時間経過でフィーバーボタンを再表示
        if (!isFeverOK && DateTime.UtcNow - feverSpanTime >= TimeSpan.FromSeconds(FEVER_SPAN_TIME))
        {
            isFeverOK = true;
            feverButton.SetActive(true);
            feverBtnFade(1.0f);
            feverButton.GetComponent<Button>().interactable = true;
        }

        //チュートリアルステージアップ
        if (tutorialStage < TUTORIAL_NAME.TUTORIAL_FINISHED)
        {
            showTutorial();
        }


        //リワードアイテム表示
        if(rewardKind != 0)
        {
            //コインの場合

            if (rewardKind == 1)
            {
                addCoinFromTapjoy();

            }
            else
            {
                startFeverMode();

            }

            rewardKind = 0;
        }


    }

    void showTutorial()
    {
        switch (tutorialStage)
        {
            case TUTORIAL_NAME.INSERT_COIN:
                tutorialObj = Instantiate(tutorial1Prefab);
                tutorialObj.SetActive(true);
                tutorialStage = TUTORIAL_NAME.INSERT_COIN_AFTER;
                break;
            case TUTORIAL_NAME.INSERT_COIN_AFTER:
                break;
            case TUTORIAL_NAME.ROTATE_LEVER:
                tutorialObj = Instantiate(tutorial2Prefab);
                tutorialObj.SetActive(true);
                tutorialStage = TUTORIAL_NAME.ROTATE_LEVER_AFTER;
                break;
            case TUTORIAL_NAME.ROTATE_LEVER_AFTER:
                break;
            case TUTORIAL_NAME.GET_CAPSULE:
                tutorialObj = Instantiate(tutorial3Prefab);
                tutorialObj.SetActive(true);
                tutorialStage = TUTORIAL_NAME.GET_CAPSULE_AFTER;
                break;
            case TUTORIAL_NAME.GET_CAPSULE_AFTER:
                break;
            case TUTORIAL_NAME.ITEM_DISC_SHOWING:
                break;
            case TUTORIAL_NAME.CHENGE_SCENE:
                tutorialObj = Instantiate(tutorial4Prefab);
                tutorialObj.SetActive(true);
                tutorialStage = TUTORIAL_NAME.CHENGE_SCENE_AFTER;
                break;
            case TUTORIAL_NAME.CHENGE_SCENE_AFTER:
                break;
            case TUTORIAL_NAME.GET_COIN:
                tutorialObj = Instantiate(tutorial5Prefab);
                tutorialObj.SetActive(true);
                tutorialStage = TUTORIAL_NAME.GET_COIN_AFTER;
                break;
            case TUTORIAL_NAME.GET_COIN_AFTER:
                break;
            case TUTORIAL_NAME.TUTORIAL_FINISHED:
                break;

        }

        saveGameData();


    }

    public void tutorialStageUp()
    {
        Destroy(tutorialObj);
        tutorialStage = tutorialStage + 1;

    }

    void OnApplicationPause(bool pauseStatus)
    {
        //アプリケーションがポーズされたら
        if (pauseStatus)
        {
            //残りカプセルが0でかつ通知を確認済みならば
            if (numOfCapsule <= 0 && isNotificationAsked )
            {
                mainCameraScript.isNotificationPermitted = UniLocalNotification.IsLocalNotificationPermitted();
                if(mainCameraScript.isNotificationPermitted)
                {
                    UniLocalNotification.Register((int)(TimeSpan.FromSeconds(CAPSULE_RESPAWN_TIME) - (DateTime.UtcNow - capsuleSapwnTime)).TotalSeconds, mainCameraScript.notificationMessage_Capsule, "もちぱんからのお知らせ");
                }
                

                
            }

        }
        
   

    }

    void OnApplicationQuit()
    {
        //プレイヤーデータ保存
        saveGameData();

        //PlayerPrefsをセーブ
        PlayerPrefs.Save();

    }

    public void saveGameData()
    {
        //そもそもゲームを開始したか否かのフラグを保存
        PlayerPrefsX.SetBool("FLAGFIRSTLAUNCH", isFirstLaunch);

        //ボーナスカプセルの保存データ
        PlayerPrefsX.SetBool("FLAGFIRSTBONUS", isFirstBonusCapsule);

        //Gフラグを保存
        PlayerPrefsX.SetBool("FLAGGENABLE", isGEnable);

        //コンプフラグを保存
        PlayerPrefsX.SetBool("FLAGGCOMP", isComp);

        //通知フラグ
        PlayerPrefsX.SetBool("FLAGNOTIFICATION", isNotificationAsked);

        //シリーズ数
        PlayerPrefs.SetInt("CURRENTSERIES", seriesNo);

        //現在の所持コイン
        PlayerPrefs.SetInt("NUMOFCOIN", numOfCoin);

        //投入済みコイン数
        PlayerPrefs.SetInt("NUMOFDROPCOIN", numOfDropingCoin);

        //現在の所持カプセル数
        PlayerPrefs.SetInt("NUMOFCAPSULE", numOfCapsule);

        //現在の取得カプセル数
		PlayerPrefs.SetInt("NUMOFGETCAPSULE", numOfGetCapsule);

        //現在のボーナスカプセルの残数
        PlayerPrefs.SetInt("NUMOFBUNUSCAPSULE", numOfBonusCapsule);

        //現在のノペ取得数
        PlayerPrefs.SetInt("NUMOFPAGE", numOfGetPage);

		//現在の同じアイテム数
		PlayerPrefs.SetInt("NUMOFSAME", numOfGetSame);


        //現在のロックの解除レベル
        PlayerPrefs.SetInt("LOCKLEVEL", lockLevel);

        PlayerPrefs.SetInt("TUTORIALSTAGE", (int)tutorialStage);


        //最後にコインを補充した時間を保存
        PlayerPrefs.SetString("LASTDATETIME", lastDateTime.ToBinary().ToString());

		//最終カプセル補充時間を保存
		PlayerPrefs.SetString("CAPSULESPAWNTIME", capsuleSapwnTime.ToBinary().ToString());


        //フィーバーボタン使用時間を保存
        PlayerPrefs.SetString("FEVERSPANTIME", feverSpanTime.ToBinary().ToString());





        PlayerPrefsX.SetIntArray("HAVEITEM", isHaveItem);//ITEM所持状況
        PlayerPrefsX.SetIntArray("HAVESERIES", isHaveSeries);//シリーズ所持状態
        PlayerPrefs.SetInt("NEXTITEMNO", nextItemNo);


    }


	//重複数に応じて表示したりしなかったり
	public void reflashSameCount()
	{
		if (numOfGetSame > 0)
		{
            nopeIcon.SetActive(true);
            nopeLabel.SetActive(true);
            nopeMaxLabel.SetActive(true);


            nopeLabel.GetComponent<UILabel> ().text = numOfGetSame.ToString ();


            int next;
            if (numOfGetSame <= 4) {
                next = 5;
            } else {
                next = ((numOfGetSame + DEMO_RATE) / DEMO_RATE)*DEMO_RATE;
            }



            if (numOfGetSame > MAX_SAME) {
                nopeMaxLabel.GetComponent<UILabel> ().text = string.Empty;
            } else {
                nopeMaxLabel.GetComponent<UILabel> ().text = "/" + next.ToString ();
			}

            if (next > MAX_SAME)
            {
                nopeMaxLabel.SetActive(false);
            }



        }
        else
		{
            nopeIcon.SetActive(false);
            nopeLabel.SetActive(false);
            nopeMaxLabel.SetActive(false);
        }



	}



	public void reflashCounterLabel ()
	{
        CounterLabel.GetComponent<UILabel> ().text = numOfGetCapsule.ToString ();

	}


    public int getUnlockExp(int level)
    {
        return numOfUnlockExp[level];

    }


    public int getSeriesCompRate()
    {

        return (int)(((float)getNumberOfHavingSeries() / (float)seriesData.GetUpperBound(0)) * 100);




    }

    public int getNumberOfHavingSeries()
    {
        int num = 0;

        for(int i = 0; i < seriesData.GetUpperBound(0)+1; i++)
        {
            if (isHaveSeries[seriesData[i].seriesNo] > 0)
            {
                num = num + 1;
            }
        }

        return num;
    }


    public int getCompRate()
    {
        return (int)(((float)getNumberOfHavingItem() / (float)getNumberOfItem(seriesNo)) * 100);
          



    }


	//現在のシリーズで所持しているアイテム数を返す
	public int getNumberOfHavingItem()
	{
		int num = 0;

		for(int i=0;i<itemDataInSeries.GetUpperBound(0)+1;i++)
		{
			if(isHaveItem[itemDataInSeries[i].itemNo]>0)
			{
				num = num + 1;
			}
		}



		return num;

	}



    public int getCompRate(int wantsSriesNo)
    {
        return (int)(((float)getNumberOfHavingItem(wantsSriesNo) / (float)getNumberOfItem(wantsSriesNo)) * 100);




    }

    public int getNumberOfHavingItem(int wantsSriesNo)
    {
        int num = 0;

        for (int i = 0; i < itemData.GetUpperBound(0) + 1; i++)
        {
            if (itemData[i].seriesNo == wantsSriesNo)
            {
                if (isHaveItem[itemData[i].itemNo] > 0)
                {
                    num = num + 1;
                }
            }
        }


        return num;

    }


    public int getNumberOfItem(int wantsSriesNo)
    {
        int num = 0;

        for (int i = 0; i < itemData.GetUpperBound(0) + 1; i++)
        {
            if (itemData[i].seriesNo == wantsSriesNo)
            {
                num = num + 1;
            }

        }

        return num;

    }



    //ロック解除レベルに応じて未取得の数を返す
    public int getNumberOfNotGetItem()
    {

        int num = 0;
        for(int i=1;i< (lockLevel + 1)*15+1;i++)
        {
            if (isHaveItem[itemData[i].itemNo] == 0)
            {
                num = num +1;
            }
        }


        return num;
    }


    //ロック解除レベルに応じていくら出現したかを返す
    public int getNumberOfAverrableItem(int wantsSriesNo)
    {

        int num = 0;
        for (int i = 0; i < (lockLevel + 1) * 15 + 1; i++)
        {
            if(itemData[i].seriesNo == wantsSriesNo)
            {
                num = num + 1;
            }
        }

        
        return num;
    }






    public void respawnCapsuleForInit()
    {
        /////カプセル配置///////////
        if (isCapselNeedRespawn)
        {
            respawnCapsule(numOfCapsule);


            isCapselNeedRespawn = false;
        }


    }

    public void respawnCapsule( int val)
    {



		int num = numOfBonusCapsule;
		for (int i = 0; i < val; i++)
        {

            

            GameObject capsule = Instantiate(capsulePrefab);
            capsule.transform.position = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(2, 2.1f), 0);
            capsule.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360f));
            capsule.GetComponent<Capsule>().capsleKind = (Capsule.CAPSULE_KIND)UnityEngine.Random.Range(0, 6);
            capsule.SetActive(true);
            capsule.transform.parent = capsulesArea.transform;



			if (num > 0) {
				num = num - 1;
				capsule.GetComponent<Capsule> ().isBonusCapsule = true;

                //ボーナスカプセルの初回メッセージ
                if (isFirstBonusCapsule)
                {
                    mesWindow.GetComponent<MesWindow>().showBonusCapsuleMessage();
                    isFirstBonusCapsule = false;
                }
            }
        }

        numOfCapsule = val;
        ////////////////////////////

    }




    public string getSeriesDirectory()
    {

        return seriesData[seriesNo].DirectoryName;

    }


    public SeriesData getSeriesData()
    {
        return seriesData[seriesNo];
    }
    /////////////////////////////////////////////////////////////////



    public void dropCoin()
    {
        if (numOfDropingCoin < numOfDropingCoinMax)
        {

            soundController.GetComponent<SoundController>().playSE(coinSpawnSE);

            GameObject coin = Instantiate(coinPrefab);

            //位置、種類を設定
            coin.transform.position = new Vector3(UnityEngine.Random.Range(-1.8f, 1.8f), UnityEngine.Random.Range(-5f, -7.8f), 0);
            coin.GetComponent<Coin>().coinKind = 0;
            coin.SetActive(true);
            coin.transform.parent = coinArea.transform;
            coin.GetComponent<Animator>().SetBool("isSpawn", true);


            //生成エフェクトを表示
            coin.GetComponent<Coin>().showSpawnEffect();

            numOfDropingCoin++;
        }

        saveGameData();

    }

	public void redropCoin()
	{
        GameObject coin = Instantiate(coinPrefab);

		//位置、種類を設定
		coin.transform.position = new Vector3(UnityEngine.Random.Range(-1.8f, 1.8f), UnityEngine.Random.Range(-5f, -7.8f), 0);
		coin.GetComponent<Coin>().coinKind = 0;
		coin.SetActive(true);
		coin.transform.parent = coinArea.transform;
        coin.GetComponent<Animator>().SetBool("isSpawn", true);

        //生成エフェクトを表示
        coin.GetComponent<Coin>().showSpawnEffect();

    }


    public void getCoin()
    {

        numOfDropingCoin = numOfDropingCoin - 1;

        saveGameData();

    }


    public void addCoin(int val)
    {
        numOfCoin = numOfCoin + val;
        if (numOfCoin > numOfCoinMax)
        {
            numOfCoin = numOfCoinMax;
        }

        saveGameData();

    }

	public void useCoin(int val)
	{
		numOfCoin = numOfCoin - val;
		if (numOfCoin < 0)
		{
			numOfCoin = 0;

		}

	}

    public void addGetCapsule(int val)
    {
		numOfGetCapsule = numOfGetCapsule + val;

		if (numOfGetCapsule > 9999)
		{
			numOfGetCapsule = 9999;
		}
		reflashCounterLabel ();

        

        if (numOfUnlockExp[lockLevel + 1] <= numOfGetCapsule)
        {
            CounterLabel.GetComponent<UIWidget>().color = new Color(0, 0, 1, 1);
            mainCameraScript.setEventName(MainCameraScript.EVENT_NAME.UNLOCK);
        }

    }


    public void incLockLevel()
    {
        lockLevel = lockLevel + 1;


        saveGameData();

    }



	public bool canPlayGame()
	{
		if (numOfCoin >= PLAY_COST)
		{
			return true;

		}else
		{
			return false;
		}


	}


	public bool playGame()
	{
		//コインの数を減らす//////////////////////
		bool isPlayableToSeries = canPlayGame ();

		if (isPlayableToSeries) {
			useCoin (PLAY_COST);

			//コインラベル青色
			coinLabel.GetComponent<UIWidget> ().color = new Color (0, 0, 1, 1);
		} else {
			//コイン足りない音
			soundController.GetComponent<SoundController>().playSE(noCoinSE);

			//コインラベル赤色
			coinLabel.GetComponent<UIWidget> ().color = new Color (1, 0, 0, 1);

			//コインラベル拡大縮小
			iTween.ScaleTo (coinLabel, new Vector3 (3f, 3f, 0f), 0.5f);
			iTween.ScaleTo(coinLabel, iTween.Hash("scale", new Vector3(2f, 2f, 0f), "time", 0.5f, "delay", 0.5f));
		}
		/////////////////////////////////////////

		//コインラベルの色を戻す
		Invoke ("resetCoinLabelColor", 1.0f);

		return isPlayableToSeries;

	}

    void resetCoinLabelColor()
    {
        coinLabel.GetComponent<UIWidget>().color = new Color(0.5f, 0.6f, 1f, 1f);
    }



    public void addCoinFromTapjoy()
    {
        //ボーナスパネル表示
        bonusPanel.SetActive(true);


        buttonBlocker.SetActive(true);
        //リワード取得音
        soundController.GetComponent<SoundController>().playSE(ShareBonusSE);

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 0.7f, "time", 0.5f, "delay", 0.2f, "onupdate", "bonusBacklFade", "easetype", iTween.EaseType.linear));

    }



    public void openPresentBox()
    {
        //サウンド
        soundController.GetComponent<SoundController>().playSE(boxOpenSE);

        //受け取り削除
        getBtn.SetActive(false);

        //BonusPanelのアニメーションをとめる
        bonusPanel.GetComponent<Animator>().enabled = false;

        //揺れる
        iTween.ShakePosition(bonusPanel, iTween.Hash("x", 0.1f, "time", 1f ));

        Invoke("openPresentBox2", 1.5f);

    }

    public void openPresentBox2()
    {
        //値だし
        bonusLabel.SetActive(true);
        bonusLabel2.SetActive(true);
        bonusCoin.SetActive(true);
        bonusEffect.SetActive(true);
        presentEffect.SetActive(false);

        //値だし音
        soundController.GetComponent<SoundController>().playSE(coinGetSE);

        int coinval = 5;

        int kuji = UnityEngine.Random.Range(0, 101);

        if (kuji < 2)
        {
            coinval = REWARD_COIN_BIG;
            bonusLabel2.GetComponent<UILabel>().text = "大吉";
            bonusLabel2.GetComponent<UIWidget>().color = new Color(1, 0, 0, 1);

        }
        else if (kuji < 25)
        {
            coinval = REWARD_COIN_MIDDLE;
            bonusLabel2.GetComponent<UILabel>().text = "中吉";
            bonusLabel2.GetComponent<UIWidget>().color = new Color(0, 1, 0, 1);


        }
        else
        {
            coinval = REWARD_COIN_SMALL;
            bonusLabel2.GetComponent<UILabel>().text = "小吉";
            bonusLabel2.GetComponent<UIWidget>().color = new Color(0, 0, 1, 1);


        }



        bonusLabel.GetComponent<UILabel>().text = "+" + coinval.ToString();

        getBonusCoin(coinval);


        //Panelフェード
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "delay", 2f, "onupdate", "bonusLabelFade", "oncomplete", "resetBonusPanel", "easetype", iTween.EaseType.linear));

        //Itemフェード
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.5f, "delay", 1.5f, "onupdate", "bonusPanelFade", "easetype", iTween.EaseType.linear));

        //Backフェード
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.7f, "to", 0f, "time", 1f, "delay", 2f, "onupdate", "bonusBacklFade", "easetype", iTween.EaseType.linear));


    }

    void getBonusCoin(int val)
    {
        numOfCoin = numOfCoin + val;
        if (numOfCoin > numOfCoinMax)
        {
            numOfCoin = numOfCoinMax;
        }

        saveGameData();

        coinLabel.GetComponent<UIWidget>().color = new Color(1, 1, 0, 1);

        //iTweenで拡大縮小
        iTween.ScaleTo(coinLabel, new Vector3(3f, 3f, 0f), 0.5f);
        iTween.ScaleTo(coinLabel, iTween.Hash("scale", new Vector3(2f, 2f, 0f), "time", 0.5f, "delay", 1f));

        Invoke("resetCoinLabelColor", 2.0f);

    }

    void bonusLabelFade(float val)
    {
        bonusLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
        bonusLabel2.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
        bonusCoin.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
    }

    void bonusPanelFade(float val)
    {
        presentBox.GetComponent<UIWidget>().color = new Color(1, 1, 1, val);
    }

    void bonusBacklFade(float val)
    {
        fadeBack.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
    }

    void resetBonusPanel()
    {
        //初期化
        bonusPanel.SetActive(false);


        bonusLabel.SetActive(false);
        bonusLabel2.SetActive(false);
        bonusCoin.SetActive(false);
        bonusEffect.SetActive(false);

        //受け取りボタン
        getBtn.SetActive(true);

        //パーティクル
        presentEffect.SetActive(true);

        //BonusPanelのアニメーションをとめているので再開
        bonusPanel.GetComponent<Animator>().enabled = true;


        //色
        bonusLabel.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
        bonusLabel2.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
        bonusCoin.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
        presentBox.GetComponent<UIWidget>().color = new Color(1, 1, 1, 1);
        bonusBack.GetComponent<UIWidget>().color = new Color(0, 0, 0, 0);

        //プレゼントボタン解除
        buttonBlocker.SetActive(false);
    }



    public void addBonusCoin(int val)
	{
		numOfCoin = numOfCoin + val;
		if (numOfCoin > numOfCoinMax)
		{
			numOfCoin = numOfCoinMax;
		}

		saveGameData();

		//値だし音
		soundController.GetComponent<SoundController>().playSE(coinGetSE);

		//コインラベル黄色
		coinLabel.GetComponent<UIWidget>().color = new Color(1, 1, 0, 1);

		//コインラベルの色を戻す
		Invoke("resetCoinLabelColor", 2.0f);

	}

    public void getCapsule()
    {
        numOfCapsule = numOfCapsule - 1;

    }



    void openGameFeatWindow()
    {
        //MainCameraScriptに任せる
        mainCameraScript.openGameFeatWindow();


    }


    public void makeItemDataInSeries(int seriesNo )
    {
        int num = 0;

        //シリーズ番号に対応するアイテム数を数える
        for (int i = 1; i < itemData.GetUpperBound(0) + 1; i++)
        {
            if (itemData[i].seriesNo == seriesNo)
            {
                num += 1;
            }
        }


        itemDataInSeries = new ItemData[num];

        int j = 0;

        //添字を0から付けていくカウンターを初期化してからループ
        for (int i = 1; i < itemData.GetUpperBound(0) + 1; i++)
        {
            if (itemData[i].seriesNo == seriesNo)
            {
                itemDataInSeries[j] = itemData[i];
                j += 1;
            }
        }




        MAX_ITEM = itemDataInSeries.GetUpperBound(0) + 1;


    }


    public void changeSeries(int val)
    {
        seriesNo = val;

        //カプセル内アイテムの切り替え
        makeItemDataInSeries(seriesNo);

    }



    public void setGettingItemNo(bool isNoSame)
    {
        int num = 0;

		//もしコンプ状態だったら必ずハズレ
		if (isNoSame && getNumberOfNotGetItem() <= 0)
		{
			isNoSame = false;
		}

		if (numOfGetCapsule < defaultItem.GetUpperBound(0)+1) {
			gettingItemNoInSeries = defaultItem [numOfGetCapsule];
			return;
		}

        if (nextItemNo != 0)
        {
            for (int i = 0; i < itemDataInSeries.GetUpperBound(0) + 1; i++)
            {
                if (itemDataInSeries[i].itemNo == nextItemNo)
                {
                    num = i;
                    break;
                }

            }


            if (isHaveItem[itemDataInSeries[num].itemNo] == 0)
            {
                gettingItemNoInSeries = num;

                nextItemNo = itemDataInSeries[num].nextItemNo;

                return;
            }
        }



        int rand = UnityEngine.Random.Range(0, 101);

        //取得数によってノペの確率が変わるように
        int pageRate = PAGE_RATE;
        if (numOfGetPage > 120)
        {
            pageRate = PAGE_RATE / 4;

        }
        else if(numOfGetPage > 87)
        {
            pageRate = PAGE_RATE / 2 ;

        } else if(numOfGetPage > 51)
        {
            pageRate = (PAGE_RATE / 4)*3;

        }



		if (isNoSame)
		{
			pageRate = 0;

		}




        if (rand < pageRate)
        {
            //ノペである印
            num = -1;
            gettingItemNoInSeries = num;
            return;

        }



        rand -= PAGE_RATE;



        bool searching = true;

		if (isNoSame)
		{
			while (searching)
            {


                num = UnityEngine.Random.Range(0, (lockLevel + 1)*15);


                if (isHaveItem[itemDataInSeries[num].itemNo] == 0)
				{
					searching = false;
				}
			}


		}else
		{

			if (rand < SAME_RATE)
			{
				//すでに持ってる部品
				while (searching)
				{

					num = UnityEngine.Random.Range(0, (lockLevel + 1)*15);

                    if(isHaveItem[itemDataInSeries[num].itemNo] > 0)
					{
						searching = false; 
					}
				}

			}else
			{




				//前提部品を所持している、または前提部品が無い部品


				while (searching)
				{

					num = UnityEngine.Random.Range(0, (lockLevel + 1)*15);


                    if (itemDataInSeries[num].prevItemNo == 0)
					{
						searching = false; 

					}else if (isHaveItem [itemDataInSeries [num].prevItemNo] > 0)
					{
						searching = false; 
					}
				}


			}
		}
			


        gettingItemNoInSeries = num;

        if (nextItemNo == 0)
        {
            nextItemNo = itemDataInSeries[num].nextItemNo;
        }
        else
        {

            if (itemDataInSeries[num].nextItemNo != 0)
            {

                if (isHaveItem[itemDataInSeries[num].nextItemNo] == 0)
                {

                    nextItemNo = itemDataInSeries[num].nextItemNo;
                }
            }

        }

    }


    public void addBonusCapsule(int val)
    {

        if (NUM_OF_CAPSULE_MAX - numOfCapsule >= val)
        {
            for (int i = 0; i < val; i++)
            {

                GameObject capsule = Instantiate(capsulePrefab);
                capsule.transform.position = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(2, 2.1f), 0);
                capsule.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360f));
                capsule.GetComponent<Capsule>().capsleKind = (Capsule.CAPSULE_KIND)UnityEngine.Random.Range(0, 6);
                capsule.SetActive(true);
                capsule.transform.parent = capsulesArea.transform;
                capsule.GetComponent<Capsule>().isBonusCapsule = true;
                numOfBonusCapsule = numOfBonusCapsule + 1;
                numOfCapsule = numOfCapsule + 1;
            }

        }
        else
        {
            //もう十分カプセルがあったら
            //　普通のカプセルを探してボーナスに変える

            for (int i = 0; i < capsulesArea.transform.childCount; i++)
            {
                GameObject childObj = capsulesArea.transform.GetChild(i).gameObject;

                if (val > 0)
                {

                    if (childObj.name == "Capsule(Clone)")
                    {
                        if (childObj.GetComponent<Capsule>().isBonusCapsule == false)
                        {
                            childObj.GetComponent<Capsule>().isBonusCapsule = true;
                            numOfBonusCapsule = numOfBonusCapsule + 1;
                            val = val - 1;
                        }
                    }
                }
            }
        }


        soundController.GetComponent<SoundController>().playSE(capsuleSpawnSE);


        //もしボーナスカプセルへのガイドメッセージがまだだったら表示して終わったことにする
        if (isFirstBonusCapsule)
        {
            mesWindow.GetComponent<MesWindow>().showBonusCapsuleMessage();
            isFirstBonusCapsule = false;
        }


		saveGameData();

    }



    public void ejectCapsule()
    {
        float mostCloseDist = 999999;
        GameObject capsule = null;

        for (int i = 0; i < capsulesArea.transform.childCount; i++)
        {
            GameObject childObj = capsulesArea.transform.GetChild(i).gameObject;

            if (childObj.name == "Capsule(Clone)")
            {
                float dist = Vector3.Distance(childObj.transform.position, ejectArea.transform.position);
                if (dist < mostCloseDist)
                {
                    mostCloseDist = dist;
                    capsule = childObj;
                }
            }
        }

        if (capsule != null)
        {

            //取り出し口へ移動（取得演出）

            iTween.MoveTo(capsule, iTween.Hash("position", new Vector3(-0.25f, -1.6f, 0), "time", 0.5f, "easetype", iTween.EaseType.easeInQuad));


            //名前を変えてループから除外
            capsule.name = "Capsule(ejected)";
            mainCameraScript.isInPlay = true;

            //数を減らす

            numOfCapsule = numOfCapsule - 1;


            capsuleSapwnTime = System.DateTime.UtcNow;


        }

    }



    //open capsule
    public void openEjectCapsule()
    {
        GameObject obj = GameObject.Find("Capsule(ejected)");
        if (obj != null)
        {


            //もしボーナスカプセルから出ていたら、、、、
            if (obj.GetComponent<Capsule>().isBonusCapsule)
            {
                numOfBonusCapsule = numOfBonusCapsule - 1;
            }





            //ボーナスカプセルからは未取得のアイテムを優先して排出
            if (obj.GetComponent<Capsule>().isBonusCapsule)
            {

                if (getNumberOfNotGetItem() > 0)
                {
                    setGettingItemNo(true);
                }else
                {
                    setGettingItemNo(false);
                }
            }
            else
            {
                //ノーマルカプセルからは普通に排出

                setGettingItemNo(false);
            }


            if (gettingItemNoInSeries == -1)
            {
                numOfGetPage++;

                if (numOfGetPage > MAX_PAGE)
                {
                    numOfGetPage = MAX_PAGE;
                }
            }
            else
            {

                int itemNo = itemDataInSeries[gettingItemNoInSeries].itemNo;


                if (isHaveItem[itemNo] > 0)
                {
                    numOfGetSame = numOfGetSame + 1;

                    if (numOfGetSame > 9999)
                    {
                        numOfGetSame = 9999;
                    }

                    //ラベルカラー
                    Invoke("setnopeLabelColor", 2.5f);
                    Invoke("resetnopeLabelColor", 4.5f);



                    //影色
                    ejectedCapsuleInside.GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 1);
                    ejectedCapsuleInsideBase.GetComponent<SpriteRenderer>().color = new Color(0.2f, 0.2f, 0.2f, 1);
                }


                else
                {

                    ejectedCapsuleInside.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                    ejectedCapsuleInsideBase.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                }


                ejectedCapsuleInside.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dots/" + itemNo.ToString("D3"));
                ejectedCapsuleInsideBase.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Dots/" + itemNo.ToString("D3") + "_d");
                
           

            }

            //アイテムウィンドウ設定
			itemWindow.GetComponent<ItemWindowScript> ().isBonusON = true;
			itemWindow.GetComponent<ItemWindowScript> ().SetItemWindow (gettingItemNoInSeries);

            //カプセル下部色代え
            switch (obj.GetComponent<Capsule>().capsleKind)
            {
                case Capsule.CAPSULE_KIND.NORMAL:
        default:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownOrange;
                    break;
                case Capsule.CAPSULE_KIND.RARE:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownRed;
                    break;
                case Capsule.CAPSULE_KIND.SUPER_RARE:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownPurple;
                    break;
                case Capsule.CAPSULE_KIND.ULTRA_RARE:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownGreen;
                    break;
                case Capsule.CAPSULE_KIND.MACHINE_RARE:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownBlue;
                    break;
                case Capsule.CAPSULE_KIND.COIN_RARE:
                    ejectedCapsuleDown.GetComponent<SpriteRenderer>().sprite = capsuleDownYellow;
                    break;
              

            }



            ejectedCapsule.transform.position = obj.transform.position;
            ejectedCapsule.transform.rotation = obj.transform.rotation;
            ejectedCapsule.SetActive(true);

            //アウトライン表示
            outline[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			outline[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			outline[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			outline[3].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

            Destroy(obj);

			iTween.MoveTo (ejectedCapsule, iTween.Hash ("x", 0f, "y", 1.3f, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.ScaleTo (ejectedCapsule, iTween.Hash ("scale", new Vector3 (1.2f, 1.2f, 1f), "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

			iTween.RotateTo (ejectedCapsule, iTween.Hash ("rotation", new Vector3 (0f, 0f, 0f), "delay", 0.1f, "time", 0.4f, "easetype", iTween.EaseType.linear));

			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0f, "to", 0.8f, "time", 0.5f, "onupdate", "backlFade", "easetype", iTween.EaseType.linear));

			iTween.ShakePosition (ejectedCapsule, iTween.Hash ("x", 0.1f, "delay", 0.7f, "time", 0.5f, "islocal", true));

            //遅らせて開く音
            Invoke("playCapsuleOpenSE", 1.5f);
            Invoke("showPuffEffect", 1.5f);

			iTween.MoveTo (ejectedCapsuleUp, iTween.Hash ("y", 0.5f, "islocal", true, "delay", 1.5f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.MoveTo (ejectedCapsuleDown, iTween.Hash ("y", -0.5f, "islocal", true, "delay", 1.5f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1f, "to", 0f, "delay", 1.8f, "time", 0.2f, "onupdate", "capsuleFade", "easetype", iTween.EaseType.linear));

			//取得した部品の表示
			iTween.ScaleTo (ejectedCapsuleInside, iTween.Hash ("scale", new Vector3 (.9f, .9f, 1f), "delay", 1.8f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
			iTween.MoveTo (ejectedCapsuleInside, iTween.Hash ("y", 0.67f,"z",0f, "islocal", true,"delay", 1.8f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));


            if (gettingItemNoInSeries == -1)
            {
                Invoke("itemWindowOpen", 2f);

                

            }else
            {
                //ダブりだったら新アイテム音ではなく落ち込んだような音


                int itemNo = itemDataInSeries[gettingItemNoInSeries].itemNo;
                if (isHaveItem[itemNo] == 0)
                {
                    Invoke("showNativeADforNewItem", 1.0f);

                    Invoke("itemWindowOpen", 2f);

                    Invoke("playRareSound", 3f);//Effectウィンドウと合わせる
                    Invoke("showStarEffect", 3f);//Effectウィンドウと合わせる

                }
                else
                {
                    Invoke("showNativeADforDaburi", 1.0f);
                    Invoke("reflashSameCount", 2.5f);
                    Invoke("playSameSound", 2.2f);


                }

                //獲得したアイテムの所持数を増やす
                itemNo = itemDataInSeries[gettingItemNoInSeries].itemNo;
                isHaveItem[itemNo] += 1;

			}


            //取得カプセル数を切り替え
            addGetCapsule(1);

            saveGameData();

        }


    }

    void showPuffEffect()
    {

        GameObject effect = Instantiate(puffParticle);
        effect.transform.position = ejectedCapsule.transform.position;

    }

    void showStarEffect()
    {
        int effectNum = 0;

        if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "R")
        {
            effectNum = 1;
        }
        else if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "SR")
        {
            effectNum = 2;
        }
        else if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "UR")
        {
            effectNum = 3;
        }
        else
        {
            effectNum = 0;
        }


        GameObject effect = Instantiate(starParticle[effectNum]);
        effect.transform.position = ejectedCapsuleInside.transform.position;


        


    }

    //サイクルの最後の部品だった場合のアンロック判定
    public void checkAllGetCurrentItem()
    {
        if (getNumberOfNotGetItem() <= 0)
        {
            mainCameraScript.setEventName(MainCameraScript.EVENT_NAME.UNLOCK);

        }
    }

    void setnopeLabelColor()
    {
        nopeLabel.GetComponent<UIWidget>().color = new Color(0, 0, 1, 1);

    }

    void resetnopeLabelColor()
    {
        nopeLabel.GetComponent<UIWidget>().color = new Color(0.5f, 0.6f, 1f, 1f);
    }




    //ハズレ外し with ハズレウィンドウ
    public void hideItems()
    {
        if (hazureButton.activeSelf != true)
        {
            return;
        }


        outline[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        outline[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        outline[2].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        outline[3].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 0.3f, "onupdate", "itemFade", "easetype", iTween.EaseType.linear));

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0.8f, "to", 0f, "time", 0.3f, "onupdate", "backlFade", "easetype", iTween.EaseType.linear));

		Invoke ("initEjectCapsule", 0.5f);
		Invoke ("reflashSameCount", 0.5f);


        //ネイティブ広告を閉じる
        hideNativeAD();

        //もし重複したら
		if ((gettingItemNoInSeries != -1) && (numOfGetSame > 0)) {

            //もし5個、または重複カウントの周期と一致していたら景品メッセージ
            if (numOfGetSame == 5 || (numOfGetSame % DEMO_RATE) == 0 )
            {

                //もし上限数を超えていなかったら
                if (numOfGetSame <= MAX_SAME)
                {
                    mainCameraScript.setEventName(MainCameraScript.EVENT_NAME.ALIEN);



                }

            }
        }

		//ナンバーラベル非表示
        numLabel.SetActive(false);
        itemNameLabel2.SetActive(false);
 

     

    }

    //重複時の広告表示
    void showNativeADforDaburi()
    {
        mainCameraScript.isRectshow = true;

        Invoke("sameCanSkip", 1.0f);

        mainCameraScript.showRectAD();
        mainCameraScript.hideBannerAD();
    }

    void showNativeADforNewItem()
    {
        mainCameraScript.isRectshow = true;

        mainCameraScript.showRectAD();
        mainCameraScript.hideBannerAD();
    }

    void sameCanSkip()
    {
        hazureButton.SetActive(true);
    }

    public void hideNativeAD()
    {
        if (mainCameraScript.isRectshow == true)
        {

            mainCameraScript.isRectshow = false;

            hazureButton.SetActive(false);
            mainCameraScript.hideRectAD();

            mainCameraScript.showBannerAD();
        }
    }






    //プレゼントボタンで動画リワードを再生
    public void pushPresentBtn()
    {
        isCoupsuleReward = false;
        ShowMovieRiwerd();
    }

    public void ShowMovieRiwerd()
    {
   
		isFinishedPlaying = false;
		if (admob.GetComponent<AdMob>().isPreparedMovieReward())
		{
            mainCameraScript.GetComponent<MainCameraScript>().hideBannerAD();

            admob.GetComponent<AdMob>().PlayRewardBasedVideo();
		}

    }


    public bool isPreparedMovieReward(){   
		
        return admob.GetComponent<AdMob>().isPreparedMovieReward();   
    
    }
    public void MovieRewardCallbackFinishedPlaying()
    {
		isFinishedPlaying = true;
    }


    public void MovieRewardCallbackAdClose()
    {
        //特典受け取れる（見終えた）ならば
		if (isFinishedPlaying == true) {

			if (isCoupsuleReward) {
                rewardKind = 2;
			} else {
                rewardKind = 1;
			}
		}
        mainCameraScript.showBannerAD();
    }


    //フィーバーボタン
    public void pushFeverBtn()
    {

        soundController.GetComponent<SoundController>().playSE(feverBtnSE);

        feverButton.GetComponent<Button>().interactable = false;

        //フェードアウト演出

        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.5f, "onupdate", "feverBtnFade", "easetype", iTween.EaseType.linear));

        //一秒後に非表示にして広告再生
        Invoke("deactivateFeverBtn", 1.0f);

        //多重実行防止
        isFeverOK = false;

        //時間経過で再びできるように時間保存
        feverSpanTime = System.DateTime.UtcNow;

        saveGameData();


        isCoupsuleReward = true;

        GameObject effect = Instantiate(feverBtnEffectPrefab);
        effect.transform.position = feverNyanko.transform.position;

		if (mainCameraScript.scene != MainCameraScript.SCENE_NAME.COIN)
		{
			mainCameraScript.ScrollToGachaScene();
		}
    }

    void deactivateFeverBtn()
    {
        feverButton.SetActive(false);
        ShowMovieRiwerd();
    }

    void feverBtnFade(float val)
    {
        feverNyanko.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, val);
        feverButton.GetComponent<CanvasGroup>().alpha = val;

    }

    public void startFeverMode()
    {
        soundController.GetComponent<SoundController>().playSE(feverSE);

        //花火
        for (int i = 0; i < 3; i++)
        {
            Invoke("showFireworks", (i * 1f));
        }


        int feverTimeCapusuleNum = 0;
        //カプセルを全部ボーナスカプセルに変更

        for (int i = 0; i < capsulesArea.transform.childCount; i++)
        {
            GameObject childObj = capsulesArea.transform.GetChild(i).gameObject;

            if (childObj.name == "Capsule(Clone)")
            {
                if (!childObj.GetComponent<Capsule>().isBonusCapsule)
                {

                    //変更演出付きで、ちょっと遅延させる
                    StartCoroutine(changeFlashCapsule(i * 0.14f, childObj));
                    feverTimeCapusuleNum++;
                }
            }
        }


        //足りない分あったら追加する
        if (NUM_OF_CAPSULE_MAX > numOfCapsule)
        {
            for (int i = numOfCapsule; i < NUM_OF_CAPSULE_MAX; i++)
            {
                Invoke("addFlashCapsule", feverTimeCapusuleNum * 0.14f);
                feverTimeCapusuleNum++;
            }
        }
    }


    IEnumerator changeFlashCapsule(float delay, GameObject obj)
    {
        //遅延
        yield return new WaitForSeconds(delay);

        obj.GetComponent<Capsule>().isBonusCapsule = true;
        numOfBonusCapsule++;

        //カプセル変更演出
        GameObject effect = Instantiate(changeParticle);
        effect.transform.position = obj.transform.position;


        soundController.GetComponent<SoundController>().playSE(capsuleSpawnSE);

    }

    void addFlashCapsule()
    {
        GameObject capsule = Instantiate(capsulePrefab);
        capsule.transform.position = new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), UnityEngine.Random.Range(2.6f, 2.9f), 0);
        capsule.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360f));
        capsule.GetComponent<Capsule>().capsleKind = (Capsule.CAPSULE_KIND)UnityEngine.Random.Range(0, 6);
        capsule.SetActive(true);
        capsule.transform.parent = capsulesArea.transform;
        capsule.GetComponent<Capsule>().isBonusCapsule = true;


        //ボーナスカプセルの残数
        numOfBonusCapsule = numOfBonusCapsule + 1;

        //存在数
        numOfCapsule = numOfCapsule + 1;

        //カプセル変更演出
        GameObject effect = Instantiate(changeParticle);
        effect.transform.position = capsule.transform.position;

        //カプセル煙演出
        GameObject effect2 = Instantiate(smokeParticle);
        effect2.transform.position = capsule.transform.position;

        

        //SE
        soundController.GetComponent<SoundController>().playSE(capsuleSpawnSE);

    }

    void showFireworks()
    {

        GameObject effect = Instantiate(fireworksParticle);
        effect.transform.position = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(3f, 4f), 0);



    }

    public void disappearFeverButton()
    {
        feverButton.SetActive(false);

        isFeverOK = false;

        //時間経過で再びできるように時間保存
        feverSpanTime = System.DateTime.UtcNow;

        saveGameData();
    }




    void itemWindowOpen()
    {

        soundController.GetComponent<SoundController>().playSE(newItemSE);

        getItem.GetComponent<GetItem>().itemWindowOpen(true);

    }

    void playRareSound()
    {
        if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "R")
        {
            soundController.GetComponent<SoundController>().playSE(rareSE[1]);
        }
        else if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "SR")
        {
            soundController.GetComponent<SoundController>().playSE(rareSE[2]);
        }
        else if (itemDataInSeries[gettingItemNoInSeries].rarelyty == "UR")
        {
            soundController.GetComponent<SoundController>().playSE(rareSE[3]);
        }
        else
        {
            soundController.GetComponent<SoundController>().playSE(rareSE[0]);
        }


    }

    void playSameSound()
    {
        int num = UnityEngine.Random.Range(0, 4);

        soundController.GetComponent<SoundController>().playSE(catSE[num]);

    }




    //取り出したカプセルの表示を初期状態に戻す
    public void initEjectCapsule()
    {
        ejectedCapsuleUp.transform.localPosition = Vector3.zero;
        ejectedCapsuleDown.transform.localPosition = Vector3.zero;
        ejectedCapsuleUp.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
        ejectedCapsuleDown.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
        ejectedCapsuleInside.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
        ejectedCapsuleInsideBase.GetComponent<SpriteRenderer>().color = new Color(.5f, .5f, .5f, 1);
        ejectedCapsule.transform.localScale = new Vector3(1f, 1f, 1f);
        ejectedCapsuleInside.transform.localScale = new Vector3(0.25f, 0.25f, 1);
        ejectedCapsuleInside.transform.localPosition = new Vector3(0f, 0f, 1.618181f);
        ejectedCapsule.SetActive(false);

        //閉じる音
        soundController.GetComponent<SoundController>().playSE(bonusCapsule2SE);

        //カプセルが無くなったら補充時間を記録（図鑑シーンのときは除く）
        mainCameraScript.isInPlay = false;
		if (numOfCapsule <= 0 && mainCameraScript.scene != MainCameraScript.SCENE_NAME.COLLECTION)
		{
			capsuleSapwnTime = System.DateTime.UtcNow;

		}

    }


    void itemFade(float val)
    {
        ejectedCapsuleInside.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
        ejectedCapsuleInsideBase.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
    }

    void capsuleFade(float val)
    {
        ejectedCapsuleUp.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
        ejectedCapsuleDown.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);
    }


    void playCapsuleOpenSE()
    {
        soundController.GetComponent<SoundController>().playSE(capsuleOpenSE);
    }

    void backlFade(float val)
    {
        fadeBack.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, val);

        //ガチャ画面ではフェード中はフィーバーボタンを無効にする
        if (mainCameraScript.scene == MainCameraScript.SCENE_NAME.COIN)
        {
            if (val <= 0f)
            {

                feverButton.GetComponent<Button>().interactable = true;
            } else if(val > 0f)
            {
				feverButton.GetComponent<Button>().interactable = false;
            }
        }
   
    }


    IEnumerator ViewGifCoroutine()
    {
        yield return StartCoroutine(ejectedCapsuleInside.GetComponent<UniGifTexture>().SetGifFromUrlCoroutine("Prize/" + (gettingItemNoInSeries + 1).ToString("D3") + ".gif", true));
    }


}
