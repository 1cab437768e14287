/*
 * Tests the menu-side rules behind goals, saved progress, level awards, the goals data file,
 * spending, perk slots and the game-over flow. Each test opens a GameSession, drives it with
 * scripted clicks and waits through Run, and then checks singletons, labels and PlayerPrefs. State
 * is shared through PlayerPrefs and static fields. For that reason, the data-file test restores
 * the file and the static perk arrays in a finally block.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules the menu jobs rest on, where they branch beyond what the job tests take.
public class MenuRuleTests
{
	/// <summary>
	/// Calls GetInstance on every use, so it still reads the live tracker after the restart in the
	/// second test.
	/// </summary>
	static GoalTrackerScript.GoalTarget Info(GoalTrackerScript.Goal goal)
	{
		return GoalTrackerScript.GetInstance().GetGoalInfo(GoalTrackerScript.GetCurrentLevel(), goal);
	}

	[Fact]
	public void GoalUpdatesAccumulateKeepMaximaCarryFractionsAndAchieveOnce()
	{
		using (GameSession game = new GameSession())
		{
			// Starting gameplay makes DirectorScript.instance and its achievement popup available
			// to the goal updates.
			game.Run("click PlayButton", "wait 1.5");
			DirectorScript director = DirectorScript.instance;
			GoalAchievementPopupScript popup = director.goalAchievementPopupScript;
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			Assert.False(popup.gameObject.activeSelf);

			// Two urns against a target of 3 (the popup later reads "Break 3 urns") leave the goal
			// unachieved and the popup hidden.
			tracker.UpdateAccumulationTypeGoal(2, GoalTrackerScript.Goal.URNS_BROKEN, director);
			Assert.Equal(2, Info(GoalTrackerScript.Goal.URNS_BROKEN).currentProgress);
			Assert.False(Info(GoalTrackerScript.Goal.URNS_BROKEN).achieved);
			Assert.False(popup.gameObject.activeSelf);
			// 2 + 1 reaches the target of 3, so the goal is achieved and the popup shows its
			// description.
			tracker.UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.URNS_BROKEN, director);
			Assert.True(Info(GoalTrackerScript.Goal.URNS_BROKEN).achieved);
			Assert.True(popup.gameObject.activeSelf);
			Assert.Equal("Break 3 urns", popup.achievementDescriptionLabel.text);
			// Progress keeps counting past the target (3 + 1 = 4), but an achieved goal queues no
			// second popup.
			tracker.UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.URNS_BROKEN, director);
			Assert.Equal(4, Info(GoalTrackerScript.Goal.URNS_BROKEN).currentProgress);
			Assert.Empty(popup.queuedAchievementTitles);

			// Fractions add up to whole units; a maximum only rises.
			tracker.UpdateFloatAccumulationTypeGoal(0.7f, GoalTrackerScript.Goal.DISTANCE, director);
			// 0.7 is below one whole unit, so integer progress stays 0.
			Assert.Equal(0, Info(GoalTrackerScript.Goal.DISTANCE).currentProgress);
			// 0.7 + 0.6 = 1.3, which gives one whole unit, and 0.3 stays in FloatAccum; the assert
			// compares to 3 decimal places.
			tracker.UpdateFloatAccumulationTypeGoal(0.6f, GoalTrackerScript.Goal.DISTANCE, director);
			Assert.Equal(1, Info(GoalTrackerScript.Goal.DISTANCE).currentProgress);
			Assert.Equal(0.3f, Info(GoalTrackerScript.Goal.DISTANCE).FloatAccum, 3);
			// A max-value update keeps the larger value, so 50 after 120 leaves 120.
			tracker.UpdateMaxValueTypeGoal(120, GoalTrackerScript.Goal.DISTANCE, director);
			tracker.UpdateMaxValueTypeGoal(50, GoalTrackerScript.Goal.DISTANCE, director);
			Assert.Equal(120, Info(GoalTrackerScript.Goal.DISTANCE).currentProgress);
			// A second achievement while the popup shows is queued.
			tracker.UpdateMaxValueTypeGoal(300, GoalTrackerScript.Goal.DISTANCE, director);
			// The urns popup is still showing, so DISTANCE goes into the queue instead.
			Assert.True(Info(GoalTrackerScript.Goal.DISTANCE).achieved);
			Assert.Single(popup.queuedAchievementTitles);

			// A goal the level does not have is not tracked.
			tracker.UpdateAccumulationTypeGoal(5, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED, director);
			// levelGoals[0] is level 0's dictionary, and an update for a goal it lacks adds no
			// entry.
			Assert.False(tracker.levelGoals[0].ContainsKey(GoalTrackerScript.Goal.NUM_MUMMIES_KILLED));
		}
	}

	[Fact]
	public void SavedGoalsAreReadBackAndARoundStartKeepsOnlyCumulativeProgress()
	{
		using (GameSession game = new GameSession())
		{
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			// A null director is accepted here, since no gameplay director exists yet.
			tracker.UpdateAccumulationTypeGoal(2, GoalTrackerScript.Goal.URNS_BROKEN, null);
			tracker.UpdateFloatAccumulationTypeGoal(40.25f, GoalTrackerScript.Goal.DISTANCE, null);
			tracker.SetGoalAsAchieved(0, GoalTrackerScript.Goal.TUTORIAL_READ);
			// The save format is checked literally, so any change to field order or separators
			// breaks these asserts.
			tracker.WriteLevelGoals();
			string saved = PlayerPrefs.GetString("LevelGoals_0");
			Assert.Contains("1@1@0@True@True@TUTORIAL_READ:", saved);
			Assert.Contains("0@2@0@False@False@URNS_BROKEN:", saved);
			// The save also stores the level count.
			Assert.Equal(GoalTrackerScript.NUM_LEVELS, PlayerPrefs.GetInt("NumLevels"));

			// Restarts the program on the same prefs folder, so everything below is read back from
			// storage.
			Program.Start(game.prefsFolder);
			game.Run("wait 1");
			// The restart gives a new tracker instance, which is why it is fetched again.
			tracker = GoalTrackerScript.GetInstance();
			Assert.Equal(2, Info(GoalTrackerScript.Goal.URNS_BROKEN).currentProgress);
			// The target and description come from the goal data and are joined with the saved
			// progress.
			Assert.Equal(3, Info(GoalTrackerScript.Goal.URNS_BROKEN).target);
			// The saved 40.25 splits back into 40 whole units and a 0.25 fraction.
			Assert.Equal(40, Info(GoalTrackerScript.Goal.DISTANCE).currentProgress);
			Assert.Equal(0.25f, Info(GoalTrackerScript.Goal.DISTANCE).FloatAccum, 3);
			Assert.True(Info(GoalTrackerScript.Goal.TUTORIAL_READ).previouslyAchieved);
			Assert.Equal("Break 3 urns", Info(GoalTrackerScript.Goal.URNS_BROKEN).description);

			// A new round: goals whose progress carries over keep it, the others start again.
			tracker.ResetForGameplayStart();
			// URNS_BROKEN carries its progress over between rounds, and its starting value of 2 is
			// recorded as lastRoundProgress.
			Assert.Equal(2, Info(GoalTrackerScript.Goal.URNS_BROKEN).currentProgress);
			Assert.Equal(2, Info(GoalTrackerScript.Goal.URNS_BROKEN).lastRoundProgress);
			// DISTANCE does not carry over, so both its whole units and its fraction are cleared.
			Assert.Equal(0, Info(GoalTrackerScript.Goal.DISTANCE).currentProgress);
			Assert.Equal(0f, Info(GoalTrackerScript.Goal.DISTANCE).FloatAccum);
			Assert.True(Info(GoalTrackerScript.Goal.TUTORIAL_READ).achieved);
			// A goal achieved in the last round stays achieved after the next round starts.
			GoalTrackerScript.GoalTarget urns = Info(GoalTrackerScript.Goal.URNS_BROKEN);
			// The changed entry is written back into the level's dictionary so the tracker sees
			// it.
			urns.achieved = true;
			tracker.levelGoals[0][GoalTrackerScript.Goal.URNS_BROKEN] = urns;
			tracker.ResetForGameplayStart();
			Assert.True(Info(GoalTrackerScript.Goal.URNS_BROKEN).previouslyAchieved);
			// A second reset checks that the achievement survives more than one round start.
			tracker.ResetForGameplayStart();
			Assert.True(Info(GoalTrackerScript.Goal.URNS_BROKEN).achieved);
		}
	}

	[Fact]
	public void ALevelCompletesOnlyWithAllItsGoalsAndGivesItsOneAward()
	{
		using (GameSession game = new GameSession())
		{
			GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
			tracker.SetGoalAsAchieved(0, GoalTrackerScript.Goal.TUTORIAL_READ);
			tracker.SetGoalAsAchieved(0, GoalTrackerScript.Goal.DISTANCE);
			// Two of level 0's three goals are not enough, and the current level stays 0.
			Assert.False(tracker.CheckAndUpdateLevelCompleted());
			Assert.Equal(0, GoalTrackerScript.GetCurrentLevel());
			tracker.SetGoalAsAchieved(0, GoalTrackerScript.Goal.URNS_BROKEN);
			// With the third goal achieved, the level advances and PlayerLevel is saved as 1.
			Assert.True(tracker.CheckAndUpdateLevelCompleted());
			Assert.Equal(1, PlayerPrefs.GetInt("PlayerLevel"));
			// Past the last level there is nothing left to complete.
			tracker.SetCurrentLevel(GoalTrackerScript.NUM_LEVELS);
			Assert.False(tracker.CheckAndUpdateLevelCompleted());

			// Level 0's award grants a perk by setting its PlayerPrefs flag.
			GoalTrackerScript.LevelAwardDescriptionStruct award = tracker.GiveAwardForLevel(0);
			Assert.Equal(1, PlayerPrefs.GetInt("RUNNING_BOOTS"));
			Assert.Equal("BOOTS", award.title);
			Assert.Equal("submenu_perks_icon_boots", award.spriteName);

			// Keys: added, and no slot count written.
			KeyPanelScript.UpdateNumKeys(1);
			award = tracker.GiveAwardForLevel(1);
			Assert.Equal(4, KeyPanelScript.GetNumKeys());
			Assert.False(PlayerPrefs.HasKey(PerkSlotScript.NumSlotsUnlockedString));
			Assert.Equal("submenu_shop_misc_icon_key", award.spriteName);
			Assert.Equal("Three keys for treasure chests.", award.description);

			// Level 3's award unlocks a second perk slot and leaves the key count alone.
			award = tracker.GiveAwardForLevel(3);
			Assert.Equal(2, PlayerPrefs.GetInt(PerkSlotScript.NumSlotsUnlockedString));
			Assert.Equal("submenu_perks_icon_slot2", award.spriteName);
			Assert.Equal(4, KeyPanelScript.GetNumKeys());

			// A weapon award takes its sprite from the weapon sprite table and its atlas from the
			// shop weapons atlas.
			award = tracker.GiveAwardForLevel(4);
			Assert.Equal(1, PlayerPrefs.GetInt("Shotgun"));
			Assert.Equal(WeaponParentScript.weaponSpriteNames[(int)WeaponParentScript.Weapons.Shotgun], award.spriteName);
			Assert.Equal(AtlasResolutionSwitcher.instance.GetAtlas("ShopWeaponsAtlas"), award.atlas);

			// A level past the end yields an award with no description.
			Assert.Null(tracker.GiveAwardForLevel(GoalTrackerScript.NUM_LEVELS).description);
		}
	}

	[Fact]
	public void GoalsDataKeepsQuotedCellsWholeSkipsShortRowsAndPricesPerks()
	{
		// The session reads this data file when it starts, so the file is replaced before the
		// session opens.
		string csv = Path.Combine(Application.dataPath, "assets", "EFD GOALS.csv");
		string original = File.ReadAllText(csv);
		// Loading the data writes perk prices and levels into these static arrays, so they are
		// cloned here and restored in finally.
		int[] prices = (int[])PerkSystemManagerScript.perkPrices.Clone();
		int[] levels = (int[])PerkSystemManagerScript.perkLevels.Clone();
		try
		{
			// The data holds a goal row with quoted cells that contain commas, a one-cell row, an
			// empty line and an award row.
			File.WriteAllText(csv, "\"Kill 5 mummies, then 5 more\",1,NUM_MUMMIES_KILLED,10,FALSE,GOAL,,,\"Aim, then fire.\"\n"
				+ "just one cell\n"
				+ "\n"
				+ "Level 2 award,2,,,,,GOGGLES,650,\"GOGGLES!See through sand, and dust.\"\n");
			using (GameSession game = new GameSession())
			{
				GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
				// The goal sits under level 1, taken from the row's second cell.
				GoalTrackerScript.GoalTarget goal = tracker.GetGoalInfo(1, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED);
				Assert.Equal("Kill 5 mummies, then 5 more", goal.description);
				Assert.Equal("Aim, then fire.", goal.tip);
				Assert.Equal(10, goal.target);
				Assert.True(goal.currentProgressIsCumulative);
				// Only the goal row counts: the short and empty rows are skipped, and the award
				// row adds no goal.
				Assert.Equal(1, tracker.GetNumGoals());
				// The award cell splits at "!" into the title GOGGLES and the description.
				Assert.Equal(PerkSystemManagerScript.PerkType.GOGGLES, tracker.levelAwards[2].perkType);
				Assert.Equal("GOGGLES", tracker.levelAwards[2].AwardTitle);
				Assert.Equal("See through sand, and dust.", tracker.levelAwards[2].AwardDescription);
				// The award row's price and level are stored in the static perk tables, indexed by
				// perk type.
				Assert.Equal(650, PerkSystemManagerScript.perkPrices[(int)PerkSystemManagerScript.PerkType.GOGGLES]);
				Assert.Equal(2, PerkSystemManagerScript.perkLevels[(int)PerkSystemManagerScript.PerkType.GOGGLES]);
				game.Run("click ShopButton", "wait 1", "click PerksButton");
				// The shop's perk panel shows the price taken from the data.
				Assert.Equal("650", GameSession.Find<UILabel>("BuyGOGGLESPrice").text);
			}
		}
		finally
		{
			File.WriteAllText(csv, original);
			PerkSystemManagerScript.perkPrices = prices;
			PerkSystemManagerScript.perkLevels = levels;
		}
	}

	[Fact]
	public void SpendingNeedsEnoughEmeraldsOrKeysAndTakesNothingOtherwise()
	{
		using (GameSession game = new GameSession())
		{
			MainMenuDirectorScript director = MainMenuDirectorScript.instance;
			PlayerPrefs.SetInt("NumEmeralds", 300);
			// 301 is more than the 300 held, so the call fails and the balance is untouched.
			Assert.False(director.emeraldPanelScript.RemoveEmeralds(301));
			Assert.Equal(300, PlayerPrefs.GetInt("NumEmeralds"));
			// Spending the exact balance succeeds, leaves 0 and refreshes the label.
			Assert.True(director.emeraldPanelScript.RemoveEmeralds(300));
			Assert.Equal(0, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Equal("0", director.emeraldPanelScript.label.text);

			KeyPanelScript.UpdateNumKeys(2);
			// Keys follow the same rule: asking for 3 of 2 fails and takes nothing.
			Assert.False(director.keyPanelScript.RemoveKeys(3));
			Assert.Equal(2, KeyPanelScript.GetNumKeys());
			Assert.True(director.keyPanelScript.RemoveKeys(2));
			Assert.Equal(0, KeyPanelScript.GetNumKeys());
			Assert.Equal("0", director.keyPanelScript.label.text);

			// Unlock-all gives every weapon.
			PlayerPrefs.SetInt("NumEmeralds", 12899);
			// Emeralds were set directly in PlayerPrefs, so the panels are refreshed before
			// shopping.
			director.UpdateEmeraldScripts();
			game.Run("click ShopButton", "wait 1", "click BuyAllWeapons");
			// 12899 - 899 shows that buying all weapons cost 12000.
			Assert.Equal(899, PlayerPrefs.GetInt("NumEmeralds"));
			// Every value of the Weapons enum is checked, including None.
			foreach (WeaponParentScript.Weapons weapon in Enum.GetValues(typeof(WeaponParentScript.Weapons)))
			{
				Assert.Equal(1, PlayerPrefs.GetInt(weapon.ToString()));
			}
			// A run's weapons then count each weapon once: the sword once, None not at all.
			Assert.Equal(WeaponParentScript.GetNumWeapons(), WeaponParentScript.GetNumWeaponsAvaliable(true));
			// Keys with too few emeralds: nothing, and no popup.
			game.Run("click KeysButton", "click Buy10Keys", "wait 0.5");
			Assert.Equal(0, KeyPanelScript.GetNumKeys());
			Assert.Equal(899, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.DoesNotContain("PopupTitle", game.Screen());
			// Owned weapons are not charged again.
			PlayerPrefs.SetInt("NumEmeralds", 13000);
			game.Run("click WeaponsButton", "click BuyRifle", "click BuyAllWeapons");
			Assert.Equal(13000, PlayerPrefs.GetInt("NumEmeralds"));
		}
	}

	[Fact]
	public void PerkSlotsTakeEachOwnedPerkOnceAndStayLockedUnpaid()
	{
		using (GameSession game = new GameSession())
		{
			// The setup owns KEY and BAG but not GOGGLES, unlocks two slots, and holds 2999
			// emeralds.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			PlayerPrefs.SetInt("EquipPanelPreviouslyShown", 1);
			PlayerPrefs.SetInt("KEY", 1);
			PlayerPrefs.SetInt("BAG", 1);
			PlayerPrefs.SetInt(PerkSlotScript.NumSlotsUnlockedString, 2);
			PlayerPrefs.SetInt("NumEmeralds", 2999);
			// The second KEY click does not fill a second slot, so BAG lands in slot 1.
			game.Run("click PlayButton", "wait 1", "click PerkSourceKEY", "click PerkSourceKEY", "click PerkSourceBAG", "click PerkSourceGOGGLES");
			PerkSlotScript[] slots = GameSession.Find<PerkSystemManagerScript>("PerkSystemManager").perkSlots;
			Assert.Equal(PerkSystemManagerScript.PerkType.KEY, slots[0].perkType);
			Assert.Equal(PerkSystemManagerScript.PerkType.BAG, slots[1].perkType);

			// A perk already in a slot is not placed again in a freed one; an empty slot's tap does
			// nothing; a slot beyond the emeralds stays locked.
			game.Run("click PerkSlot0", "click PerkSourceBAG");
			Assert.Equal(PerkSystemManagerScript.PerkType.NONE, slots[0].perkType);
			// Tapping the empty slot 0 does nothing, and tapping locked slot 2 with 2999 emeralds
			// neither unlocks it nor charges.
			game.Run("click PerkSlot0", "click PerkSlot2");
			Assert.Equal(PerkSystemManagerScript.PerkType.NONE, slots[0].perkType);
			Assert.False(slots[0].lockedPanel.gameObject.activeSelf);
			Assert.True(slots[2].lockedPanel.gameObject.activeSelf);
			Assert.Equal(2999, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.Equal(2, PlayerPrefs.GetInt(PerkSlotScript.NumSlotsUnlockedString));

			// Only the perks left in slots are enabled for the run.
			game.Run("click GoButton");
			Assert.Equal(1, PlayerPrefs.GetInt("PerkEnabled_BAG"));
			Assert.Equal(0, PlayerPrefs.GetInt("PerkEnabled_KEY"));
			Assert.Equal(0, PlayerPrefs.GetInt("PerkEnabled_GOGGLES"));
		}
	}

	[Fact]
	public void GameOverWithoutANewLevelGoesStraightToNextAndThePlayPanel()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("PlayerLevel", 1);
			// ceil(101 * 0.2 + 0 * 5) = 21, halved to 10.
			MenuJobTests.FinishRun(101f, 0, 0, 1);
			// Ten seconds lets the emerald tally finish; the returned output carries the printed
			// score report.
			string printed = game.Run("wait 10");
			MainMenuGameOverPanelScript panel = MainMenuDirectorScript.instance.mainMenuGameOverPanelScript;
			// The tally has finished, and no level-up step is pending.
			Assert.Equal(MainMenuGameOverPanelScript.UpdateState.NONE, panel.state);
			string screen = game.Screen();
			Assert.Contains("label  TotalDisplayValue: 10", screen);
			Assert.Equal(10, PlayerPrefs.GetInt("NumEmeralds"));
			Assert.DoesNotContain("LevelUnlockedPopupTitle", screen);
			// No new level was reached, so the level-unlock popup never shows.
			Assert.Equal(1, GoalTrackerScript.GetCurrentLevel());
			Assert.Contains("Social.ReportScore longest_run 101", printed);
			Assert.True(GameSession.Find("GameOverNextButton").activeSelf);

			// Next hides the game-over panel and shows the play panel with its GO button.
			game.Run("click GameOverNextButton", "wait 1");
			Assert.False(panel.gameObject.activeSelf);
			Assert.Contains("label  GoButton: GO!", game.Screen());
			// The Next button's clicks are counted for this session.
			Assert.Equal(1, PlayerPrefs.GetInt("NumTimesGameOverContinueButtonClickedDuringThisSession"));
		}
	}

	[Fact]
	public void UnlockingALevelsLastGoalCompletesTheLevel()
	{
		using (GameSession game = new GameSession())
		{
			// On the game-over cards, once the tally is done: the award popup and the flips follow.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			PlayerPrefs.SetInt("NumEmeralds", 700);
			// The run is finished with two goals named for level 1.
			MenuJobTests.FinishRun(50f, 0, 0, 1, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED, GoalTrackerScript.Goal.EMERALDS_COLLECTED);
			game.Run("wait 10");
			// After the tally the level is still 1, because a goal remains.
			Assert.Equal(1, GoalTrackerScript.GetCurrentLevel());
			// Tapping the third goal card finishes level 1's goals, so the level advances to 2.
			game.Run("click GameOverGoal2", "wait 5");
			Assert.Equal(2, GoalTrackerScript.GetCurrentLevel());
			Assert.Equal(MainMenuGameOverPanelScript.UpdateState.NONE, MainMenuDirectorScript.instance.mainMenuGameOverPanelScript.state);
			string screen = game.Screen();
			// The popup shows level 1's award of three keys, and the cards move on to level 2's
			// first goal.
			Assert.Contains("label  LevelUnlockedPopupTitle: 3 KEYS", screen);
			Assert.Contains("label  KeyCount: 3", screen);
			Assert.Contains("label  GameOverGoal0Description: Run 600 meters in one run", screen);

			// On the play panel's cards: the award at once, and the next level's goals and award.
			PlayerPrefs.SetInt("NumEmeralds", 2100);
			game.Run("click LevelUnlockedPopupOkButton", "click GameOverNextButton", "wait 1", "click GoalsTabButton");
			// Taking all of level 2's goals raises the level to 3 and grants its BAG award at
			// once.
			game.Run("click Goal0", "click Goal1", "click Goal2", "wait 0.5");
			Assert.Equal(3, GoalTrackerScript.GetCurrentLevel());
			Assert.Equal(1, PlayerPrefs.GetInt("BAG"));
			screen = game.Screen();
			Assert.Contains("label  LevelUnlockedPopupTitle: BAG", screen);
			Assert.Contains("label  GoalsLevelLabel: LEVEL 3 GOALS", screen);
			// The panel now shows level 3's goals and its perk-slot award.
			Assert.Contains("label  NextAwardName: PERK SLOT 2", screen);
		}
	}
}
