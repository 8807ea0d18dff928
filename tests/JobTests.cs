/*
 * Plays each job of the capsule-toy game through the scene that Scene.Build makes. Each test
 * drives the game only by sending method names through SendMessage and by running frames with
 * World.Step or World.Run. It then checks labels, saved PlayerPrefs, the logged events in
 * World.events and counts of objects. Most tests first run World.Run(5), which lets the opening
 * fill the machine before the job is played. Fields such as numOfGetCapsule, CAPSULE_RESPAWN_TIME
 * or FEVER_SPAN_TIME are set between frames, so the next frame reads the new value. Building a
 * second scene inside a test stands for the next launch of the game, reading the prefs the first
 * scene saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each job of the game, played through the scene the start builds.</summary>
public class JobTests : GameTest {

	[Fact]
	public void StartUpLoadsDataAndTheNextStartKeepsProgress() {
		// After one Step every Awake and Start has run, and by then the tables below are filled.
		World.Step();
		Assert.Equal(210, gc.MAX_ITEM);
		// Index 209 is the 210th and last item, so the whole item table was read.
		Assert.Equal("Item 210", gc.itemDataInSeries[209].itemName);
		Assert.Equal(1, gc.seriesData[1].seriesNo);
		Assert.Equal("Day 14", gc.scenarioData[GameControllerScript.MAX_PAGE].scenarioDate);

		gc.numOfCoin = 20;
		gc.isHaveItem[3] = 1;
		gc.lockLevel = 2;
		// switchG turns tilt from its default on to off, so the restart can also show that
		// isGEnable is saved.
		Send(gc.mobileInput, "switchG");
		// World's frame loop only calls Awake, Start and Update, so the quit is sent by name. Each
		// saved line holds the key, a type letter and the value, separated by tabs.
		Send(gc.gameObject, "OnApplicationQuit");
		Assert.Contains("NUMOFCOIN\ti\t20", File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

		var next = Scene.Build();
		World.Step();
		Assert.Equal(20, next.numOfCoin);
		Assert.Equal(1, next.isHaveItem[3]);
		Assert.Equal(2, next.lockLevel);
		Assert.False(next.isGEnable);
	}

	[Fact]
	public void OpeningPlaysMusicFillsTheMachineAndShowsHelp() {
		// The panel is kept before the run so that the last check can show it was destroyed within
		// the five seconds.
		var open = gc.openningPanel;
		World.Run(5);
		var music = GameObject.Find("BGMSpeaker").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Equal("bgm0", music.clip.name);
		Assert.Equal(gc.NUM_OF_CAPSULE_MAX, Capsules().Length);
		Assert.True(Shown("android-banner"));
		Assert.True(gc.HelpLabel.activeSelf);
		Assert.DoesNotContain(open, World.All);
	}

	[Fact]
	public void PlayingPaysTakesTheNearestCapsuleAndShowsTheItem() {
		World.Run(5);
		// The capsule nearest the outlet is picked before paying, so the check after ejectCapsule
		// can show that this one capsule was renamed.
		var nearest = Capsules().OrderBy(c => Vector3.Distance(c.transform.position, gc.ejectArea.transform.position)).First();
		Send(gc.gameObject, "playGame");
		Assert.Equal(8, gc.numOfCoin);
		Send(gc.gameObject, "ejectCapsule");
		Assert.Equal("Capsule(ejected)", nearest.name);
		World.Run(0.5);
		Send(gc.gameObject, "openEjectCapsule");
		// With PAGE_RATE at 0 no story page is drawn. The fixed draw gives series index 5, which
		// is saved at isHaveItem[6], one above the index, and the label reads Item 006.
		Assert.Equal(5, gc.gettingItemNoInSeries);
		Assert.Equal(1, gc.isHaveItem[6]);
		World.Run(3);
		var window = gc.itemWindow.GetComponent<ItemWindowScript>();
		Assert.Equal("◆Item 006◆", Text(window.itemNameLabel));
		Assert.Equal("Page 1 item 6\nplaceholder text", Text(window.itemDescLabel));
		Assert.True(window.newLabel.activeSelf);
		// The window slides in to y -2.75. After itemWindowClose and one second, it is back at
		// -5.8.
		Assert.Equal(-2.75f, gc.itemWindow.transform.position.y, 3);

		Send(gc.getItem, "itemWindowClose");
		World.Run(1);
		Assert.False(gc.ejectedCapsule.activeSelf);
		Assert.Equal(-5.8f, gc.itemWindow.transform.position.y, 3);

		gc.numOfCoin = 1;
		// Events are cleared so that Heard only sees this play. One coin is too few, so the count
		// stays 1 and only the no-coin sound is logged.
		World.events.Clear();
		Send(gc.gameObject, "playGame");
		Assert.Equal(1, gc.numOfCoin);
		Assert.True(Heard("noCoinSE"));
	}

	[Fact]
	public void DuplicatesCountUpAndTheFifthOpensTheComic() {
		World.Run(5);
		gc.numOfGetCapsule = 8; // the ninth fixed draw repeats the eighth: item 2
		gc.isHaveItem[2] = 1;
		// numOfGetSame 3 plus this duplicate gives the 4 of /5 shown. The next duplicate reaches 5
		// and opens the first comic.
		gc.numOfGetSame = 3;
		PlayOne();
		World.Run(3);
		Assert.Equal("4", Text(gc.nopeLabel));
		Assert.Equal("/5", Text(gc.nopeMaxLabel));
		Assert.True(gc.hazureButton.activeSelf);
		Send(gc.gameObject, "hideItems");
		World.Run(1);
		Assert.False(gc.ejectedCapsule.activeSelf);

		// Setting numOfGetCapsule back to 8 repeats the same draw, so the fifth duplicate is item
		// 2 again.
		gc.numOfGetCapsule = 8;
		PlayOne();
		World.Run(3);
		Send(gc.gameObject, "hideItems");
		// 0.6 seconds after hideItems the comic panel already shows comic001 with its buttons.
		World.Run(0.6);
		var demo = cam.demoPanel.GetComponent<DemoPanelScript>();
		Assert.Equal("Comic/comic001", demo.demoPic.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.True(demo.buttonPanel.activeSelf);
	}

	[Fact]
	public void TrayCoinsAddTheirValueAndDropAgainInTime() {
		World.Run(5);
		// The coin values for coinKind 0 to 4, in order.
		int[] values = { 1, 2, 3, 5, 10 };
		for (int kind = 0; kind < 5; kind++) {
			var coin = gc.coinArea.transform.GetChild(0).gameObject;
			coin.GetComponent<Coin>().coinKind = kind;
			gc.numOfCoin = 0;
			// Each coin leaves World after getCoin, so on the next pass GetChild(0) returns
			// another coin from the tray.
			Send(coin, "getCoin");
			Assert.Equal(values[kind], gc.numOfCoin);
			Assert.DoesNotContain(coin, World.All);
		}
		// 30 plus a coin worth 10 would pass numOfCoinMax, so the count is held at numOfCoinMax.
		gc.numOfCoin = 30;
		gc.coinArea.transform.GetChild(0).GetComponent<Coin>().coinKind = 4;
		Send(gc.coinArea.transform.GetChild(0).gameObject, "getCoin");
		Assert.Equal(gc.numOfCoinMax, gc.numOfCoin);

		// Moving lastDateTime ten hours back counts as enough time passed for the tray to refill
		// to numOfDropingCoinMax within two seconds.
		gc.lastDateTime = DateTime.UtcNow.AddHours(-10);
		World.Run(2);
		Assert.Equal(gc.numOfDropingCoinMax, gc.coinArea.transform.childCount);
		Assert.Equal(gc.numOfDropingCoinMax, gc.numOfDropingCoin);
	}

	[Fact]
	public void AnEmptyMachineCountsDownRestocksAndNotifies() {
		World.Run(5);
		// Destroy only takes effect at the end of the next Step. numOfCapsule is set by hand to
		// match the empty machine.
		foreach (var c in Capsules()) UnityEngine.Object.Destroy(c);
		gc.numOfCapsule = 0;
		Send(gc.gameObject, "openGameFeatWindow");
		Assert.Equal(MainCameraScript.SCENE_NAME.GFWINDOW, cam.scene);
		// Either 89 or 90 may lead the label, so the check passes on both sides of a clock
		// boundary.
		Assert.Matches("^(89|90):[0-5][0-9]$", Text(gc.remainLabelGF));

		// Pausing with true registers exactly one local notification, and it carries the camera's
		// capsule message.
		Send(gc.gameObject, "OnApplicationPause", true);
		Assert.Single(UniLocalNotification.registered);
		Assert.Contains(cam.notificationMessage_Capsule, UniLocalNotification.registered[0]);

		// A zero respawn time lets the next Step restock to NUM_OF_CAPSULE_MAX, set the stock
		// label and return the camera to the COIN scene.
		gc.CAPSULE_RESPAWN_TIME = 0;
		World.Step();
		Assert.Equal(gc.NUM_OF_CAPSULE_MAX, gc.numOfCapsule);
		Assert.Equal(gc.NUM_OF_CAPSULE_MAX, Capsules().Length);
		Assert.Equal("入荷済み", Text(gc.remainLabelGF));
		Assert.Equal(MainCameraScript.SCENE_NAME.COIN, cam.scene);
	}

	[Fact]
	public void BonusCapsulesGlowShowTheirMessageOnceAndGiveANewItem() {
		World.Run(5);
		var label = gc.mesWindow.GetComponent<MesWindow>().messageLabel;
		// SendMessage hands 2 to addBonusCapsule as its one argument, and two capsules turn bonus.
		Send(gc.gameObject, "addBonusCapsule", 2);
		Assert.Equal(2, Capsules().Count(c => c.GetComponent<Capsule>().isBonusCapsule));
		Assert.Equal(2, gc.numOfBonusCapsule);
		Assert.StartsWith("- 当たりカプセル -", Text(label));
		// The label is emptied so the second call can show that the bonus message is only shown
		// once.
		label.GetComponent<UILabel>().text = "";
		UnityEngine.Object.Destroy(Capsules()[0]);
		// One capsule is destroyed and the count set to 4, so adding one bonus capsule makes 5.
		gc.numOfCapsule = 4;
		Send(gc.gameObject, "addBonusCapsule", 1);
		Assert.Equal(5, gc.numOfCapsule);
		Assert.Equal("", Text(label));

		foreach (var c in Capsules()) c.GetComponent<Capsule>().isBonusCapsule = true;
		gc.numOfGetCapsule = 20;
		// With items 1 to 14 owned, the bonus capsule gives index 14, which is saved at
		// isHaveItem[15], the first item not owned.
		for (int i = 1; i < 15; i++) gc.isHaveItem[i] = 1;
		PlayOne();
		Assert.Equal(14, gc.gettingItemNoInSeries);

		// Two turned and one added, less the one opened, glow again at the next start.
		var next = Scene.Build();
		World.Run(5);
		Assert.Equal(2, next.capsulesArea.transform.Cast<Transform>().Count(t => t.GetComponent<Capsule>().isBonusCapsule));
	}

	[Fact]
	public void TheCollectionShowsAPageAndTurns() {
		World.Step();
		var cw = gc.collectWindow.GetComponent<CollectWindow>();
		// Owning all 15 items of the first page earns that page's medal.
		for (int i = 1; i <= 15; i++) gc.isHaveItem[i] = 1;
		Send(gc.collectWindow, "createCollectScreen");
		Assert.Equal("ちびぱん", Text(cw.titleLabel));
		Assert.Equal("1", Text(cw.pageLabel));
		Assert.True(cw.medal.activeSelf);
		Assert.False(cw.LButton.activeSelf);
		Assert.True(cw.RButton.activeSelf);
		var holders = gc.collectWindow.transform.Cast<Transform>().Where(t => t.gameObject.name == "KeyHolder(Clone)").ToArray();
		Assert.Equal(15, holders.Length);
		// An owned item's picture has full red. On page two, which is still locked, pictures are
		// half transparent and the lock shows.
		Assert.Equal(1f, holders[0].Find("chainBase/KeyHolderBack/KeyHolderPic").GetComponent<SpriteRenderer>().color.r);

		Send(gc.collectWindow, "nextPage");
		Assert.Equal("ちびぱん２", Text(cw.titleLabel));
		Assert.Equal("2", Text(cw.pageLabel));
		Assert.False(cw.medal.activeSelf);
		holders = gc.collectWindow.transform.Cast<Transform>().Where(t => t.gameObject.name == "KeyHolder(Clone)").ToArray();
		Assert.Equal(15, holders.Length);
		Assert.Equal(0.5f, holders[0].Find("chainBase/KeyHolderBack/KeyHolderPic").GetComponent<SpriteRenderer>().color.a);
		Assert.True(holders[0].Find("chainBase/KeyHolderBack/lock").gameObject.activeSelf);
		Assert.True(cw.LButton.activeSelf);

		// Going back one page and forward one returns to the page setPage(13) opened, shown as 14.
		// That is the last page, so the right button hides.
		cw.setPage(13);
		Send(gc.collectWindow, "prevPage");
		Send(gc.collectWindow, "nextPage");
		Assert.Equal("14", Text(cw.pageLabel));
		Assert.False(cw.RButton.activeSelf);
	}

	[Fact]
	public void ReachingTheUnlockCountOpensTheNextPage() {
		World.Run(5);
		// This sets the count one draw short of numOfUnlockExp[1], so this play reaches it.
		gc.numOfGetCapsule = gc.numOfUnlockExp[1] - 1;
		PlayOne();
		World.Run(3);
		// The lock level rises only after the item window closes.
		Assert.Equal(0, gc.lockLevel);
		Send(gc.getItem, "itemWindowClose");
		World.Run(0.5);
		Assert.Equal(1, gc.lockLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("LOCKLEVEL"));
		Assert.Equal(MainCameraScript.SCENE_NAME.COLLECTION, cam.scene);
		Assert.Equal("「ちびぱん２」の\nもちぱんが開放されたよ！", Text(gc.mesWindow.GetComponent<MesWindow>().messageLabel));
		// Four more seconds let the collection show page two with all 15 locks hidden and its left
		// button enabled.
		World.Run(4);
		var locks = gc.collectWindow.transform.Cast<Transform>().Where(t => t.gameObject.name == "KeyHolder(Clone)")
			.Select(t => t.Find("chainBase/KeyHolderBack/lock").gameObject).ToArray();
		Assert.Equal(15, locks.Length);
		Assert.All(locks, l => Assert.False(l.activeSelf));
		Assert.True(gc.collectWindow.GetComponent<CollectWindow>().LButton.GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void AStoryPageShowsAndItsPagesTurn() {
		World.Run(5);
		// Raising PAGE_RATE to 101 makes this draw a story page; GameTest sets it to 0 for every
		// other test.
		GameControllerScript.PAGE_RATE = 101;
		gc.numOfGetCapsule = 20;
		PlayOne();
		World.Run(3);
		var window = gc.itemWindow.GetComponent<ItemWindowScript>();
		Assert.Equal(1, gc.numOfGetPage);
		Assert.Equal("◆Day 1◆", Text(window.itemNameLabel));
		Assert.Equal("1", Text(window.pageLabel));
		Assert.False(window.pageNextButton.activeSelf);

		gc.numOfGetPage = 3;
		// SetItemWindow(-1) redraws the window with three pages owned. From page 3, going back
		// shows Day 2 with both buttons, and going forward returns to page 3, which has no next
		// button.
		window.SetItemWindow(-1);
		Send(gc.itemWindow, "PagePrevDesc");
		Assert.Equal("◆Day 2◆", Text(window.itemNameLabel));
		Assert.True(window.pageNextButton.activeSelf && window.pagePrevButton.activeSelf);
		Send(gc.itemWindow, "PageNextDesc");
		Assert.Equal("3", Text(window.pageLabel));
		Assert.False(window.pageNextButton.activeSelf);
	}

	[Fact]
	public void TheComicOpensTheNewestEpisodeAndItsButtonsMove() {
		World.Step();
		var demo = cam.demoPanel.GetComponent<DemoPanelScript>();
		// numOfGetSame at twice DEMO_RATE makes comic003 the episode that opens.
		gc.numOfGetSame = 2 * GameControllerScript.DEMO_RATE;
		Send(cam.gameObject, "showAlienkDemo");
		Assert.Equal("Comic/comic003", demo.demoPic.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.True(demo.pageButton[0].GetComponent<UIButton>().isEnabled);
		Assert.False(demo.pageButton[2].GetComponent<UIButton>().isEnabled);
		Assert.False(demo.pageButton[3].GetComponent<UIButton>().isEnabled);

		Send(demo.gameObject, "PushPage1Button");
		World.Run(2.5);
		Assert.Equal("Comic/comic001", demo.demoPic.GetComponent<UI2DSprite>().sprite2D.name);
		Assert.True(demo.buttonPanel.activeSelf);

		// Seven presses of the right button take the page text from 1 to 26, where that button
		// hides. Seven presses of the left button come back to 1.
		for (int i = 0; i < 7; i++) Send(demo.gameObject, "PushRButton");
		Assert.Equal("26", Text(demo.pageText[0]));
		Assert.False(demo.RButton.activeSelf);
		for (int i = 0; i < 7; i++) Send(demo.gameObject, "PushLButton");
		Assert.Equal("1", Text(demo.pageText[0]));
		Assert.False(demo.LButton.activeSelf);

		// The panel is hidden about a second after EndDemoGif, and showAlienkDemo shows it again.
		Send(demo.gameObject, "EndDemoGif");
		World.Run(1.1);
		Assert.False(demo.gameObject.activeSelf);
		Send(cam.gameObject, "showAlienkDemo");
		Assert.True(demo.gameObject.activeSelf);
	}

	[Fact]
	public void ThePresentVideoGivesARewardFromTheBox() {
		World.Run(5);
		Send(gc.gameObject, "pushPresentBtn");
		// One more Step has to run before the bonus panel and the button blocker are checked.
		World.Step();
		Assert.Contains("ad video played", World.events);
		Assert.True(gc.bonusPanel.activeSelf);
		Assert.True(gc.buttonBlocker.activeSelf);

		int before = gc.numOfCoin;
		Send(gc.gameObject, "openPresentBox");
		World.Run(2);
		string amount = Text(gc.bonusLabel), luck = Text(gc.bonusLabel2);
		// The reward is one of three fixed pairs of amount and luck, and the coin count rises by
		// that amount up to numOfCoinMax.
		Assert.Contains(amount + " " + luck, new[] { "+5 小吉", "+10 中吉", "+30 大吉" });
		Assert.Equal(Math.Min(gc.numOfCoinMax, before + int.Parse(amount)), gc.numOfCoin);
		World.Run(3);
		Assert.False(gc.bonusPanel.activeSelf);
		Assert.True(gc.getBtn.activeSelf);
		Assert.False(gc.buttonBlocker.activeSelf);
	}

	[Fact]
	public void FeverTurnsEveryCapsuleBonusAndTheButtonComesBack() {
		World.Run(5);
		Assert.True(gc.feverButton.activeSelf);
		// One capsule is removed first, so the check can show that fever also refills the machine
		// to NUM_OF_CAPSULE_MAX while turning every capsule bonus.
		UnityEngine.Object.Destroy(Capsules()[0]);
		gc.numOfCapsule = 4;
		Send(gc.gameObject, "pushFeverBtn");
		World.Run(3);
		Assert.Contains("ad video played", World.events);
		Assert.Equal(gc.NUM_OF_CAPSULE_MAX, gc.numOfCapsule);
		Assert.Equal(gc.NUM_OF_CAPSULE_MAX, Capsules().Length);
		Assert.All(Capsules(), c => Assert.True(c.GetComponent<Capsule>().isBonusCapsule));
		Assert.False(gc.feverButton.activeSelf);

		var next = Scene.Build();
		World.Run(1);
		Assert.False(next.feverButton.activeSelf);
		// The restarted scene keeps the button hidden until FEVER_SPAN_TIME passes. Setting it to
		// 0 brings the button back fully visible and interactable on the next Step.
		next.FEVER_SPAN_TIME = 0;
		World.Step();
		Assert.True(next.feverButton.activeSelf);
		Assert.Equal(1f, next.feverButton.GetComponent<CanvasGroup>().alpha);
		Assert.True(next.feverButton.GetComponent<Button>().interactable);
	}

	[Fact]
	public void TiltTurnsOffAndOnAndGravityFollowsTheDeviceOnlyWhenOn() {
		World.Step();
		// The device reading is scaled by 19.6: 0.3 × 19.6 gives 5.88 for Physics2D, and -0.4 ×
		// 19.6 gives -7.84 for Physics.
		Input.acceleration = new Vector3(0.3f, -0.4f, 0.8f);
		World.Step();
		Assert.Equal(5.88f, Physics2D.gravity.x, 3);
		Assert.Equal(-7.84f, Physics.gravity.y, 3);

		Send(gc.mobileInput, "switchG");
		Assert.False(gc.isGEnable);
		Assert.Contains("【オフ】", Text(gc.HelpLabel));
		Assert.True(gc.HelpLabel.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("FLAGGENABLE"));
		// Tilt off sets gravity straight down, 0 and -9.8, and saves FLAGGENABLE as 0. The help
		// label hides after three seconds.
		Assert.Equal(0f, Physics2D.gravity.x);
		Assert.Equal(-9.8f, Physics2D.gravity.y, 3);
		World.Run(3);
		Assert.False(gc.HelpLabel.activeSelf);
		Assert.True(gc.collectWindow.GetComponent<CollectWindow>().GButton.GetComponent<UIButton>().isEnabled);

		Send(gc.mobileInput, "switchG");
		Assert.True(gc.isGEnable);
		Assert.Contains("【オン】", Text(gc.HelpLabel));
		Assert.Equal(5.88f, Physics2D.gravity.x, 3);
	}

	[Fact]
	public void TheRectangleShowsWithAnItemAndTheBannerComesBack() {
		World.Run(5);
		PlayOne();
		// 1.5 seconds after the item opens, the rectangle ad has replaced the banner. Closing the
		// window swaps them back.
		World.Run(1.5);
		Assert.True(Shown("android-rect"));
		Assert.False(Shown("android-banner"));
		World.Run(1.5);
		Send(gc.getItem, "itemWindowClose");
		Assert.False(Shown("android-rect"));
		Assert.True(Shown("android-banner"));

		PlayOne();
		World.Run(3);
		// With isBannershow false, the banner stays hidden after the window closes.
		cam.isBannershow = false;
		Send(gc.getItem, "itemWindowClose");
		Assert.False(Shown("android-banner"));
	}

	[Fact]
	public void IconAdsShowAnIconAndOpenItsLink() {
		World.Run(1);
		var text = GameObject.Find("IconAdText");
		var image = GameObject.Find("IconAdImage");
		Assert.Equal(57, image.GetComponent<UI2DSprite>().sprite2D.texture.width);
		// The label names the first or the second ad, so the expected link is built from what the
		// label shows.
		string n = Text(text).Contains("one") ? "1" : "2";
		World.events.Clear();
		Send(text.transform.parent.gameObject, "pushIconAD");
		Assert.Equal(new[] { "url https://example.com/android/" + n }, World.events);

		string dir = Path.Combine(Path.GetTempPath(), "capsuletoy-iconad");
		Directory.CreateDirectory(dir);
		// A list whose only entry points at a missing image leaves the first manager on its
		// defaultImage. A list file that does not exist makes the second manager open its base
		// link.
		File.WriteAllText(Path.Combine(dir, "list.txt"), "header\nNo icon,file://" + dir + "/missing.png,ios,android\n");
		Scene.Build();
		var ad = GameObject.Find("IconAd").GetComponent<IconAdManager>();
		ad.textURL = "file://" + dir + "/list.txt";
		GameObject.Find("IconAd2").GetComponent<IconAdManager2>().Android_textURL = "file://" + dir + "/none.txt";
		World.Run(1);
		Assert.Same(ad.defaultImage, ad.iconImage.GetComponent<UI2DSprite>().sprite2D);
		World.events.Clear();
		Send(GameObject.Find("IconAd2"), "pushIconAD");
		Assert.Equal(new[] { "url https://example.com/android" }, World.events);
	}

	[Fact]
	public void TutorialPromptsAppearStageByStage() {
		World.Step();
		// With fresh prefs the tutorial starts at INSERT_COIN_AFTER with the first prompt.
		// tutorialStageUp swaps that prompt for the second one by the next Step.
		Assert.Equal(GameControllerScript.TUTORIAL_NAME.INSERT_COIN_AFTER, gc.tutorialStage);
		Assert.NotNull(GameObject.Find("Tutorial1(Clone)"));
		Send(gc.gameObject, "tutorialStageUp");
		World.Step();
		Assert.Null(GameObject.Find("Tutorial1(Clone)"));
		Assert.NotNull(GameObject.Find("Tutorial2(Clone)"));
		Assert.Equal(GameControllerScript.TUTORIAL_NAME.ROTATE_LEVER_AFTER, gc.tutorialStage);
	}

	[Fact]
	public void MessagesShowTheirTextAndCloseAgain() {
		World.Step();
		var mes = gc.mesWindow.GetComponent<MesWindow>();
		// Each entry holds the call, the start of its text and how many seconds the window stays
		// open. The window reaches y scale 5 within half a second and is back at 0 after that
		// time, for example 30 seconds for the completion message.
		var shows = new (Action show, string text, double open)[] {
			(mes.showBonusCapsuleMessage, "- 当たりカプセル -", 6),
			(() => mes.showUnlockMessage(2), "「ちびぱん３」の", 3),
			(mes.showUpdateMessage, "- アップデート予告 -", 6),
			(mes.showCompMessage, "- コンプおめでとう！ -", 30),
		};
		foreach (var s in shows) {
			s.show();
			World.Run(0.5);
			Assert.StartsWith(s.text, Text(mes.messageLabel));
			Assert.Equal(5f, mes.transform.localScale.y);
			World.Run(s.open);
			Assert.Equal(0f, mes.transform.localScale.y);
		}
	}

	[Fact]
	public void SoundsFollowTheMusicCallsHitsAndChains() {
		World.Step();
		var bgm = GameObject.Find("BGMSpeaker");
		var speaker = bgm.GetComponent<BGMSpeakerScript>();
		var source = bgm.GetComponent<AudioSource>();
		speaker.playBGM(BGMSpeakerScript.BGM_NAME.BGM_BONUS);
		Assert.Equal("bgm1", source.clip.name);
		Assert.True(source.isPlaying);
		speaker.setBGMVolume(0.5f);
		Assert.Equal(0.5f, source.volume);
		// fadeOutBGM(1) brings the volume down to 0 within 1.1 seconds.
		speaker.fadeOutBGM(1f);
		World.Run(1.1);
		Assert.Equal(0f, source.volume);
		speaker.stopBGM();
		Assert.False(source.isPlaying);

		World.Run(5);
		var capsule = Capsules()[0];
		// Events are cleared before each hit, so each check covers only that hit's sound. The last
		// speed makes none.
		foreach (var (x, y, clip) in new[] { (0.6f, 0.2f, "capsuleHit2SE"), (0.3f, 1.0f, "capsuleHitSE"), (1.4f, 0f, "capsuleHit3SE"), (0.5f, 0.5f, null) }) {
			World.events.Clear();
			Send(capsule, "OnCollisionEnter2D", new Collision2D { relativeVelocity = new Vector2(x, y) });
			Assert.Equal(clip == null ? new string[0] : new[] { "sound " + clip }, World.events);
		}

		Send(gc.collectWindow, "createCollectScreen");
		// The last child of the collection window is a key holder made by createCollectScreen. Its
		// chainBase is hit and then broken.
		var chain = gc.collectWindow.transform.GetChild(gc.collectWindow.transform.childCount - 1).Find("chainBase");
		var back = chain.Find("KeyHolderBack").gameObject;
		World.events.Clear();
		Send(back, "OnCollisionEnter", new Collision { relativeVelocity = new Vector3(1f, 0, 0) });
		Send(back, "OnJointBreak", 10f);
		// Gravity is turned off by hand so the check can show that the chain's OnJointBreak turns
		// it back on.
		chain.GetComponent<Rigidbody>().useGravity = false;
		Send(chain.gameObject, "OnJointBreak", 10f);
		Assert.Equal(new[] { "sound chainSE", "sound breakSE", "sound breakSE" }, World.events);
		Assert.True(chain.GetComponent<Rigidbody>().useGravity);
	}

	[Fact]
	public void BackgroundCharactersFadeOutAndIn() {
		World.Step();
		var chars = GameObject.Find("BackChars");
		var sprites = chars.transform.Cast<Transform>().Select(t => t.GetComponent<SpriteRenderer>()).ToArray();
		// Every sprite is made active and a Step is run before the fades, so each sprite takes
		// part in them.
		foreach (var s in sprites) s.gameObject.SetActive(true);
		World.Step();
		Send(chars, "fadeOutChars");
		World.Run(3.1);
		Assert.All(sprites, s => Assert.Equal(0f, s.color.a));
		Send(chars, "fadeInChars");
		// Right after fadeInChars the alpha is still near 0, and it reaches 1 within 3.1 seconds.
		Assert.All(sprites, s => Assert.True(s.color.a < 0.1f));
		World.Run(3.1);
		Assert.All(sprites, s => Assert.Equal(1f, s.color.a));
	}

	[Fact]
	public void CapsulesShowTheirKindAreCountedAndTheGetAreaKeepsTheFirst() {
		World.Run(5);
		var capsules = Capsules();
		foreach (var c in capsules) c.GetComponent<Capsule>().capsleKind = Capsule.CAPSULE_KIND.NORMAL;
		capsules[0].GetComponent<Capsule>().capsleKind = Capsule.CAPSULE_KIND.RARE;
		capsules[1].GetComponent<Capsule>().capsleKind = Capsule.CAPSULE_KIND.RARE;
		// One Step lets the capsules show their new kind: RARE shows capsuleRed and NORMAL shows
		// capsuleOrange.
		World.Step();
		Assert.Equal("capsuleRed", capsules[0].GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("capsuleOrange", capsules[2].GetComponent<SpriteRenderer>().sprite.name);
		var area = gc.capsulesArea.GetComponent<CapsuleAreaScript>();
		Assert.Equal(2, area.isCapsuleExist(Capsule.CAPSULE_KIND.RARE));
		Assert.Equal(3, area.isCapsuleExist(Capsule.CAPSULE_KIND.NORMAL));

		var getArea = GameObject.Find("GetArea");
		Send(getArea, "OnTriggerEnter2D", capsules[0].GetComponent<Collider2D>());
		Send(getArea, "OnTriggerEnter2D", capsules[1].GetComponent<Collider2D>());
		// Both capsules enter the get area, but getCapsule still holds the first one.
		Assert.Same(capsules[0], getArea.GetComponent<GetAreaScript>().getCapsule);
	}
}
