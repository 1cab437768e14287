/*
 * Plays the game through a GameSession, from the menu into a running run. After scripted clicks,
 * waits, touches, drags and tilts, the tests check the screen text, the director's fields,
 * PlayerPrefs, the goal tracker and the session log. Each test opens its own session in a using
 * block and sets PlayerPrefs or goals before its first command. Most tests begin with StartRun,
 * then put objects on the path with Place or PlaceMummy and let the run carry them to the player.
 * The helpers are internal so that GameRuleTests uses them too.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 10 to 17 and the game scene's part of job 18, through the start's commands. Pickups and
// mummies are placed in front of the player from the director's pools, as the spawners place them.
public class GameJobTests
{
	// From the menu to a running run, the tutorial marked read. Random spawning is switched off
	// before the run starts, so only what a test places comes at the player.
	internal static DirectorScript StartRun(GameSession game)
	{
		// Without this mark, a session's first Play leads into the tutorial run instead, as
		// TheFirstRunWalksThroughTheTutorial shows when nothing is set.
		GoalTrackerScript.GetInstance().SetGoalAsAchieved(0, GoalTrackerScript.Goal.TUTORIAL_READ);
		game.Run("click PlayButton", "wait 0.2");
		// Above level 0, the Play button opens a panel whose popup must be dismissed and whose Go
		// button starts the loading, as the first test checks; at level 0 these clicks are
		// skipped.
		if (GoalTrackerScript.GetCurrentLevel() > 0)
		{
			game.Run("click PopupOkButton", "wait 0.5", "click GoButton");
		}
		game.Run("wait 1");
		// The director and its terrain controller exist only once the game scene has loaded, so
		// this comes after the wait.
		DirectorScript.instance.levelTerrainSpawnControllerScript.disableObjectSpawning = true;
		// If the runner has not started within five seconds, WaitFor fails the test here rather
		// than letting it go on against a standing player.
		WaitFor(game, delegate { return DirectorScript.instance.runnerSpeed > 0f; }, 5f);
		return DirectorScript.instance;
	}

	// Waits in steps of a tenth of a second until the condition holds, failing after the limit.
	internal static void WaitFor(GameSession game, Func<bool> condition, float seconds)
	{
		// The condition is checked before every wait, so a condition that already holds costs no
		// frame; otherwise about ten waits pass per second of the limit, roughly forty for 4 s,
		// before the assert stops the test.
		for (float waited = 0f; !condition(); waited += 0.1f)
		{
			Assert.True(waited < seconds, "waited " + seconds + " s in vain");
			game.Run("wait 0.1");
		}
	}

	// Takes an object from a pool and puts it in the middle of the path, z ahead of the player.
	internal static GameObject Place(GameObjectPool pool, float z)
	{
		// Only the world position is set; an object whose script must restart from its new place
		// also needs Reset with its pool, as PlaceMummy and the obstacle placements do.
		GameObject go = pool.GetObject();
		go.transform.position = new Vector3(0f, 0f, z);
		return go;
	}

	internal static MummyScript PlaceMummy(GameObjectPool pool, float z)
	{
		GameObject mummy = Place(pool, z);
		// The raise comes before Reset, and Reset gets the same pool the mummy was taken from.
		mummy.transform.position += new Vector3(0f, 1.1f, 0f);
		mummy.GetComponent<MummyScript>().Reset(pool);
		return mummy.GetComponent<MummyScript>();
	}

	// From the leftmost piece's left edge to the rightmost piece's right edge.
	internal static float RowsSpan(LevelTerrainSpawnControllerScript terrain)
	{
		// The bounds start at opposite extremes so that the first piece sets both. For three 10 m
		// pieces side by side, with edges at -15, -5, 5 and 15, min is -15 and max is 15, giving
		// the 30 the strafe test expects. With no pieces, the result is negative.
		float min = float.MaxValue, max = float.MinValue;
		foreach (GameObject piece in terrain.currentLevelPrefabs)
		{
			TerrainPrefabScript pieceScript = piece.GetComponent<TerrainPrefabScript>();
			min = Mathf.Min(min, pieceScript.minPoint.transform.position.x);
			max = Mathf.Max(max, pieceScript.maxPoint.transform.position.x);
		}
		return max - min;
	}

	internal static int Progress(GoalTrackerScript.Goal goal)
	{
		// Reads the goal at the tracker's current level, so after SetCurrentLevel the same goal is
		// read from the new level's list.
		return GoalTrackerScript.GetInstance().GetGoalInfo(GoalTrackerScript.GetCurrentLevel(), goal).currentProgress;
	}

	[Fact]
	public void PlayGoesThroughThePlayPanelAndLoadingToTheRun()
	{
		using (GameSession game = new GameSession())
		{
			// Level 1 puts the play panel in front of the loading screen.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			PlayerPrefs.SetInt("NotFirstTimeRunning", 1);
			GoalTrackerScript.GetInstance().SetGoalAsAchieved(0, GoalTrackerScript.Goal.TUTORIAL_READ);
			game.Run("click PlayButton", "wait 0.5");
			// Screen lines pair a kind, padded to six letters, with a name, hence two spaces after
			// "click" and "label". The Go button on offer while loadedLevel is still 1 shows the
			// panel opened without a scene change.
			Assert.Contains("click  GoButton", game.Screen());
			Assert.Equal(1, Application.loadedLevel);

			game.Run("click PopupOkButton", "wait 0.5", "click GoButton", "wait 1");
			string screen = game.Screen();
			Assert.Equal(2, Application.loadedLevel);
			Assert.Contains("label  LoadingTip: ", screen);
			// The 12 skips the marker "LoadingTip: " itself, and splitting at the newline keeps
			// the rest of that line only, e.g. "Urns hold emeralds.".
			string tip = screen.Substring(screen.IndexOf("LoadingTip: ") + 12).Split('\n')[0];
			Assert.Contains(tip, new string[] { "Tap to fire at the mummies ahead.", "Urns hold emeralds.", "Every run counts." });
			Assert.Contains("click  LoadingContinueButton", screen);
			// Three seconds on the loading screen still leave the runner at rest; the run waits
			// for the continue button.
			game.Run("wait 3");
			Assert.Equal(0f, DirectorScript.instance.runnerSpeed);

			game.Run("click LoadingContinueButton", "wait 0.5");
			Assert.DoesNotContain("LoadingTip", game.Screen());
			// After continuing, the intro animation plays first and the speed stays 0; three
			// seconds later it is 10.
			Assert.True(DirectorScript.instance.playerScript.animation.IsPlaying("IntroPlayerAnim"));
			Assert.Equal(0f, DirectorScript.instance.runnerSpeed);
			game.Run("wait 3");
			Assert.Equal(10f, DirectorScript.instance.runnerSpeed);
			// The session log records the analytics calls the game makes, so a started run shows
			// as a timed PlayGame event.
			Assert.Contains("FlurryAndroid.logEvent(PlayGame, timed)", game.log.ToString());
		}
	}

	[Fact]
	public void TheFirstRunWalksThroughTheTutorial()
	{
		using (GameSession game = new GameSession())
		{
			// The tutorial is met by touch whatever scheme is saved.
			PlayerPrefs.SetInt("ControlScheme", 2);
			// No tutorial mark is set and the level is 0, so Play leads straight into the tutorial
			// run.
			game.Run("click PlayButton", "wait 2");
			TutorialScript tutorial = DirectorScript.instance.tutorialScript;
			Assert.Contains("label  TutorialLabel: FLEEING WITH STOLEN TREASURE", game.Screen());
			WaitFor(game, delegate { return tutorial.GetState() == TutorialScript.TutorialState.TAP_LEFT; }, 12f);
			Assert.True(DirectorScript.instance.runnerSpeed > 0f);
			game.Run("wait 0.5");
			Assert.Contains("TOUCH AND HOLD ON THE LEFT EDGE", game.Screen());
			// Touch commands give x, y and seconds held; 100 lies near the left edge, 1200 near
			// the right and 640 in the center.
			game.Run("touch 100 360 1", "wait 1");
			Assert.Contains("TOUCH AND HOLD ON THE RIGHT EDGE", game.Screen());
			game.Run("touch 1200 360 1");
			// Urns come until one holds a key; then a chest, which the key opens for a pistol.
			WaitFor(game, delegate { return tutorial.GetState() == TutorialScript.TutorialState.OBTAIN_KEY; }, 30f);
			game.Run("wait 0.5");
			Assert.Contains("YOU FOUND A KEY!", game.Screen());
			WaitFor(game, delegate { return tutorial.GetState() == TutorialScript.TutorialState.FIRE_GUN; }, 30f);
			game.Run("wait 0.5");
			string screen = game.Screen();
			Assert.Contains("YOU FOUND A PISTOL! TAP THE CENTER", screen);
			Assert.Contains("sprite HolsteredWeaponIcon: hud_weapon_pistol", screen);
			// No distance is counted during the tutorial.
			Assert.Contains("label  DistanceLabel: 0m", screen);

			// A 0.2 s tap in the center fires the pistol just found, which moves the tutorial on
			// to its farewell message.
			game.Run("touch 640 360 0.2", "wait 1");
			Assert.Contains("YOU’RE ON YOUR OWN NOW!", game.Screen());
			WaitFor(game, delegate { return !tutorial.InTutorialMode(); }, 10f);
			// Leaving the tutorial sets the same level 0 mark that StartRun sets by hand.
			Assert.True(GoalTrackerScript.GetInstance().GetGoalInfo(0, GoalTrackerScript.Goal.TUTORIAL_READ).achieved);
			game.Run("wait 1");
			screen = game.Screen();
			Assert.DoesNotContain("TutorialLabel", screen);
			Assert.DoesNotContain("label  DistanceLabel: 0m", screen);
		}
	}

	[Fact]
	public void RunningCountsDistanceStrafesAndChangesLevel()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("PerkEnabled_RUNNING_BOOTS", 1);
			DirectorScript director = StartRun(game);
			LevelTerrainSpawnControllerScript terrain = director.levelTerrainSpawnControllerScript;
			game.Run("wait 2");
			string screen = game.Screen();
			Assert.Contains("label  CurrentLevelLabel: Current Level: DESERT DUNES", screen);
			float distance = director.distancePanelScript.getCurrentDistance();
			Assert.InRange(distance, 38f, 46f);
			// Boots count once: the longest run is the distance shown.
			Assert.Equal(distance, GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN).val);
			Assert.Contains("label  DistanceLabel: " + Mathf.FloorToInt(distance) + "m", screen);
			// The distance to the next level counts down from 150 m and is truncated, while the
			// label is floored: at 41.7 m the screen shows "41m" and "Distance To Next Level:
			// 108".
			Assert.Contains("Distance To Next Level: " + (int)(150 - distance), screen);
			Assert.True(terrain.currentLevelPrefabs.Count >= 3);
			// Rows strafed round and back wrap in the same frame, so together they span three pieces.
			game.Run("touch 1200 360 1.1", "touch 100 360 1.1");
			// The last argument is the precision, so the span must equal 30 to three decimal
			// places.
			Assert.Equal(30f, RowsSpan(terrain), 3);

			// Pieces behind the player go back to their pool; the next level brings its fog.
			WaitFor(game, delegate { return director.distancePanelScript.getCurrentDistance() > 155f; }, 20f);
			// Eight rows of pieces have passed; the ones behind went back to their pools.
			Assert.InRange(terrain.currentLevelPrefabs.Count, 3, 12);
			// Every piece still listed lies less than 30 m behind the player, so the ones further
			// back have left the list.
			foreach (GameObject piece in terrain.currentLevelPrefabs)
			{
				Assert.True(piece.transform.position.z > -30f);
			}
			Assert.Contains("label  CurrentLevelLabel: Current Level: MISTY OASIS", game.Screen());
			Assert.Equal(1, terrain.currentLevel);
			float fog = RenderSettings.fogDensity;
			game.Run("wait 2");
			// The fog climbs toward the fog amount but has not reached it two seconds in, so it
			// changes over time rather than at once.
			Assert.True(RenderSettings.fogDensity > fog && RenderSettings.fogDensity < terrain.FogFogAmt);

			// Holding the left edge moves the world right and leans the camera.
			GameObject urn = Place(director.urnPool, 30f);
			game.Run("touch 100 360 0.5");
			// The urn starts in the middle, at x 0; half a second on the left edge carries it 6 to
			// 9 m to the right.
			Assert.InRange(urn.transform.position.x, 6f, 9f);
			// A nonzero z in the player's local rotation is the camera's lean.
			Assert.NotEqual(0f, director.playerScript.transform.localRotation.z);

			// Under the stick scheme a held finger steers by how far it has been dragged.
			PlayerPrefs.SetInt("ControlScheme", (int)ControlCheckboxScript.CONTROL_SCHEME.STICK_CONTROL);
			// The scheme is changed in PlayerPrefs mid-run, so the player script has to be told to
			// read it again before the drag.
			director.playerScript.UpdateControlScheme();
			float x = urn.transform.position.x;
			// Drag commands give the start point, end point and seconds. If the finger moves
			// evenly over 30 frames at 60 a second, its offset averages 50 px, and 30 × 50 / 640 ≈
			// 2.34 m, inside the asserted range.
			game.Run("wait 0.1", "drag 300 360 200 360 0.5");
			Assert.InRange(urn.transform.position.x - x, 2.2f, 2.5f);
		}
	}

	[Fact]
	public void PickupsAndObstaclesGiveAndTake()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("Pistol", 1);
			DirectorScript director = StartRun(game);
			// Random spawning is off, so the spawner is asked for one urn directly; its breaking
			// shows in the URNS_BROKEN goal.
			director.objectSpawnSources[0].SpawnUrn();
			WaitFor(game, delegate { return Progress(GoalTrackerScript.Goal.URNS_BROKEN) == 1; }, 8f);
			game.Run("wait 1");
			Assert.NotEqual("0", director.emeraldPanelScript.label.text);

			// A chest without a key shows the message and gives nothing.
			Place(director.treasureChestPool, 10f);
			// At the 10 m/s seen in the first test, an object 10 m ahead reaches the player in one
			// second; 1.2 s leaves time for the contact.
			game.Run("wait 1.2");
			string screen = game.Screen();
			Assert.Contains("label  NotEnoughKeysLabel: YOU NEED A KEY", screen);
			Assert.Equal(WeaponParentScript.Weapons.None, director.weaponParentScript.GetCurrentWeapon());

			// The key is collected and counted; the second chest then spends it and hands over the
			// pistol.
			Place(director.keyPool, 10f);
			game.Run("wait 1.2");
			Assert.Equal(1, KeyPanelScript.GetNumKeys());
			Place(director.treasureChestPool, 10f);
			game.Run("wait 1.2");
			Assert.Equal(0, KeyPanelScript.GetNumKeys());
			Assert.Equal(WeaponParentScript.Weapons.Pistol, director.weaponParentScript.GetCurrentWeapon());

			// With the pistol in hand, the sword goes to the holster, so both the obtained icon
			// and the holstered icon show it.
			Place(director.swordPool, 10f);
			game.Run("wait 1.2");
			screen = game.Screen();
			Assert.Contains("sprite HudObtainSwordIcon: hud_obtained_sword", screen);
			Assert.Contains("sprite HolsteredWeaponIcon: hud_weapon_sword", screen);

			// A log stuns; a spike trap ends the run.
			Place(director.debrisPools[0], 10f).GetComponent<ObstacleScript>().Reset(director.debrisPools[0]);
			game.Run("wait 1.1");
			Assert.True(director.playerScript.IsStunned());
			GameObject trap = Place(director.debrisPools[2], 10f);
			// Moved 1.6 m aside, the trap stuns the player without ending the run, and the trap
			// itself ends up pushed past x 3.
			trap.transform.position += new Vector3(1.6f, 0f, 0f);
			trap.GetComponent<ObstacleScript>().Reset(director.debrisPools[2]);
			game.Run("wait 1.2");
			Assert.True(director.playerScript.IsStunned() && director.runnerSpeed > 0f && trap.transform.position.x > 3f);
			// A trap in the middle of the path stops the runner and opens the game-over panel.
			Place(director.debrisPools[2], 10f).GetComponent<ObstacleScript>().Reset(director.debrisPools[2]);
			game.Run("wait 1.2");
			Assert.Equal(0f, director.runnerSpeed);
			Assert.True(director.gameOverPanelScript.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AMummyStunsThenKillsThePlayer()
	{
		using (GameSession game = new GameSession())
		{
			DirectorScript director = StartRun(game);
			director.objectSpawnSources[0].SpawnUrn();
			// Seven seconds let the urn come, break and hand its emeralds over; at least two are
			// needed for the attack below.
			game.Run("wait 7");
			int emeralds = int.Parse(director.emeraldPanelScript.label.text);
			Assert.True(emeralds >= 2);

			MummyScript mummy = PlaceMummy(director.mummyPools[1], 20f);
			WaitFor(game, delegate { return director.playerScript.IsStunned(); }, 4f);
			Assert.True(director.runnerSpeed > 0f);
			Assert.Equal(MummyScript.MummyState.attacking, mummy.state);
			// The first attack stuns without stopping the run and costs two emeralds.
			Assert.Equal((emeralds - 2).ToString(), director.emeraldPanelScript.label.text);
			Assert.Contains("sprite DamageOverlaySprite: hud_damage", game.Screen());
			game.Run("wait 0.1");
			Assert.True(director.hudDamageScript.renderer.material.GetFloat("_MainTexAmt") > 0f);

			// Within two seconds of the stun the runner stops; the player's transform then hangs
			// under the death camera transform.
			WaitFor(game, delegate { return director.runnerSpeed == 0f; }, 2f);
			Assert.True(mummy.deathMummyAnimationObject.activeSelf);
			Assert.Equal(mummy.deathMummyDeathCameraTransform, director.playerScript.transform.parent);
			Assert.False(director.weaponParentScript.gameObject.activeSelf);
			// The game-over panel stays hidden while the death animation plays and shows 1.6 s
			// later.
			Assert.False(director.gameOverPanelScript.gameObject.activeSelf);
			game.Run("wait 1.6");
			Assert.True(director.gameOverPanelScript.gameObject.activeSelf);
		}
	}

	[Fact]
	public void WeaponsFireEmptyAndHolsterToTheNext()
	{
		using (GameSession game = new GameSession())
		{
			// Level 3 and the HOLSTER perk let a second gun wait behind the first; GameRuleTests
			// checks the refusal without the perk.
			PlayerPrefs.SetInt("PlayerLevel", 3);
			PlayerPrefs.SetInt("PerkEnabled_HOLSTER", 1);
			DirectorScript director = StartRun(game);
			WeaponParentScript weapons = director.weaponParentScript;
			Assert.True(weapons.AddGunAmmo(WeaponParentScript.Weapons.Pistol));
			Assert.True(weapons.AddGunAmmo(WeaponParentScript.Weapons.Shotgun));
			game.Run("wait 0.5");
			Assert.Equal(WeaponParentScript.Weapons.Pistol, weapons.GetCurrentWeapon());
			string screen = game.Screen();
			Assert.Contains("label  AmmoLabel: 8", screen);
			Assert.Contains("sprite HolsteredWeaponIcon: hud_weapon_shotgun", screen);

			// Two pistol shots kill the first mummy.
			MummyScript mummy = PlaceMummy(director.mummyPools[0], 12f);
			// The waits let each shot land before the next tap; two shots leave 6 of the 8 rounds
			// and one kill.
			game.Run("wait 0.3", "touch 640 360 0.1", "wait 0.3", "touch 640 360 0.1", "wait 0.5");
			Assert.Equal("6", director.ammoPanelScript.label.text);
			Assert.Equal("1", director.killsPanelScript.label.text);
			Assert.Equal(1, Progress(GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_PISTOL));

			// Six more shots empty the clip. The pistol is put away, and the holstered shotgun
			// comes up with 5 shells, half the 10 that the AMMO_BOOST perk gives it in
			// GameRuleTests.
			for (int i = 0; i < 6; i++)
			{
				game.Run("touch 640 360 0.1", "wait 0.3");
			}
			game.Run("wait 1.5");
			Assert.Equal(WeaponParentScript.Weapons.Shotgun, weapons.GetCurrentWeapon());
			Assert.Equal("5", director.ammoPanelScript.label.text);
			Assert.DoesNotContain("hud_weapon_pistol", game.Screen());
		}
	}

	[Fact]
	public void TheHudQueuesGoalPopupsAndShowsPickupsAndAmmo()
	{
		using (GameSession game = new GameSession())
		{
			// Level 1, one mummy and two emeralds short of two goals.
			PlayerPrefs.SetInt("PlayerLevel", 1);
			GoalTrackerScript.GetCurrentLevel();
			// At 4 of 5 mummies and 48 of 50 emeralds, one kill and one urn's emeralds complete
			// both goals during the run.
			GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(4, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED, null);
			GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(48, GoalTrackerScript.Goal.EMERALDS_COLLECTED, null);
			DirectorScript director = StartRun(game);
			AmmoPanelScript ammoPanel = director.ammoPanelScript;
			// The ammo panel aims at its off-screen place until a gun is in hand; adding pistol
			// ammo moves it on screen at once.
			Assert.Equal(ammoPanel.offScreenPosition, ammoPanel.sp.target);
			director.weaponParentScript.AddGunAmmo(WeaponParentScript.Weapons.Pistol);
			Assert.Equal(ammoPanel.onScreenPosition, ammoPanel.sp.target);
			Assert.Equal("8", ammoPanel.label.text);

			PlaceMummy(director.mummyPools[0], 14f);
			Place(director.urnPool, 12f);
			// Two pistol shots kill the mummy at 14 m, and the urn at 12 m is reached and broken
			// for its emeralds.
			game.Run("wait 0.2", "touch 640 360 0.1", "wait 0.3", "touch 640 360 0.1", "wait 0.3");
			Assert.Contains("label  GoalPopupDescription: Kill 5 mummies", game.Screen());
			// 0.7 s later the first popup is still up, holding back the second.
			game.Run("wait 0.7");
			// The emeralds' goal waits for the first popup to go.
			Assert.Contains("label  GoalPopupDescription: Kill 5 mummies", game.Screen());
			// Each wait allows 4 s: first for the emeralds' popup to follow the kills' popup, then
			// for the popup object to deactivate.
			WaitFor(game, delegate { return game.Screen().Contains("GoalPopupDescription: Collect 50 emeralds"); }, 4f);
			WaitFor(game, delegate { return !director.goalAchievementPopupScript.gameObject.activeSelf; }, 4f);

			Place(director.keyPool, 10f);
			game.Run("wait 1.2");
			string screen = game.Screen();
			Assert.Contains("sprite HudObtainKeyIcon: hud_obtained_key", screen);
			Assert.Contains("label  KeysLabel: 1", screen);
			Assert.DoesNotContain("label  EmeraldsLabel: 0", screen);
		}
	}

	[Fact]
	public void PauseResumesWithNewSettingsAndQuitsToTheMenu()
	{
		using (GameSession game = new GameSession())
		{
			DirectorScript director = StartRun(game);
			// Pausing opens a panel that lists the level's goals, and it stops time: timeScale is
			// 0 and a second of waiting adds no distance.
			game.Run("click PauseButton", "wait 0.5");
			string screen = game.Screen();
			Assert.Contains("label  PauseTitle: PAUSED", screen);
			Assert.Contains("label  PauseGoal2Description: Break 3 urns", screen);
			Assert.Equal(0f, Time.timeScale);
			float distance = director.distancePanelScript.getCurrentDistance();
			game.Run("wait 1");
			Assert.Equal(distance, director.distancePanelScript.getCurrentDistance());

			// Sound and tilt controls chosen while paused apply on resume.
			game.Run("click PauseSfxToggle");
			// The sound toggle takes effect at once; the music and control scheme changed directly
			// in PlayerPrefs are seen after Resume.
			Assert.Equal(1f, director.effectsAudioSource.volume);
			PlayerPrefs.SetInt("MUSIC", 1);
			PlayerPrefs.SetInt("ControlScheme", 2);
			game.Run("click ResumeButton", "wait 0.5");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1f, director.gameplayAudioSource.volume);
			Assert.True(director.distancePanelScript.getCurrentDistance() > distance);
			GameObject urn = Place(director.urnPool, 30f);
			// Tilting -3 on x for half a second moves the urn as far as holding the left edge does
			// in the run test, 6 to 9 m.
			game.Run("tilt -3 0 0", "wait 0.5", "tilt 0 0 0");
			Assert.InRange(urn.transform.position.x, 6f, 9f);

			// Quitting loads the menu scene, index 1, and leaves ReturningFromGameplay at 2; a run
			// that ends instead leaves it at 1, as the last test checks.
			game.Run("click PauseButton", "wait 0.5", "click QuitButton", "wait 1");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(2, PlayerPrefs.GetInt("ReturningFromGameplay"));
			Assert.NotNull(MainMenuDirectorScript.instance);
			// The next run starts its own round.
			game.Run("click PlayButton", "wait 1", "click LoadingContinueButton");
			WaitFor(game, delegate { return DirectorScript.instance.runnerSpeed > 0f; }, 5f);
			// A DISTANCE progress of 0 shows the quit run's distance was not carried into the new
			// round.
			Assert.Equal(0, Progress(GoalTrackerScript.Goal.DISTANCE));
		}
	}

	[Fact]
	public void TheRunsEndFadesAndLoadsTheMenuWithTheTally()
	{
		using (GameSession game = new GameSession())
		{
			// A quit run's round is left behind; the run counts only itself.
			GoalTrackerScript.GetInstance().UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.LONGEST_RUN, 38f);
			DirectorScript director = StartRun(game);
			float rounds = GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.ROUNDS_COMPLETED).val;
			// Restarting from the pause menu ends the run: the runner stops, time runs again and
			// the game-over panel begins to fade in.
			game.Run("click PauseButton", "wait 0.5", "click RestartButton", "wait 0.5");
			GameOverPanelScript gameOver = director.gameOverPanelScript;
			Assert.Equal(0f, director.runnerSpeed);
			// The tally below shows the distance rounded up, e.g. 12.3 m as 13.
			int distance = Mathf.CeilToInt(director.distancePanelScript.getCurrentDistance());
			Assert.Equal(1f, Time.timeScale);
			Assert.True(gameOver.gameObject.activeSelf);
			// Half a second in, the background is partly faded, the environment sound is nearly
			// silent, and the round is already counted.
			Assert.InRange(gameOver.background.alpha, 0.3f, 0.7f);
			Assert.InRange(director.enviromentAudioSources[0].audioSource.volume, 0f, 0.01f);
			Assert.Equal(rounds + 1, GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.ROUNDS_COMPLETED).val);
			// 0.6 s more finish the fade while the game scene, index 2, is still loaded; the menu
			// loads within the next second.
			game.Run("wait 0.6");
			Assert.Equal(1f, gameOver.background.alpha);
			Assert.Equal(2, Application.loadedLevel);

			game.Run("wait 1");
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal(1, PlayerPrefs.GetInt("ReturningFromGameplay"));
			Assert.Contains("FlurryAndroid.endTimedEvent(PlayGame)", game.log.ToString());
			Assert.Contains("label  DistanceDisplayTitle: DISTANCE", game.Screen());
			// The trailing newline makes the whole value match, so 13 is not accepted as the start
			// of 130.
			Assert.Contains("label  DistanceDisplayValue: " + distance + "\n", game.Screen());
		}
	}
}
