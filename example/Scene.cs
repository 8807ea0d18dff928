/*
 * Builds the game's whole scene in World and returns its GameControllerScript. It first clears the
 * world. It then creates each object by name and sets every script's public references to the
 * objects and files it needs. Objects the game copies go under an inactive holder named "Prefabs",
 * and panels the game switches on later are created inactive. FillPlaceholders runs last, so it
 * reaches every component made above, prefabs included, and gives blank sprites and clips to
 * fields the scene leaves empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in the stand-in world, wired as the inspector would: one object for each
/// object the scripts reference, prefabs under an inactive holder, blank placeholder art and sound.
/// </summary>
public static class Scene {

	/// <summary>
	/// A null parent gives a null transform parent, so the object sits at the top level. Components
	/// are added in the order of the types given.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, params Type[] components) {
		var obj = new GameObject(name, components);
		obj.transform.parent = parent?.transform;
		return obj;
	}

	/// <summary>
	/// T goes first in the component list, followed by the extra types. The method returns the T
	/// component so callers can set its fields at once. For example,
	/// Add&lt;BGMSpeakerScript&gt;("BGMSpeaker", null, typeof(AudioSource)) makes one object
	/// holding both components.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, params Type[] more) where T : Component {
		return Obj(name, parent, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();
	}

	/// <summary>
	/// The object is created with its components and only then set inactive. It is meant for
	/// objects the game turns on itself later.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent, params Type[] components) {
		var obj = Obj(name, parent, components);
		obj.SetActive(false);
		return obj;
	}

	/// <summary>
	/// Reads Data/&lt;name&gt;.csv from the program's own folder; for example, Csv("ItemData")
	/// reads Data/ItemData.csv. A missing file throws from File.ReadAllText, which stops Build.
	/// </summary>
	static TextAsset Csv(string name) {
		return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".csv")));
	}

	/// <summary>Clears the world and builds a fresh scene; returns the game controller.</summary>
	public static GameControllerScript Build() {
		// Clearing first keeps a second Build from adding a second copy of every object to the
		// ones left from an earlier build.
		World.Clear();
		var prefabs = Hidden("Prefabs", null);
		// Each effect prefab gets a ParticleSystem, a Renderer and CFX_AutoDestructShuriken, whose
		// Start removes the object after 1 s.
		Func<string, GameObject> particle = name =>
			Obj(name, prefabs, typeof(ParticleSystem), typeof(Renderer), typeof(CFX_AutoDestructShuriken));

		// SoundController plays effects through the AudioSource on the object with this exact
		// name, so the name must not change.
		Obj("SoundController", null, typeof(SoundController), typeof(AudioSource));
		var bgm = Add<BGMSpeakerScript>("BGMSpeaker", null, typeof(AudioSource));
		// These six slots start as null; FillPlaceholders later fills them with clips named bgm0
		// to bgm5.
		bgm.bgm = new AudioClip[6];

		var gc = Add<GameControllerScript>("GameController");
		var camera = Add<MainCameraScript>("MainCamera");
		// MainCameraScript.Start stores this position as startPosition, and ScrollToGachaScene
		// moves the camera back to it.
		camera.transform.position = new Vector3(0, 0, -10);
		camera.notificationMessage_Capsule = "カプセルが入荷したよ！";
		// These IDs are plain labels. A BannerView's Name joins its size name and unit ID, so any
		// ID the AdMob script passes to a banner shows up in the event lines.
		var admob = Add<AdMob>("AdMob");
		admob.Android_BannerID = "android-banner";
		admob.iOS_BannerID = "ios-banner";
		admob.Android_RectID = "android-rect";
		admob.iOS_rectID = "ios-rect";
		admob.Android_RectID2 = "android-rect2";
		admob.iOS_rectID2 = "ios-rect2";
		admob.Android_MovieID = "android-movie";
		admob.iOS_MovieID = "ios-movie";
		admob.mainCamera = camera.gameObject;
		admob.gameController = gc.gameObject;
		bgm.gameController = gc.gameObject;

		gc.itemDataCSV = Csv("ItemData");
		gc.seriesDataCSV = Csv("SeriesData");
		gc.scenarioDataCSV = Csv("ScenarioData");
		// The fifteen values rise from 0 to 320.
		gc.numOfUnlockExp = new[] { 0, 10, 20, 35, 50, 70, 90, 110, 135, 160, 190, 220, 250, 285, 320 };
		gc.REWARD_COIN_SMALL = 5;
		gc.REWARD_COIN_MIDDLE = 10;
		gc.REWARD_COIN_BIG = 30;
		gc.mainCamera = camera.gameObject;
		gc.admob = admob.gameObject;

		// Effects
		gc.bonusButtonParticle = particle("bonusButtonParticle");
		gc.spawnParticle = particle("spawnParticle");
		gc.fireworksParticle = particle("fireworksParticle");
		gc.changeParticle = particle("changeParticle");
		gc.smokeParticle = particle("smokeParticle");
		gc.puffParticle = particle("puffParticle");
		gc.feverBtnEffectPrefab = particle("feverBtnEffect");
		// Four separate prefabs, named starParticle0 to starParticle3.
		gc.starParticle = Enumerable.Range(0, 4).Select(i => particle("starParticle" + i)).ToArray();
		// Four null slots each; FillPlaceholders names them catSE0 to catSE3 and rareSE0 to
		// rareSE3.
		gc.catSE = new AudioClip[4];
		gc.rareSE = new AudioClip[4];

		// The machine
		gc.capsulesArea = Obj("CapsulesArea", null, typeof(CapsuleAreaScript));
		gc.coinArea = Obj("CoinArea", null);
		gc.ejectArea = Obj("EjectArea", null);
		gc.ejectArea.transform.position = new Vector3(-0.25f, -1f, 0);
		Obj("GetArea", null, typeof(GetAreaScript), typeof(Collider2D));
		// GetCapsule shares EjectArea's x of -0.25 and sits 0.6 lower.
		Obj("GetCapsule", null).transform.position = new Vector3(-0.25f, -1.6f, 0);
		gc.machine = Obj("Machine", null, typeof(MachinePicScript));
		gc.machine.GetComponent<MachinePicScript>().seriesNo = 1;
		var back = Add<BackScript>("Back");
		// The prefabs are BackPic1 to BackPic3, and BackChar1 to BackChar3 below are children of
		// BackChars.
		back.backPrefab = Enumerable.Range(1, 3).Select(i => Obj("BackPic" + i, prefabs, typeof(SpriteRenderer))).ToArray();
		gc.back = back.gameObject;
		var chars = Obj("BackChars", null, typeof(backCharManager));
		for (int i = 1; i <= 3; i++) Obj("BackChar" + i, chars, typeof(SpriteRenderer), typeof(BackCharFader));
		Obj("DogDemo", null, typeof(dogDemo4Script));
		Obj("Demo3", null, typeof(dummyDemo3));
		gc.UIRoot = Obj("UIRoot", null);
		gc.UICamera = Obj("UICamera", gc.UIRoot);
		gc.fadeBack = Obj("fadeBack", null, typeof(SpriteRenderer));

		var getItem = Add<GetItem>("GetItem", null, typeof(Animator));
		gc.getItem = getItem.gameObject;

		// The capsule prefab takes the same smoke and spawn particle prefabs as the controller.
		// The coin prefab gets two effect prefabs of its own.
		var capsule = Add<Capsule>("Capsule", prefabs, typeof(SpriteRenderer), typeof(Animator), typeof(Collider2D));
		capsule.getItem = getItem.gameObject;
		capsule.smokeParticle = gc.smokeParticle;
		capsule.spawnParticle = gc.spawnParticle;
		gc.capsulePrefab = capsule.gameObject;
		var coin = Add<Coin>("Coin", prefabs, typeof(SpriteRenderer), typeof(Animator), typeof(Collider2D));
		coin.starParticle = particle("coinStarParticle");
		coin.spawnParticle = particle("coinSpawnParticle");
		gc.coinPrefab = coin.gameObject;
		gc.tutorial1Prefab = Obj("Tutorial1", prefabs);
		gc.tutorial2Prefab = Obj("Tutorial2", prefabs);
		gc.tutorial3Prefab = Obj("Tutorial3", prefabs);
		gc.tutorial4Prefab = Obj("Tutorial4", prefabs);
		gc.tutorial5Prefab = Obj("Tutorial5", prefabs);

		// The ejected capsule starts hidden with three children. ejectedCapsuleInsideBase is
		// nested one level deeper, under ejectedCapsuleInside.
		gc.ejectedCapsule = Hidden("EjectedCapsule", null);
		gc.ejectedCapsuleUp = Obj("ejectedCapsuleUp", gc.ejectedCapsule, typeof(SpriteRenderer));
		gc.ejectedCapsuleDown = Obj("ejectedCapsuleDown", gc.ejectedCapsule, typeof(SpriteRenderer));
		gc.ejectedCapsuleInside = Obj("ejectedCapsuleInside", gc.ejectedCapsule, typeof(SpriteRenderer), typeof(UniGifTexture));
		gc.ejectedCapsuleInsideBase = Obj("ejectedCapsuleInsideBase", gc.ejectedCapsuleInside, typeof(SpriteRenderer));

		// Labels and buttons of the machine screen
		gc.coinLabel = Obj("coinLabel", gc.UIRoot, typeof(UILabel));
		gc.CounterLabel = Obj("CounterLabel", gc.UIRoot, typeof(UILabel));
		gc.CompRateLabel = Obj("CompRateLabel", gc.UIRoot, typeof(UILabel));
		gc.SeriesRateLabel = Obj("SeriesRateLabel", gc.UIRoot, typeof(UILabel));
		gc.LevelLabel = Obj("LevelLabel", gc.UIRoot, typeof(UILabel));
		gc.expMeter = Obj("expMeter", gc.UIRoot, typeof(UI2DSprite));
		gc.DebuglLabel = Obj("DebuglLabel", gc.UIRoot, typeof(UILabel));
		gc.nopeIcon = Obj("nopeIcon", gc.UIRoot);
		gc.nopeLabel = Obj("nopeLabel", gc.UIRoot, typeof(UILabel));
		gc.nopeMaxLabel = Obj("nopeMaxLabel", gc.UIRoot, typeof(UILabel));
		gc.remainLabel = Obj("remainLabel", gc.UIRoot, typeof(UILabel));
		// This hidden label is one object, shared by the controller, MobileInput and the opening.
		gc.HelpLabel = Hidden("HelpLabel", gc.UIRoot, typeof(UILabel));
		gc.buttonBlocker = Hidden("buttonBlocker", gc.UIRoot);
		gc.hazureButton = Hidden("hazureButton", gc.UIRoot);
		gc.presentButton = Obj("presentButton", gc.UIRoot);
		gc.feverButton = Hidden("FeverButton", gc.UIRoot, typeof(Button), typeof(CanvasGroup), typeof(FeverButtonManager));
		gc.feverButton.GetComponent<FeverButtonManager>().gameController = gc.gameObject;
		gc.feverNyanko = Obj("feverNyanko", null, typeof(SpriteRenderer));
		var gfWindow = Hidden("GameFeatWindow", gc.UIRoot);
		gc.remainLabelGF = Obj("remainLabelGF", gfWindow, typeof(UILabel));
		// One GButton object is passed to both MobileInput and CollectWindow.
		var gButton = Obj("GButton", gc.UIRoot, typeof(UIButton));

		var mobileInput = Add<MobileInput>("MobileInput");
		mobileInput.gameController = gc.gameObject;
		mobileInput.GButton = gButton;
		mobileInput.HelpLabel = gc.HelpLabel;
		gc.mobileInput = mobileInput.gameObject;

		// The present (rewarded video) panel
		gc.bonusPanel = Hidden("BonusPanel", gc.UIRoot, typeof(Animator));
		gc.bonusLabel = Hidden("bonusLabel", gc.bonusPanel, typeof(UILabel));
		gc.bonusLabel2 = Hidden("bonusLabel2", gc.bonusPanel, typeof(UILabel));
		gc.bonusCoin = Hidden("bonusCoin", gc.bonusPanel, typeof(UI2DSprite));
		gc.bonusEffect = Hidden("bonusEffect", gc.bonusPanel);
		gc.presentBox = Obj("presentBox", gc.bonusPanel, typeof(UI2DSprite));
		gc.presentEffect = Obj("presentEffect", gc.bonusPanel);
		gc.getBtn = Obj("getBtn", gc.bonusPanel);
		gc.bonusBack = Obj("bonusBack", gc.bonusPanel, typeof(UI2DSprite));

		// The item window, found by name as "Itemwindow", placed hidden below the screen
		var itemWindow = Add<ItemWindowScript>("Itemwindow", gc.UIRoot, typeof(UIButton), typeof(UI2DSprite));
		// The window starts at y -5.8.
		itemWindow.transform.position = new Vector3(0, -5.8f, 0);
		var w = itemWindow.gameObject;
		itemWindow.mainCamera = camera.gameObject;
		itemWindow.gameController = gc.gameObject;
		itemWindow.itemNameLabel = Obj("itemNameLabel", w, typeof(UILabel));
		itemWindow.itemDescLabel = Obj("itemDescLabel", w, typeof(UILabel));
		itemWindow.rareStar = Obj("rareStar", w, typeof(UILabel));
		itemWindow.rareLabel = Obj("rareLabel", w, typeof(UILabel));
		itemWindow.itemPic = Obj("itemPic", w, typeof(SpriteRenderer), typeof(UniGifTexture));
		itemWindow.itemBase = Obj("itemBase", w, typeof(SpriteRenderer));
		itemWindow.bonusMesLabel = Obj("bonusMesLabel", w, typeof(UILabel));
		itemWindow.shreButton = Obj("shreButton", w);
		itemWindow.pagePrevButton = Obj("pagePrevButton", w);
		itemWindow.pageNextButton = Obj("pageNextButton", w);
		itemWindow.pageLabel = Obj("pageLabel", w, typeof(UILabel));
		itemWindow.newLabel = Obj("newLabel", w, typeof(UILabel));
		// Chained assignments give the item window and the controller the same object. For
		// outline, both get the same array instance of four objects.
		itemWindow.numLabel = gc.numLabel = Hidden("numLabel", w, typeof(UILabel));
		itemWindow.itemNameLabel2 = gc.itemNameLabel2 = Hidden("itemNameLabel2", w, typeof(UILabel));
		itemWindow.outline = gc.outline = Enumerable.Range(0, 4).Select(i => Obj("outline" + i, w, typeof(SpriteRenderer), typeof(UI2DSprite))).ToArray();
		gc.itemWindow = w;

		// The collection window, its key holder prefab and the message window
		var collect = Add<CollectWindow>("CollectWindow", null, typeof(Rigidbody));
		// The collection window starts at x 10, away from the machine, which has no x offset.
		collect.transform.position = new Vector3(10, 0, 0);
		var cw = collect.gameObject;
		// The key holder prefab nests KeyHolder > chainBase > KeyHolderBack > KeyHolderPic >
		// KeyHolderBase, with lock as a second child of KeyHolderBack.
		var holder = Obj("KeyHolder", prefabs, typeof(SpriteRenderer));
		var chainBase = Obj("chainBase", holder, typeof(HingeJoint), typeof(Rigidbody), typeof(ChainScript));
		var holderBack = Obj("KeyHolderBack", chainBase, typeof(KeyHolderback), typeof(SphereCollider));
		var holderPic = Obj("KeyHolderPic", holderBack, typeof(SpriteRenderer));
		Obj("KeyHolderBase", holderPic, typeof(SpriteRenderer));
		Obj("lock", holderBack, typeof(SpriteRenderer));
		collect.keyHolderPrefab = holder;
		collect.gameController = gc.gameObject;
		collect.medal = Obj("medal", cw);
		collect.LButton = Obj("LButton", cw, typeof(UIButton));
		collect.RButton = Obj("RButton", cw, typeof(UIButton));
		collect.BButton = Obj("BButton", cw, typeof(UIButton));
		collect.GButton = gButton;
		collect.pageLabel = Obj("collectPageLabel", cw, typeof(UILabel));
		collect.titleLabel = Obj("titleLabel", cw, typeof(UILabel));
		collect.lockNumberPanel = Obj("lockNumberPanel", cw);
		collect.caupseleIcon = Obj("caupseleIcon", collect.lockNumberPanel, typeof(UI2DSprite));
		collect.keyIocn = Obj("keyIocn", collect.lockNumberPanel, typeof(UI2DSprite));
		collect.counterLabel = Obj("counterLabel", collect.lockNumberPanel, typeof(UILabel));
		collect.unlockParticle = particle("unlockParticle");
		gc.collectWindow = cw;

		var mes = Add<MesWindow>("MesWindow", gc.UIRoot);
		// A y scale of 0 gives the message window no height at the start.
		mes.transform.localScale = new Vector3(5, 0, 1);
		mes.messageLabel = Obj("messageLabel", mes.gameObject, typeof(UILabel));
		mes.collectWindow = cw;
		gc.mesWindow = mes.gameObject;

		getItem.mainCamera = camera.gameObject;
		getItem.gameController = gc.gameObject;
		// ShareLabel is created under the item window but is handed to GetItem.
		getItem.ShareLabel = Obj("ShareLabel", w, typeof(UILabel));
		getItem.itemPic = itemWindow.itemPic;
		getItem.ejectedCapsuleInside = gc.ejectedCapsuleInside;
		getItem.collectWindowBtns = Obj("collectWindowBtns", gc.UIRoot);
		getItem.collectWindow = cw;

		// The comic panel
		var d = Hidden("DemoPanel", gc.UIRoot, typeof(DemoPanelScript));
		var demo = d.GetComponent<DemoPanelScript>();
		demo.gameController = gc.gameObject;
		demo.buttonPanel = Obj("buttonPanel", d);
		demo.demoPic = Obj("demoPic", d, typeof(UI2DSprite));
		demo.demoBack = Obj("demoBack", d, typeof(UI2DSprite));
		demo.scrollView = Obj("scrollView", d, typeof(UIPanel));
		demo.scrollViewPic = Obj("scrollViewPic", demo.scrollView, typeof(BoxCollider));
		demo.LButton = Obj("demoLButton", demo.buttonPanel);
		demo.RButton = Obj("demoRButton", demo.buttonPanel);
		demo.backButton = Obj("backButton", d);
		demo.pageButton = Enumerable.Range(1, 5).Select(i => Obj("pageButton" + i, demo.buttonPanel, typeof(UIButton))).ToArray();
		// Each pageText is a child of the button with the same number; for example, pageText3 sits
		// under pageButton3.
		demo.pageText = Enumerable.Range(1, 5).Select(i => Obj("pageText" + i, demo.pageButton[i - 1], typeof(UILabel))).ToArray();

		// The camera's references are set only here, after every object they point to exists.
		camera.gameController = gc.gameObject;
		camera.admob = admob.gameObject;
		camera.collectWindow = cw;
		camera.mesWindow = mes.gameObject;
		camera.demoPanel = d;
		camera.gameFeatWindow = gfWindow;

		// The opening, made active by GameControllerScript.Awake
		var open = Hidden("Openning", gc.UIRoot, typeof(OpenningScript));
		var op = open.GetComponent<OpenningScript>();
		op.openningFront = Obj("openningFront", open, typeof(UI2DSprite));
		op.openningBack = Obj("openningBack", open, typeof(UI2DSprite));
		op.logo = Obj("logo", open, typeof(UI2DSprite));
		op.openningLabel = Obj("openningLabel", open, typeof(UILabel));
		op.openningLabel2 = Obj("openningLabel2", open, typeof(UILabel));
		op.NBlogo = Obj("NBlogo", open, typeof(UI2DSprite));
		op.BGMSpeaker = bgm.gameObject;
		op.gameController = gc.gameObject;
		op.mainCamera = camera.gameObject;
		op.HelpLabel = gc.HelpLabel;
		op.itemWindowBackBlocker = Obj("itemWindowBackBlocker", gc.UIRoot);
		gc.openningPanel = open;

		// The icon ads read their lists from files standing in for the icon-ad server
		foreach (var name in new[] { "IconAd", "IconAd2" }) {
			var icon = Obj(name, gc.UIRoot);
			var text = Hidden(name + "Text", icon, typeof(UILabel));
			var image = Hidden(name + "Image", icon, typeof(UI2DSprite));
			if (name == "IconAd") {
				var ad = icon.AddComponent<IconAdManager>();
				ad.textURL = "file://IconAd/list.txt";
				ad.default_Android_URL = "https://example.com/android";
				ad.default_iOS_URL = "https://example.com/ios";
				ad.iconText = text;
				ad.iconImage = image;
			} else {
				var ad = icon.AddComponent<IconAdManager2>();
				ad.Android_textURL = ad.iOS_textURL = "file://IconAd/list.txt";
				ad.default_Android_URL = "https://example.com/android";
				ad.default_iOS_URL = "https://example.com/ios";
				ad.iconText = text;
				ad.iconImage = image;
			}
		}

		// This must stay the last step so it covers every component made above.
		FillPlaceholders();
		return gc;
	}

	/// <summary>Blank sprites and sounds named after the fields that hold them.</summary>
	static void FillPlaceholders() {
		// Only public instance fields are filled, and a field that already holds a value is left
		// as it is. A null Sprite or AudioClip field gets a blank one named after the field. In an
		// AudioClip array each null slot is named after the field plus its index, so bgm[2]
		// becomes "bgm2". A null array fails the is test and is skipped.
		foreach (var c in World.All.SelectMany(o => o.GetComponents<Component>())) {
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.FieldType == typeof(Sprite) && f.GetValue(c) == null) f.SetValue(c, new Sprite { name = f.Name });
				if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) f.SetValue(c, new AudioClip { name = f.Name });
				if (f.GetValue(c) is AudioClip[] clips) {
					for (int i = 0; i < clips.Length; i++) clips[i] = clips[i] ?? new AudioClip { name = f.Name + i };
				}
			}
		}
	}
}
