/*
 * Exercises the main-menu buttons, the map's nests and panels, the purchase, offerwall and rate
 * messages, and analytics. Each outside call is read back from its recorded Asked list, and each
 * save from PlayerPrefs. Tests clear a list just before the step under test, so exact call
 * sequences can be asserted. Purchase and offerwall results are raised through test event hooks,
 * and the tests check how fv, freelevelpacks and the saved "sc" string follow them.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

// Main menu, map and level select (issue 6); messages, billing, offerwall, rate-the-app and analytics (issue 16).
[Collection("engine")]
public class MenuTests
{
	[Fact]
	public void MainMenuButtonsAndFreshMap()
	{
		HostSession h = Play.Start();
		Assert.Contains("initialize(", string.Join(",", AppodealAds.Unity.Api.Appodeal.Asked));
		Assert.Contains("initOfferwall(", string.Join(",", Supersonic.Asked));
		// Clearing these after start-up means the exact-sequence asserts below see only the calls
		// made by a button.
		ChartboostSDK.Chartboost.Asked.Clear();
		Analytics.Flurry.Asked.Clear();
		OnePF.OpenIAB.Asked.Clear();

		Do(h, "button " + s_Text.MM_MoreGames_button.text);
		Assert.Contains("LogEvent(MoreGames_Tap)", Analytics.Flurry.Asked);
		Assert.Equal(new[] { "showMoreApps(Default)" }, ChartboostSDK.Chartboost.Asked);

		Do(h, "button " + s_Text.MM_Buy_button.text);
		Assert.Contains("message Unlock", h.Show());
		Assert.Contains(s_InApp.GetPrice(), h.Show());
		Do(h, "button " + s_Text.msg_button_buy.text);
		// Buy only asks for the product: fv stays false and the message closes, because no
		// purchase result has been raised.
		Assert.Equal(new[] { "purchaseProduct(full_game_unlock,)" }, OnePF.OpenIAB.Asked);
		Assert.False(s_Player.fv);
		Assert.Equal(0, s_Common.isMessageNow);

		ToMap(h, skip: true);
		string s = h.Show();
		// A fresh save shows all 56 nests with sprite 0 and the player at nest 1.
		Assert.Contains("nests (sprite 0 new, 1 done, 2 done with side task): " + new string('0', 56) + ", player at nest 1", s);
		Assert.Contains("score \"0\"", s);
		Assert.Contains("[" + s_Text.Map_MoreGames_button.text + "]", s);
		Assert.Contains("music music_map", s);
		Assert.Contains("ambience ambience_map", s);

		// the map tutorial: the panel's hide event (a tap beside it) takes it back to its first step
		Do(h, "nest 1");
		// Opening nest 1 moves the map tutorial to stage 1.
		Assert.Contains("title \"" + s_Text.Map_Level_Title.text + " 1\"", h.Show());
		Assert.Equal(1, s_Tutorial.stage);
		Do(h, "tap 6 -3");
		Assert.Equal(0, s_Common.isLevelPanelNow);
		Assert.Equal(0, s_Tutorial.stage);
	}

	[Fact]
	public void NestsOpenPanelsAndOtherLocationLoadsItsScene()
	{
		HostSession h = Map(3, skip: true);
		// Map(3) leaves the first two nests done (11). Nest 5 lies past the player and opens
		// neither a panel nor a message, while nest 2 opens its panel.
		Assert.Contains("): 11" + new string('0', 54) + ", player at nest 3, path to nest 3", h.Show());
		Do(h, "nest 5");
		Assert.Equal(0, s_Common.isLevelPanelNow + s_Common.isMessageNow);
		Do(h, "nest 2");
		Assert.Equal(2, s_Common.isLevelPanelNow);
		Assert.Contains("title \"" + s_Text.Map_Level_Title.text + " 2\"", h.Show());
		Do(h, "tap 6 -3");
		Assert.Equal(0, s_Common.isLevelPanelNow);

		Do(h, "nest 3");
		Do(h, "button " + s_Text.Map_Start_button.text);
		// Play first shows a loading overlay; the location scene is current only after the wait.
		Assert.Contains("loading overlay", h.Show());
		Do(h, "wait 2");
		Assert.Equal("Location_1", h.Scene);
		Assert.Contains("level 3 (location 1)", h.Show());
	}

	[Fact]
	public void PlayedLevelLogsEventsThenNextLevelLoadsInPlace()
	{
		HostSession h = Map(1, skip: true);
		// Seeding the engine's random state before the level is built fixes the board these moves
		// rely on.
		UnityEngine.Random.InitState(1);
		Analytics.Flurry.Asked.Clear();
		AppodealAds.Unity.Api.Appodeal.Asked.Clear();
		Do(h, "nest 1");
		Do(h, "button " + s_Text.Map_Start_button.text);
		Do(h, "wait 2");
		TapAway(h);
		// the in-game menu asks for an interstitial
		Do(h, "button Menu");
		Assert.Contains("show(3)", AppodealAds.Unity.Api.Appodeal.Asked);
		Do(h, "button " + s_Text.igm_button_continue.text);
		Do(h, "wait 1");

		// level 1: the key to the chest frees the only nestling
		Do(h, "cell 12 6");
		Do(h, "cell 14 3");
		Do(h, "wait 8");
		// The analytics list holds just the level's Start and Complete events, with the level
		// number padded to two digits.
		Assert.Equal(new[] { "LogEvent(Level_<01>_Start)", "LogEvent(Level_<01>_Complete)" }, Analytics.Flurry.Asked);
		Do(h, "button " + s_Text.result_button_continue.text);
		Assert.Contains("Map", h.Show());
		// below level 4 leaving the result asks for no interstitial: only the menu's one
		Assert.Equal(new[] { "show(3)" }, AppodealAds.Unity.Api.Appodeal.Asked);
		Assert.True(s_Player.levels[0] > 0);

		Do(h, "nest 2");
		// Starting nest 2 changes scene without a wait: Location_1 is current and the Map object
		// is already gone.
		Do(h, "button " + s_Text.Map_Start_button.text);
		Assert.Equal("Location_1", h.Scene);
		Assert.Null(GameObject.Find("Map"));
		Assert.Contains("level 2 (location 1)", h.Show());
		Assert.Contains("LogEvent(Level_<02>_Start)", Analytics.Flurry.Asked);
	}

	[Fact]
	public void LockedNestNagBuyIsUnpaidUntilATestPays()
	{
		HostSession h = Map(7, skip: true);
		Do(h, "nest 7");
		Assert.Contains("message NagScreen", h.Show());
		Assert.Equal(0, s_Common.isLevelPanelNow);
		Do(h, "button " + s_Text.msg_button_buy.text);
		string s = h.Show();
		Assert.Contains("message Unlock", s);
		Assert.DoesNotContain("message NagScreen", s);
		// the purchase itself (unpaid) is the main menu test's
		Do(h, "button " + s_Text.msg_button_cancel.text);
		Assert.Equal(0, s_Common.isMessageNow);
		Do(h, "nest 7");
		Assert.Contains("message NagScreen", h.Show());
		Do(h, "button " + s_Text.msg_button_cancel.text);
		Assert.Equal(0, s_Common.isMessageNow);

		// Raising a successful purchase of the unlock sets fv and makes the saved "sc" start with
		// 1. After that, nest 7 opens its panel and loads Location_2.
		OpenIABEventManager.TestRaisePurchaseSucceeded("full_game_unlock");
		Assert.True(s_Player.fv);
		Assert.StartsWith("1", PlayerPrefs.GetString("sc"));
		Do(h, "nest 7");
		Assert.Equal(2, s_Common.isLevelPanelNow);
		Do(h, "button " + s_Text.Map_Start_button.text);
		Do(h, "wait 2");
		Assert.Equal("Location_2", h.Scene);
		Assert.Contains("level 7 (location 2)", h.Show());
	}

	[Fact]
	public void OfferwallCreditOpensThePack()
	{
		HostSession h = Map(7, skip: true);
		Supersonic.Asked.Clear();
		Do(h, "nest 7");
		Do(h, "button " + s_Text.msg_button_earn.text);
		string s = h.Show();
		Assert.Contains("message Offerwall", s);
		Assert.Contains(string.Format(s_Text.msg_offerwall.text, 5), s);
		Do(h, "button " + s_Text.msg_button_offers.text);
		Assert.Equal(new[] { "showOfferwall()" }, Supersonic.Asked);
		Assert.False(s_Player.freelevelpacks[0]);
		Do(h, "nest 7");
		Assert.Contains("message NagScreen", h.Show());
		Do(h, "button " + s_Text.msg_button_cancel.text);

		// A credit of 5 opens only pack 0. "sc" keeps 0 in its first place, which the purchase
		// test sets, and has 1 in the second place.
		SupersonicEvents.TestRaiseOfferwallAdCredited(5);
		Assert.True(s_Player.freelevelpacks[0]);
		Assert.False(s_Player.freelevelpacks[1]);
		Assert.Equal("01000000000", PlayerPrefs.GetString("sc"));
		Do(h, "nest 7");
		Assert.Equal(2, s_Common.isLevelPanelNow);
	}

	[Fact]
	public void RateMessageAtSixOpenedLevelsThenNeverAgain()
	{
		// Map(7) with rated false has the rate message up on arrival. Rating opens the store page
		// and closes the message.
		HostSession h = Map(7, rated: false, skip: true);
		Assert.Contains("message RateApp", h.Show());
		Application.OpenedUrls.Clear();
		Do(h, "button " + s_Text.msg_button_rate.text);
		Assert.Equal(new[] { "market://details?id=com.example.birdgame" }, Application.OpenedUrls);
		Assert.Equal(0, s_Common.isMessageNow);

		// the next threshold, after a restart: not asked
		for (int i = 0; i < 16; i++) s_Player.levels[i] = 1;
		s_Player.Save();
		h = new HostSession();
		ToMap(h, skip: true);
		Assert.DoesNotContain("message", h.Show());
	}

	// the outro leads back to the main menu, whose Start goes straight to the map scene
	[Fact]
	public void MapSceneAfterOutroLoadsTheLocationOfAPlayedLevel()
	{
		HostSession h = Play.Start();
		// The static flags are set by hand, tutorial off and isAfterOutro true, so Start reaches
		// the Map within one second.
		s_Player.tutorial = false;
		s_StoryCommon.isAfterOutro = true;
		s_Player.location = 1;
		Do(h, "button " + s_Text.MM_Start_button.text);
		Do(h, "wait 1");
		Assert.Equal("Map", h.Scene);
		Do(h, "nest 1");
		Do(h, "button " + s_Text.Map_Start_button.text);
		Do(h, "wait 2");
		Assert.Equal("Location_1", h.Scene);
		Assert.Contains("level 1 (location 1)", h.Show());
	}
}
