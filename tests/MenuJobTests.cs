/*
 * Drives the menu scene end to end through GameSession: each test opens a fresh session with its
 * own prefs folder, clicks and waits by object name, then checks the printed screen, the scene
 * objects and the saved PlayerPrefs. Emeralds, keys and levels are set straight in PlayerPrefs,
 * and SetEmeralds refreshes the shown counts after such a write. FinishRun leaves a run's results
 * as the game scene would and reloads the menu, so the game-over tally can be checked without
 * playing. Tests that restart call Program.Start again on the same folder, so only what was saved
 * carries over.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test is self-contained: the using block disposes its session, which resets the host and
/// deletes the prefs folder, so no pref or scene object reaches the next test.
/// </summary>
public class MenuJobTests
{
	[Fact]
	public void LaunchLoadsTheMenuAndShowsTheCounts()
	{
		// Waits two seconds, twice the default, before checking that scene 1 is loaded and the
		// director has set its instance.
		using (GameSession game = new GameSession(2.0f))
		{
			Assert.NotNull(MainMenuDirectorScript.instance);
			Assert.Equal(1, Application.loadedLevel);
			string screen = game.Screen();
			Assert.Contains("click  PlayButton", screen);
			// A fresh prefs folder holds no saved counts, so both counters read 0.
			Assert.Contains("label  EmeraldCount: 0", screen);
			Assert.Contains("label  KeyCount: 0", screen);
			// The banner call is printed during start, before Run marks where its own output
			// begins, so it is looked for in the whole log.
			Assert.Contains("AdMobAndroid.createBanner", game.log.ToString());
			Assert.True(MainMenuDirectorScript.instance.musicAudioSource.isPlaying);
		}
	}

	[Fact]
	public void MenuButtonsBackButtonsAndEscapeNavigate()
	{
		using (GameSession game = new GameSession())
		{
			// Each change of panel is followed by a wait so its transition ends before the screen
			// is read; the checks go by which title label is present.
			game.Run("click SettingsButton", "wait 1");
			string screen = game.Screen();
			Assert.Contains("label  SettingsTitle: SETTINGS", screen);
			Assert.DoesNotContain("MainTitle", screen);

			// Escape on a sub-panel goes back to the main panel, not to the close-game popup.
			game.Run("escape", "wait 1");
			screen = game.Screen();
			Assert.Contains("label  MainTitle: MAIN MENU", screen);
			Assert.DoesNotContain("SettingsTitle", screen);

			game.Run("click CreditsButton", "wait 1", "click CreditsBackButton", "wait 1");
			Assert.Contains("label  MainTitle: MAIN MENU", game.Screen());

			// Escape on the main panel opens the close-game popup instead.
			game.Run("escape", "wait 0.5");
			Assert.Contains("label  PopupTitle: CLOSE GAME", game.Screen());
			game.Run("click PopupCancelButton", "wait 0.5");
			Assert.DoesNotContain("CLOSE GAME", game.Screen());
			Assert.False(Host.quitRequested);

			// No wait follows OK, so the quit request must be made at once by the click.
			game.Run("escape", "wait 0.5", "click PopupOkButton");
			Assert.True(Host.quitRequested);
		}
	}

	[Fact]
	public void SettingsToggleSoundPickControlsAndResetData()
	{
		using (GameSession game = new GameSession())
		{
			MainMenuDirectorScript director = MainMenuDirectorScript.instance;
			// In a fresh folder one click on each toggle turns it on, writing 1 to its pref and
			// setting its audio source's volume to 1.
			game.Run("click SettingsButton", "wait 1", "click SfxToggle", "click MusicToggle");
			string screen = game.Screen();
			Assert.Contains("label  SfxToggle: SFX ON", screen);
			Assert.Contains("sprite SfxToggleIcon: submenu_settings_btn_on", screen);
			Assert.Contains("label  MusicToggle: MUSIC ON", screen);
			Assert.Equal(1, PlayerPrefs.GetInt("SFX"));
			Assert.Equal(1f, director.effectsAudioSource.volume);
			Assert.Equal(1f, director.musicAudioSource.volume);
			// A second click on the music toggle turns it off again: pref 0 and volume 0.
			game.Run("click MusicToggle");
			Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
			Assert.Equal(0f, director.musicAudioSource.volume);

			// The tilt checkbox writes scheme 2 and swaps the two checkbox backgrounds between the
			// unlocked and locked sprites.
			game.Run("click TiltControlCheckbox");
			screen = game.Screen();
			Assert.Equal(2, PlayerPrefs.GetInt("ControlScheme"));
			Assert.Contains("sprite TiltControlCheckboxBackground: submenu_shop_item_bg_unlocked", screen);
			Assert.Contains("sprite TouchControlCheckboxBackground: submenu_shop_item_bg_locked", screen);
			// The selector cycles from the scheme it read at start: touch, tilt, stick, touch.
			game.Run("click ControlSelector", "click ControlSelector");
			// Starting from 1, the two clicks give 2 and then 3; the 2 written by the checkbox
			// does not move the selector's own count.
			Assert.Equal(3, PlayerPrefs.GetInt("ControlScheme"));
			Assert.Contains("sprite ControlSelectorImage: submenu_settings_controls_btn_stick", game.Screen());
			// From 3 the next click wraps back to 1.
			game.Run("click ControlSelector");
			Assert.Equal(1, PlayerPrefs.GetInt("ControlScheme"));

			game.Run("click ResetTutorialButton");
			Assert.True(GoalTrackerScript.GetInstance().GoalIsCompleted(0, 0));
			Assert.True(GoalTrackerScript.GetInstance().GetGoalInfo(0, GoalTrackerScript.Goal.TUTORIAL_READ).achieved);

			// Deleting all data removes the saved keys and also asks the host to quit, so nothing
			// is clicked after it.
			game.Run("click DeleteAllDataButton");
			Assert.True(Host.quitRequested);
			Assert.False(PlayerPrefs.HasKey("SFX"));
			Assert.False(PlayerPrefs.HasKey("ControlScheme"));
		}
	}

	[Fact]
	public void CreditsScrollUpWrapAndFadeAtTheEdges()
	{
		using (GameSession game = new GameSession())
		{
			game.Run("click CreditsButton", "wait 0.5");
			CreditsPanelScript credits = GameSession.Find<CreditsPanelScript>("CreditsPanel");
			Assert.Equal(4, credits.creditsLabels.Length);
			Assert.Equal("ART", credits.creditsLabels[2].GetComponent<CreditsLabelScript>().Label.text);
			// Entries are stacked by the spacing plus each entry's added spacing.
			Assert.Equal(-200f - 140f, credits.creditsLabels[3].transform.localPosition.y - credits.creditsLabels[0].transform.localPosition.y, 2);
			Transform first = credits.creditsLabels[0].transform;
			float y = first.localPosition.y;
			// After one second the first entry has moved up by 60, which makes the scroll speed 60
			// units a second; it is still fully opaque.
			game.Run("wait 1");
			Assert.Equal(y + 60f, first.localPosition.y, 1);
			Assert.Equal(1f, first.GetComponent<CreditsLabelScript>().Label.alpha);
			// Near the top edge an entry fades; past it, it wraps round below the last.
			game.Run("wait 3");
			Assert.True(first.localPosition.y > 216f);
			Assert.True(first.GetComponent<CreditsLabelScript>().Label.alpha < 1f);
			// Checking against the last entry's position shows the wrap whatever exact y the entry
			// lands on.
			game.Run("wait 2.5");
			Assert.True(first.localPosition.y < credits.creditsLabels[3].transform.localPosition.y);
		}
	}

	/// <summary>
	/// Writing the pref alone leaves the menu's emerald labels on the old count;
	/// UpdateEmeraldScripts refreshes them so later screen checks see the new value. It reads
	/// MainMenuDirectorScript.instance, so it needs a started session.
	/// </summary>
	static void SetEmeralds(int emeralds)
	{
		PlayerPrefs.SetInt("NumEmeralds", emeralds);
		MainMenuDirectorScript.instance.UpdateEmeraldScripts();
	}

	[Fact]
	public void ShopBuysWithEmeraldsOrOffersFreeOnes()
	{
		using (GameSession game = new GameSession())
		{
			// 2300 is enough for the rifle but not the shotgun; the failed buy leaves the Shotgun
			// pref at 0, and the popup's OK moves the shop to the emeralds tab.
			SetEmeralds(2300);
			game.Run("click ShopButton", "wait 1", "click BuyShotgun", "wait 0.5");
			Assert.Contains("label  PopupTitle: NOT ENOUGH EMERALDS", game.Screen());
			Assert.Equal(0, PlayerPrefs.GetInt("Shotgun"));
			game.Run("click PopupOkButton", "wait 0.5");
			Assert.True(GameSession.Find("EmeraldsSection").activeSelf);
			Assert.False(GameSession.Find("WeaponsSection").activeSelf);
			Assert.Equal("submenu_tab_active", GameSession.Find<UISprite>("EmeraldsButtonTab").spriteName);

			// The rifle costs 2000, so 2300 drops to 300, and its price label is hidden once it is
			// owned.
			game.Run("click WeaponsButton", "click BuyRifle");
			Assert.Equal(1, PlayerPrefs.GetInt("Rifle"));
			Assert.Equal(300, PlayerPrefs.GetInt("NumEmeralds"));
			string screen = game.Screen();
			Assert.Contains("label  EmeraldCount: 300", screen);
			Assert.Contains("sprite BuyRifle: submenu_shop_item_bg_unlocked", screen);
			Assert.DoesNotContain("BuyRiflePrice", screen);
			// Owning one weapon shows unlock-all as not available, with one background on every show.
			Assert.DoesNotContain("BuyAllWeaponsPrice", screen);
			Assert.Contains("sprite BuyAllWeapons: submenu_shop_item_bg_locked", screen);
			// Showing the weapons tab again must keep the locked background for unlock-all rather
			// than reset it.
			game.Run("click WeaponsButton");
			Assert.Equal("submenu_shop_item_bg_locked", GameSession.Find<UISprite>("BuyAllWeapons").spriteName);

			// Keys are added one by one.
			game.Run("click KeysButton", "click Buy3Keys");
			// The three keys cost 300, which takes the count from 300 to 0 at once, while the keys
			// arrive over the next second, so fewer than 3 are counted before the wait.
			Assert.Equal(0, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.True(KeyPanelScript.GetNumKeys() < 3);
			game.Run("wait 1");
			Assert.Equal(3, KeyPanelScript.GetNumKeys());
			Assert.Contains("label  KeyCount: 3", game.Screen());

			// A perk's price and unlock level come from the goals data.
			SetEmeralds(500);
			// With 500 emeralds the KEY perk's price of 500 is met exactly, leaving 0 after the
			// buy.
			game.Run("click PerksButton");
			Assert.Equal("500", GameSession.Find<UILabel>("BuyKEYPrice").text);
			Assert.Equal("5", GameSession.Find<UILabel>("BuyKEYLevel").text);
			game.Run("click BuyKEY");
			Assert.Equal(1, PlayerPrefs.GetInt("KEY"));
			Assert.Equal(0, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Equal("submenu_shop_item_bg_unlocked", GameSession.Find<UISprite>("BuyKEY").spriteName);
		}
	}

	[Fact]
	public void EmeraldPackPurchaseFailsUnpaidBehindTheStorePanel()
	{
		using (GameSession game = new GameSession())
		{
			// The pack buy shows the contacting panel at once; the purchase call and its failure
			// only come during the wait.
			game.Run("click ShopButton", "wait 1", "click EmeraldsButton", "click Buy1000Emeralds");
			GameObject contacting = GameSession.Find("ContactingAppStorePanel");
			Assert.True(contacting.activeSelf);
			string printed = game.Run("wait 1");
			Assert.Contains("GoogleIAB.purchaseProduct(emeralds_1000)", printed);
			// The alert itself goes to the native stand-in's stdout; its handler logs the failure.
			Assert.Contains("Purchase failed: No payment was made for emeralds_1000", printed);
			// Only the store panel's handler alerts.
			FieldInfo failed = typeof(GoogleIABManager).GetField("purchaseFailedEvent", BindingFlags.NonPublic | BindingFlags.Static);
			// The private static backing field of purchaseFailedEvent is read by reflection; a
			// single entry in its invocation list means one handler is subscribed.
			Assert.Single(((System.Delegate)failed.GetValue(null)).GetInvocationList());
			// After the failure the contacting panel is hidden and no emeralds are added.
			Assert.False(contacting.activeSelf);
			Assert.Equal(0, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Contains("label  EmeraldCount: 0", game.Screen());
		}
	}

	[Fact]
	public void OfferWallRewardedViewAndAdsGiveRewards()
	{
		using (GameSession game = new GameSession())
		{
			// SFX is set before the offer wall so the later check can show that the wall leaves it
			// at 1.
			PlayerPrefs.SetInt("SFX", 1);
			Assert.Contains("AdMobAndroid.createBanner", game.log.ToString());
			// Entering the shop destroys the banner and requests an interstitial; leaving it
			// displays that interstitial and creates the banner again.
			string printed = game.Run("click ShopButton", "wait 1", "click EmeraldsButton");
			Assert.Contains("AdMobAndroid.destroyBanner", printed);
			Assert.Contains("AdMob.requestInterstital", printed);

			// Tap points earned become emeralds when the free emeralds button is clicked: 250
			// points give 250 emeralds.
			TapjoyPlugin.EarnTapPoints(250);
			game.Run("click FreeEmeraldsButton");
			Assert.Equal(250, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Contains("label  EmeraldCount: 250", game.Screen());
			Assert.Equal(1, PlayerPrefs.GetInt("SFX"));

			// Only the successful rewarded view counts: 2 keys are added, and the failed result
			// for 5 adds none.
			AdColony.RaiseV4VCResult(true, "keys", 2);
			AdColony.RaiseV4VCResult(false, "keys", 5);
			Assert.Equal(2, KeyPanelScript.GetNumKeys());
			Assert.Contains("label  KeyCount: 2", game.Screen());

			printed = game.Run("click ShopBackButton", "wait 1");
			Assert.Contains("AdMob.displayInterstital", printed);
			Assert.Contains("AdMobAndroid.createBanner", printed);
		}
	}

	[Fact]
	public void PerksEquipIntoFreeSlotsAndAreWrittenForTheRun()
	{
		using (GameSession game = new GameSession())
		{
			// At level 1, with KEY and BAG unlocked and 2000 emeralds, Play opens the equip popup.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			PlayerPrefs.SetInt("KEY", 1);
			PlayerPrefs.SetInt("BAG", 1);
			SetEmeralds(2000);
			game.Run("click PlayButton", "wait 1");
			Assert.Contains("label  PopupTitle: EQUIP PANEL", game.Screen());
			// With only one slot unlocked, KEY fills slot 0 and the BAG click finds no free slot;
			// an equipped perk's source shows the empty background.
			game.Run("click PopupOkButton", "wait 0.5", "click PerkSourceKEY", "click PerkSourceBAG");
			PerkSlotScript[] slots = GameSession.Find<PerkSystemManagerScript>("PerkSystemManager").perkSlots;
			Assert.Equal(PerkSystemManagerScript.PerkType.KEY, slots[0].perkType);
			Assert.Equal(PerkSystemManagerScript.PerkType.NONE, slots[1].perkType);
			Assert.Equal("submenu_equip_perk_btn_empty", GameSession.Find<UISprite>("PerkSourceKEYBackground").spriteName);
			Assert.Equal("submenu_equip_perk_btn", GameSession.Find<UISprite>("PerkSourceBAGBackground").spriteName);

			// Slots are bought in order only.
			game.Run("click PerkSlot2");
			// Clicking slot 2 before slot 1 leaves it locked and keeps all 2000 emeralds.
			Assert.True(slots[2].lockedPanel.gameObject.activeSelf);
			Assert.Equal(2000, PlayerPrefs.GetInt("NumEmeralds"));
			// Slot 1 costs 1500, so 2000 drops to 500 and the unlocked slot count becomes 2.
			game.Run("click PerkSlot1");
			Assert.False(slots[1].lockedPanel.gameObject.activeSelf);
			Assert.Equal(500, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Equal(2, PlayerPrefs.GetInt("NumPerkSlotsUnlocked"));

			// BAG now goes into the new slot 1, and clicking the filled slot 0 empties it.
			game.Run("click PerkSourceBAG", "click PerkSlot0");
			Assert.Equal(PerkSystemManagerScript.PerkType.NONE, slots[0].perkType);
			Assert.Equal(PerkSystemManagerScript.PerkType.BAG, slots[1].perkType);
			Assert.Contains("label  PerkSlot0Empty: EMPTY", game.Screen());
			// KEY fills slot 0 again, and GO writes a PerkEnabled pref for each perk, 0 for those
			// not equipped.
			game.Run("click PerkSourceKEY", "click GoButton");
			Assert.Equal(PerkSystemManagerScript.PerkType.KEY, slots[0].perkType);
			Assert.Equal(1, PlayerPrefs.GetInt("PerkEnabled_KEY"));
			Assert.Equal(1, PlayerPrefs.GetInt("PerkEnabled_BAG"));
			Assert.Equal(0, PlayerPrefs.GetInt("PerkEnabled_GOGGLES"));

			// Next time the same perks are equipped again, without the popup.
			Program.Start(game.prefsFolder);
			// The same folder is started again, so the reloaded menu reads the prefs GO wrote; the
			// perks come back with BAG in slot 0 and KEY in slot 1, and no popup.
			game.Run("wait 1", "click PlayButton", "wait 1");
			slots = GameSession.Find<PerkSystemManagerScript>("PerkSystemManager").perkSlots;
			Assert.Equal(PerkSystemManagerScript.PerkType.BAG, slots[0].perkType);
			Assert.Equal(PerkSystemManagerScript.PerkType.KEY, slots[1].perkType);
			Assert.DoesNotContain("EQUIP PANEL", game.Screen());
		}
	}

	[Fact]
	public void GoalsPanelShowsProgressAndUnlocksGoalsForEmeralds()
	{
		using (GameSession game = new GameSession())
		{
			// Progress of 2 mummies and 20 emeralds on level 1 leaves 3 and 30 to go, so those
			// goals' targets are 5 and 50.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			GoalTrackerScript.GetCurrentLevel();
			tracker.UpdateAccumulationTypeGoal(2, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED, null);
			tracker.UpdateAccumulationTypeGoal(20, GoalTrackerScript.Goal.EMERALDS_COLLECTED, null);
			tracker.ResetForGameplayStart();
			// 1400 emeralds pay for unlocking goals 0 and 1 and no more, so the later click on
			// goal 2 finds too few.
			SetEmeralds(1400);
			game.Run("click PlayButton", "wait 1");
			string screen = game.Screen();
			Assert.Contains("label  PopupTitle: GOALS PANEL", screen);
			Assert.Contains("label  GoalsLevelLabel: LEVEL 1 GOALS", screen);
			Assert.Contains("label  Goal0Description: Kill 5 mummies", screen);
			Assert.Contains("label  Goal0ToGo: 3 TO GO", screen);
			Assert.Contains("label  Goal1ToGo: 30 TO GO", screen);
			Assert.Contains("label  NextAwardName: 3 KEYS", screen);
			Assert.Contains("sprite NextAwardSprite: submenu_shop_misc_icon_key", screen);

			// Unlocking a goal completes it and saves the level's goals, with the mummies entry
			// now at its target of 5.
			game.Run("click PopupOkButton", "wait 0.5", "click Goal0", "click Goal1");
			Assert.True(tracker.GoalIsCompleted(1, 0));
			Assert.True(tracker.GoalIsCompleted(1, 1));
			Assert.Equal(0, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Contains("5@5@0@True@True@NUM_MUMMIES_KILLED:", PlayerPrefs.GetString("LevelGoals_1"));
			screen = game.Screen();
			Assert.Contains("sprite Goal0Completed: submenu_goals_completed", screen);
			Assert.DoesNotContain("Goal0UnlockPrice", screen);
			Assert.Contains("label  EmeraldCount: 0", screen);

			// Goal 2 stays open and the insufficient emeralds popup shows, while the level stays
			// at 1.
			game.Run("click Goal2", "wait 0.5");
			Assert.False(tracker.GoalIsCompleted(1, 2));
			Assert.Contains("label  PopupTitle: INSUFFICENT EMERALDS", game.Screen());
			Assert.Equal(1, GoalTrackerScript.GetCurrentLevel());
		}
	}

	// A run's results as the game scene leaves them: the round's stats and goals, the pref, and
	// scene 1 loaded again, set going as the game's loading script does.
	internal static void FinishRun(float distance, int mummies, int emeralds, int level, params GoalTrackerScript.Goal[] goalsAchieved)
	{
		GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
		tracker.ResetForGameplayStart();
		tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN, distance);
		tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.TOTAL_DISTANCE, distance);
		tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN, mummies);
		tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED, emeralds);
		foreach (GoalTrackerScript.Goal goal in goalsAchieved)
		{
			// Each named goal is set to its target and marked achieved; the entry is read, changed
			// and stored back, which keeps this right whether GoalTarget is a struct or a class.
			GoalTrackerScript.GoalTarget target = tracker.levelGoals[level][goal];
			target.currentProgress = target.target;
			target.achieved = true;
			tracker.levelGoals[level][goal] = target;
		}
		PlayerPrefs.SetInt("ReturningFromGameplay", 1);
		// The load is started and one host frame runs before Init is called on the director
		// instance.
		Application.LoadLevelAsync(1);
		Host.Frame();
		MainMenuDirectorScript.instance.Init();
	}

	[Fact]
	public void GameOverTalliesTheRunAndGivesTheLevelAward()
	{
		using (GameSession game = new GameSession())
		{
			// Starting from 100 emeralds, the run's total of 117 plus the 30 picked up gives the
			// 247 saved below.
			SetEmeralds(100);
			FinishRun(1000f, 7, 30, 0, GoalTrackerScript.Goal.TUTORIAL_READ, GoalTrackerScript.Goal.DISTANCE, GoalTrackerScript.Goal.URNS_BROKEN);
			// The tally runs over time: goal 1's card shows completed after 6.5 seconds, and 5.5
			// seconds more bring the panel's state to NONE.
			game.Run("wait 6.5");
			Assert.Contains("sprite GameOverGoal1Completed: submenu_goals_completed", game.Screen());
			// The score reports come during the tally, so they are looked for in this wait's
			// output.
			string printed = game.Run("wait 5.5");
			Assert.Equal(MainMenuGameOverPanelScript.UpdateState.NONE, MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.state);
			string screen = game.Screen();
			Assert.Contains("label  DistanceDisplayValue: 1000", screen);
			Assert.Contains("label  EmeraldsDisplayValue: 30", screen);
			Assert.Contains("label  MummiesDisplayValue: 7", screen);
			// (1000 * 0.2 + 7 * 5) / 2, plus the emeralds picked up.
			Assert.Contains("label  TotalDisplayValue: 117", screen);
			// 100 + 117 + 30 = 247, and the counter label shows the same value.
			Assert.Equal(247, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Contains("label  EmeraldCount: 247", screen);

			// The level's goals all done: its award, and the cards flipped to the next level.
			Assert.Equal(1, GoalTrackerScript.GetCurrentLevel());
			// Passing level 0's three goals completes the level, which saves the boots perk as
			// unlocked and shows its award popup.
			Assert.Equal(1, PlayerPrefs.GetInt("RUNNING_BOOTS"));
			Assert.Contains("label  LevelUnlockedPopupTitle: BOOTS", screen);
			Assert.Contains("sprite LevelUnlockedPopupSprite: submenu_perks_icon_boots", screen);
			Assert.Contains("label  GameOverGoal0Description: Kill 5 mummies", screen);
			// The longest run and the mummies killed are reported with the run's own values, 1000
			// and 7.
			Assert.Contains("Social.ReportScore longest_run 1000", printed);
			Assert.Contains("Social.ReportScore mummies_killed 7", printed);
			Assert.Contains("@True@False@URNS_BROKEN:", PlayerPrefs.GetString("LevelGoals_0"));
			Assert.Contains("click  GameOverNextButton", screen);

			// Next: the interstitial, then the game-over panel gives way to the play panel.
			printed = game.Run("click LevelUnlockedPopupOkButton", "click GameOverNextButton", "wait 1");
			// The level popup is closed first so the Next button's click reaches the panel.
			Assert.Contains("AdMob.displayInterstital", printed);
			Assert.False(MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.gameObject.activeSelf);
			Assert.Contains("label  GoButton: GO!", game.Screen());
		}
	}

	[Fact]
	public void ProgressIsSavedAndReadBackInANewSession()
	{
		using (GameSession game = new GameSession())
		{
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			// Level 0's first goal is TUTORIAL_READ.
			Assert.Equal(GoalTrackerScript.Goal.TUTORIAL_READ, tracker.GetGoal(0, 0));
			// Urn progress is saved before the level moves to 1; the run then completes level 1's
			// COMPLETE_N_ROUNDS goal.
			tracker.UpdateAccumulationTypeGoal(2, GoalTrackerScript.Goal.URNS_BROKEN, null);
			tracker.WriteLevelGoals();
			tracker.SetCurrentLevel(1);
			FinishRun(0f, 0, 0, 1, GoalTrackerScript.Goal.COMPLETE_N_ROUNDS);
			game.Run("wait 10", "click GameOverNextButton", "wait 1");
			// These stats, counts and unlocks go straight through the scripts' own methods and
			// prefs, with no click between them and the restart.
			tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN, 420f);
			tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN, 12f);
			EmeraldPanelScript.UpdateStoredEmeraldCount(1234);
			MainMenuDirectorScript.instance.keyPanelScript.AddKey();
			PerkSystemManagerScript.UnlockPerk(PerkSystemManagerScript.PerkType.KEY);
			WeaponParentScript.UnlockWeapon(WeaponParentScript.Weapons.Rifle);
			PlayerPrefs.SetInt(PerkSlotScript.NumSlotsUnlockedString, 2);

			// A second start on the same folder must read back every value set above.
			Program.Start(game.prefsFolder);
			game.Run("wait 1");
			tracker = GoalTrackerScript.GetInstance();
			// Level 0 keeps its urn progress of 2 out of a target of 3 across the restart.
			Assert.Equal(2, tracker.GetGoalInfo(0, GoalTrackerScript.Goal.URNS_BROKEN).currentProgress);
			Assert.Equal(3, tracker.GetGoalInfo(0, GoalTrackerScript.Goal.URNS_BROKEN).target);
			Assert.Equal(420f, tracker.GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN).val);
			Assert.Equal(12f, tracker.GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN).bestRoundVal);
			string screen = game.Screen();
			Assert.Contains("label  EmeraldCount: 1234", screen);
			Assert.Contains("label  KeyCount: 1", screen);
			game.Run("click ShopButton", "wait 1", "click PerksButton");
			Assert.Equal("submenu_shop_item_bg_unlocked", GameSession.Find<UISprite>("BuyRifle").spriteName);
			Assert.Equal("submenu_shop_item_bg_unlocked", GameSession.Find<UISprite>("BuyKEY").spriteName);
			game.Run("click ShopBackButton", "wait 1", "click PlayButton", "wait 1");
			PerkSlotScript[] slots = GameSession.Find<PerkSystemManagerScript>("PerkSystemManager").perkSlots;
			// Two unlocked slots read back as slot 1 open and slot 2 still locked; the KEY source
			// shows its normal background as nothing is equipped yet.
			Assert.False(slots[1].lockedPanel.gameObject.activeSelf);
			Assert.True(slots[2].lockedPanel.gameObject.activeSelf);
			Assert.Equal("submenu_equip_perk_btn", GameSession.Find<UISprite>("PerkSourceKEYBackground").spriteName);
			screen = game.Run("click GoalsTabButton", "screen");
			Assert.Contains("label  GoalsLevelLabel: LEVEL 1 GOALS", screen);
			Assert.Contains("sprite Goal2Completed: submenu_goals_completed", screen);
		}
	}

	[Fact]
	public void SocialButtonsOpenPagesAndAchievementsAreReportedOnce()
	{
		using (GameSession game = new GameSession())
		{
			// The three buttons print the pages they open; the wait afterwards checks that no
			// error page appears.
			string printed = game.Run("click FacebookButton", "click TwitterButton", "click MoreGamesButton");
			Assert.Contains("OpenURL: https://www.facebook.com/", printed);
			Assert.Contains("OpenURL: http://twitter.com/", printed);
			Assert.Contains("OpenURL: http://mobile.studio.example/", printed);
			Assert.DoesNotContain("Can Not Open Page", game.Run("wait 1", "screen"));
			Assert.Contains("Social.ShowAchievementsUI", game.Run("click AchievementsButton"));
			// The leaderboard goes to the native stand-in, which prints to stdout.
			printed = game.Run("click LeaderboardsButton");
			Assert.Contains("Game center button clicked", printed);
			Assert.DoesNotContain("Social.ShowAchievementsUI", printed);

			// 499 and then 1 bring the emeralds stat to 500, which reports that achievement at
			// 100; the third update, to 501, must not report it again and is far short of 5000.
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED, 499f);
			tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED, 1f);
			tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.EMERALDS_COLLECTED, 1f);
			printed = game.log.ToString();
			int first = printed.IndexOf("Social.ReportProgress emeralds_500 100");
			Assert.True(first >= 0);
			// The search starts just past the first report, so any second report of the same
			// achievement would be found.
			Assert.Equal(-1, printed.IndexOf("Social.ReportProgress emeralds_500", first + 1));
			Assert.DoesNotContain("emeralds_5000", printed);
		}
	}

	[Fact]
	public void ToolsAndLayoutHelpersPlaceAndRecord()
	{
		using (GameSession game = new GameSession())
		{
			// The base folder is created first and stays empty; the shots go to a folder named the
			// same with 1 appended.
			string shots = Path.Combine(game.prefsFolder, "ScreenshotFolder");
			Directory.CreateDirectory(shots);
			game.Run("screenshots", "trailer 2 1", "wait 0.5");
			Animation anim = GameSession.Find<Animation>("TrailerMummy");
			Assert.False(anim.isPlaying);
			// 30 files are written by the time the first half second has passed.
			string[] files = Directory.GetFiles(shots + "1");
			Assert.Equal(30, files.Length);
			Assert.Empty(Directory.GetFiles(shots));
			// Each file is named by its frame count padded to four digits, and one matches the
			// current frame.
			Assert.True(File.Exists(Path.Combine(shots + "1", Time.frameCount.ToString("D4") + " shot.png")));
			// While recording, each frame advances time by a fixed 1/25 second.
			Assert.Equal(1f / 25f, Time.deltaTime, 5);
			game.Run("wait 0.5");
			// The trailer mummy is still at 0.5 seconds, runs at 1 second and is idle at 1.5
			// seconds.
			Assert.True(anim.IsPlaying("Mummy01Run"));
			game.Run("wait 0.5");
			Assert.True(anim.IsPlaying("Mummy01Idle"));
			Object.Destroy(GameSession.Find("ScreenShot"));
			Object.Destroy(anim.gameObject);

			// Back buttons on the left edge, the go button by the right, the counters in the corner.
			Assert.Equal(new Vector3(490f, 360f, -200f), GameSession.Find("CurrencyDisplay").transform.localPosition);
			Assert.Equal(-580f, GameSession.Find("SocialButtons").transform.localPosition.x, 2);
			Assert.Equal(-300f, GameSession.Find("SocialButtons").transform.localPosition.y, 2);
			Transform icon = GameSession.Find("EmeraldIcon").transform;
			float iconX = icon.localPosition.x;
			// A six-digit count widens the label, so the icon moves left while the label stays to
			// its right.
			SetEmeralds(123456);
			game.Run("wait 0.1");
			Assert.True(icon.localPosition.x < iconX);
			Assert.True(GameSession.Find("EmeraldCount").transform.localPosition.x > icon.localPosition.x + 20f + 10f);
			// The key counter sits below the emerald counter.
			Assert.True(GameSession.Find("KeyCount").transform.position.y < GameSession.Find("EmeraldCount").transform.position.y - 0.1f);
			game.Run("click SettingsButton", "wait 1");
			// In world positions the settings back button sits at x = -16/9, and the GO button
			// sits 0.2 inside x = 16/9.
			Assert.Equal(-16f / 9f, GameSession.Find("SettingsBackButton").transform.position.x, 3);
			PlayerPrefs.SetInt("PlayerLevel", 1);
			game.Run("click SettingsBackButton", "wait 1", "click PlayButton", "wait 1");
			Assert.Equal(16f / 9f - 0.2f, GameSession.Find("GoButton").transform.position.x, 3);
		}
	}
}
