/*
 * Exercises the game's rules through the fixture's controller `gc` and camera `cam`. Each fact
 * sets controller fields directly, calls one rule method or sends one message, and then checks the
 * resulting fields, flags or label text. The rules covered are item draws, the duplicate counter,
 * completion counts, coin limits, the reward lottery, page navigation, episode pages, unlocking
 * and one-time messages.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest {

	/// <summary>
	/// xUnit builds a new instance for every fact, so the world takes one step before each test.
	/// </summary>
	public RuleTests() {
		World.Step();
	}

	[Fact]
	public void DrawsFollowTheFixedStartThePagesAndThePrerequisites() {
		// With no capsules drawn a normal draw gives index 5, and at 12 capsules a bonus draw
		// gives index 4; both come from the fixed opening sequence.
		gc.numOfGetCapsule = 0;
		gc.setGettingItemNo(false);
		Assert.Equal(5, gc.gettingItemNoInSeries);
		gc.numOfGetCapsule = 12;
		gc.setGettingItemNo(true);
		Assert.Equal(4, gc.gettingItemNoInSeries);

		gc.numOfGetCapsule = 20;
		gc.isHaveItem[1] = 1;
		// A page rate of 101 turns every normal draw into a story page (-1), while a bonus draw
		// still returns an item.
		GameControllerScript.PAGE_RATE = 101;
		gc.setGettingItemNo(false);
		Assert.Equal(-1, gc.gettingItemNoInSeries);
		gc.setGettingItemNo(true);
		Assert.NotEqual(-1, gc.gettingItemNoInSeries);

		// Drawn items are kept as the game keeps them; item 7 needs item 6 first.
		GameControllerScript.PAGE_RATE = 0;
		// The allowed range is `(lockLevel + 1) * 15 - 1`: 14 at level 0, then 29 once level 1 is
		// set halfway through the loop.
		for (int i = 0; i < 300; i++) {
			if (i == 150) gc.lockLevel = 1;
			gc.setGettingItemNo(false);
			var item = gc.itemDataInSeries[gc.gettingItemNoInSeries];
			Assert.InRange(gc.gettingItemNoInSeries, 0, (gc.lockLevel + 1) * 15 - 1);
			// An item with a prerequisite may be drawn only if that prerequisite is owned or the
			// item itself is already owned.
			Assert.True(item.prevItemNo == 0 || gc.isHaveItem[item.prevItemNo] > 0 || gc.isHaveItem[item.itemNo] > 0);
			gc.isHaveItem[item.itemNo]++;
		}
		// Items 16 to 30 make up the second page, so at least one of them must appear after the
		// unlock.
		Assert.Contains(gc.isHaveItem.Skip(16).Take(15), n => n > 0);

		// At the game's own rate, draws past the fixed start bring story pages.
		GameControllerScript.PAGE_RATE = gamePageRate;
		// Page draws are counted and item draws are recorded as owned; over 100 draws at least one
		// page must come up.
		int pages = 0;
		for (int i = 0; i < 100; i++) {
			gc.setGettingItemNo(false);
			if (gc.gettingItemNoInSeries == -1) pages++;
			else gc.isHaveItem[gc.itemDataInSeries[gc.gettingItemNoInSeries].itemNo]++;
		}
		Assert.NotEqual(0, pages);
	}

	[Fact]
	public void BonusDrawsNeverRepeatUntilTheOpenPagesAreComplete() {
		gc.numOfGetCapsule = 20;
		// Owning the odd items 1 to 15 leaves eight unowned, and no bonus draw may return an owned
		// one.
		for (int i = 1; i <= 15; i += 2) gc.isHaveItem[i] = 1;
		for (int i = 0; i < 100; i++) {
			gc.setGettingItemNo(true);
			Assert.Equal(0, gc.isHaveItem[gc.itemDataInSeries[gc.gettingItemNoInSeries].itemNo]);
		}
		// When all 15 items are owned, a bonus draw still returns an index from the first page.
		for (int i = 1; i <= 15; i++) gc.isHaveItem[i] = 1;
		gc.setGettingItemNo(true);
		Assert.InRange(gc.gettingItemNoInSeries, 0, 14);
	}

	[Fact]
	public void TheDuplicateCounterAimsAtTheNextGoal() {
		// Each count maps to the goal shown after it; 1450 still has text but the goal label is
		// hidden, and 1451 has no goal at all.
		var goals = new Dictionary<int, string> { { 3, "/5" }, { 5, "/50" }, { 50, "/100" }, { 1450, "/1500" }, { 1451, "" } };
		foreach (var goal in goals) {
			gc.numOfGetSame = goal.Key;
			gc.reflashSameCount();
			Assert.Equal(goal.Key.ToString(), Text(gc.nopeLabel));
			Assert.Equal(goal.Value, Text(gc.nopeMaxLabel));
			Assert.Equal(goal.Key < 1450, gc.nopeMaxLabel.activeSelf);
		}
		// A count of zero hides both the icon and the count label.
		gc.numOfGetSame = 0;
		gc.reflashSameCount();
		Assert.False(gc.nopeIcon.activeSelf || gc.nopeLabel.activeSelf);
	}

	[Fact]
	public void CompletionAndMissingItemsCountByLockLevel() {
		for (int i = 1; i <= 15; i++) gc.isHaveItem[i] = 1;
		Assert.Equal(0, gc.getNumberOfNotGetItem());
		gc.lockLevel = 1;
		// At level 1, 30 items count, so 15 are missing; 15 of 210 items is about 7.1%, which is
		// asserted as 7.
		Assert.Equal(15, gc.getNumberOfNotGetItem());
		Assert.Equal(7, gc.getCompRate());
		for (int i = 1; i <= 210; i++) gc.isHaveItem[i] = 1;
		Assert.Equal(100, gc.getCompRate());
	}

	[Fact]
	public void CoinsStayBetweenNoneAndTheMaximum() {
		// Adding 100 coins stops at the maximum, spending 50 stops at zero, and play is refused at
		// zero.
		gc.addCoin(100);
		Assert.Equal(gc.numOfCoinMax, gc.numOfCoin);
		gc.useCoin(50);
		Assert.Equal(0, gc.numOfCoin);
		Assert.False(gc.canPlayGame());
	}

	[Fact]
	public void TheRewardLotteryPaysWhatItsLabelSays() {
		var seen = new HashSet<string>();
		for (int i = 0; i < 300; i++) {
			// Resetting to zero each round makes the balance equal the prize just paid.
			gc.numOfCoin = 0;
			gc.gameObject.SendMessage("openPresentBox2");
			string got = Text(gc.bonusLabel) + " " + Text(gc.bonusLabel2);
			Assert.Contains(got, new[] { "+5 小吉", "+10 中吉", "+30 大吉" });
			Assert.Equal("+" + gc.numOfCoin, Text(gc.bonusLabel));
			seen.Add(got);
		}
		// Only the two smaller prizes must show up in 300 rounds.
		Assert.Contains("+5 小吉", seen);
		Assert.Contains("+10 中吉", seen);
	}

	[Fact]
	public void ThePageCountComesFromTheItemCount() {
		var cw = gc.collectWindow.GetComponent<CollectWindow>();
		cw.setPage(12);
		cw.setNavButtons();
		Assert.True(cw.RButton.activeSelf);
		cw.setPage(13);
		cw.setNavButtons();
		Assert.False(cw.RButton.activeSelf);
		gc.MAX_ITEM = 211;
		cw.setNavButtons();
		Assert.True(cw.RButton.activeSelf);
		// Raising the item count to 211 brings the right button back and reports 13 as the highest
		// lock level.
		Assert.Equal(13, cw.getMaxLockLevel());
	}

	[Fact]
	public void AnEpisodeOpensOnItsButtonPage() {
		var demo = cam.demoPanel.GetComponent<DemoPanelScript>();
		// Episodes 5, 6 and 30 open on button pages that start at 1, 6 and 26.
		foreach (var (episode, first) in new[] { (5, "1"), (6, "6"), (30, "26") }) {
			demo.StartDemo(episode);
			Assert.Equal(first, Text(demo.pageText[0]));
			Assert.False(demo.buttonPanel.activeSelf);
		}
		// The fifth button, episode 30's, is drawn orange.
		Assert.Equal(new Color(1, 0.6f, 0, 1), demo.pageButton[4].GetComponent<UIButton>().color);
	}

	[Fact]
	public void CompletingAPageUnlocksWithoutTheCounterAndTheLastLevelStays() {
		World.Run(5);
		for (int i = 1; i <= 15; i++) gc.isHaveItem[i] = 1;
		gc.itemWindow.transform.position = new Vector3(0, -2.75f, 0);
		Send(gc.getItem, "itemWindowClose");
		World.Run(0.5);
		Assert.Equal(1, gc.lockLevel);
		Assert.False(gc.collectWindow.GetComponent<CollectWindow>().lockNumberPanel.activeSelf);

		// At the last level an unlock event keeps the level at 13 and the scene at COIN.
		gc.lockLevel = 13;
		cam.scene = MainCameraScript.SCENE_NAME.COIN;
		cam.setEventName(MainCameraScript.EVENT_NAME.UNLOCK);
		World.Run(0.5);
		Assert.Equal(13, gc.lockLevel);
		Assert.Equal(MainCameraScript.SCENE_NAME.COIN, cam.scene);
	}

	[Fact]
	public void TheCompletionMessageAndTheNotificationQuestionComeOnce() {
		World.Run(5);
		var label = gc.mesWindow.GetComponent<MesWindow>().messageLabel.GetComponent<UILabel>();
		for (int i = 1; i <= 210; i++) gc.isHaveItem[i] = 1;
		cam.showCompMess();
		Assert.StartsWith("- コンプおめでとう！ -", label.text);
		Assert.True(PlayerPrefsX.GetBool("FLAGGCOMP"));
		label.text = "";
		// The saved flag makes a second call leave the label unchanged.
		cam.showCompMess();
		Assert.Equal("", label.text);

		cam.openGameFeatWindow();
		Assert.True(gc.isNotificationAsked && cam.isNotificationPermitted);
		Assert.True(PlayerPrefsX.GetBool("FLAGNOTIFICATION"));
		// A second opening does not ask again, so the cleared permission stays false.
		cam.isNotificationPermitted = false;
		cam.openGameFeatWindow();
		Assert.False(cam.isNotificationPermitted);
	}
}
