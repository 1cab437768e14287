/*
 * Checks rules of the game scene at branches the job tests leave out, each in its own GameSession
 * started through GameJobTests.StartRun. The tests reach in directly: they edit the level data the
 * director hands out, set perks in PlayerPrefs mid-run, and move the goal tracker's current level
 * so that Progress reads another level's goals. They also call spawner and director methods
 * themselves. Where single frames matter, Host.touches and Host.Frame drive the game in place of
 * session commands.
 */
using UnityEngine;
using Xunit;

// The rules under the game scene's jobs, where they branch beyond what the job tests take.
public class GameRuleTests
{
	[Fact]
	public void WeaponQueueKeepsOneGunWithoutHolsterOneSpareSwordAndBoostsClips()
	{
		using (GameSession game = new GameSession())
		{
			// The perk doubles clips: the shotgun holds 10 here, against 5 in GameJobTests, and
			// the pistol 16, against 8.
			PlayerPrefs.SetInt("PerkEnabled_AMMO_BOOST", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			WeaponParentScript weapons = director.weaponParentScript;
			Assert.Equal(10, weapons.GetClipSizeForWeapon(WeaponParentScript.Weapons.Shotgun));
			Assert.True(weapons.AddGunAmmo(WeaponParentScript.Weapons.Pistol));
			game.Run("wait 0.5");
			Assert.Equal("16", director.ammoPanelScript.label.text);
			// Without HOLSTER nothing is queued behind a gun in hand.
			Assert.False(weapons.AddGunAmmo(WeaponParentScript.Weapons.Shotgun));
			Assert.Empty(weapons.holsteredWeapons);
			// One spare sword is kept, not two.
			Assert.True(weapons.AddGunAmmo(WeaponParentScript.Weapons.Sword));
			Assert.False(weapons.AddGunAmmo(WeaponParentScript.Weapons.Sword));
			Assert.False(weapons.AddGunAmmo(WeaponParentScript.Weapons.None));
			// When "screen" is the last command, Run returns the screen text.
			string screen = game.Run("wait 0.5", "screen");
			Assert.Contains("sprite HolsteredWeaponIcon: hud_weapon_sword", screen);
			Assert.Equal(WeaponParentScript.Weapons.Pistol, weapons.GetCurrentWeapon());
		}
	}

	static int LiveMummies(DirectorScript director, int pool)
	{
		// Counts only the active objects of one pool, the mummies currently out from it.
		return director.mummyPools[pool].activeObjects.Count;
	}

	[Fact]
	public void SpawnsPickMummiesByWeightUnderTheCapAndBerserkDoublesThem()
	{
		using (GameSession game = new GameSession())
		{
			DirectorScript director = GameJobTests.StartRun(game);
			// The returned LevelData is the director's own object (the last test checks this with
			// Assert.Same), so these edits change what the spawner uses: every mummy comes from
			// pool 2, and half the rolls bring one.
			DirectorScript.LevelData level = director.GetLevelDataForLevelNum(0);
			level.mummyProbabilites = new float[] { 0f, 0f, 1f, 0f };
			level.mummyProbabilitiesSum = 1f;
			level.mummyProbability = 0.5f;
			ObjectSpawnScript spawner = director.objectSpawnSources[0];

			// Half the rolls bring a mummy, all from the one weighted pool.
			for (int i = 0; i < 5; i++)
			{
				// Each Reset rolls the spawner once, so five calls make five rolls; the range of 1
				// to 4 mummies leaves out all-or-none outcomes.
				spawner.Reset();
			}
			int spawned = LiveMummies(director, 2);
			Assert.InRange(spawned, 1, 4);
			Assert.Equal(0, LiveMummies(director, 0) + LiveMummies(director, 1) + LiveMummies(director, 3));

			// Doubled, the band takes every roll, until the cap.
			PlayerPrefs.SetInt("PerkEnabled_BERSERK", 1);
			spawner.Reset();
			// Doubling the 0.5 chance makes it 1, so the next roll always brings one more mummy.
			Assert.Equal(spawned + 1, LiveMummies(director, 2));
			// Eight more rolls fill pool 2 up to the director's cap and no further.
			for (int i = 0; i < 8; i++)
			{
				spawner.Reset();
			}
			Assert.Equal(director.maxNumberOfMummies, LiveMummies(director, 2));
		}
	}

	[Fact]
	public void KeyPerkOpensChestsWithoutSpendingKeys()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("Pistol", 1);
			PlayerPrefs.SetInt("NumKeys", 1);
			// With one saved key and the KEY perk, the chest gives the pistol, and the key count
			// is still 1 afterwards.
			PlayerPrefs.SetInt("PerkEnabled_KEY", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			GameJobTests.Place(director.treasureChestPool, 10f);
			game.Run("wait 1.2");
			Assert.Equal(WeaponParentScript.Weapons.Pistol, director.weaponParentScript.GetCurrentWeapon());
			Assert.Equal(1, KeyPanelScript.GetNumKeys());
			// The log shows the chest's ammo grant took place.
			Assert.Contains("TreasureChestAddGunAmmo", game.log.ToString());
		}
	}

	[Fact]
	public void BagKeepsEmeraldsAndTheRoundIsCountedOnce()
	{
		using (GameSession game = new GameSession())
		{
			// With the BAG perk, the mummy's attack below stuns but takes no emeralds, unlike the
			// two lost in GameJobTests.
			PlayerPrefs.SetInt("PerkEnabled_BAG", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			director.objectSpawnSources[0].SpawnUrn();
			game.Run("wait 7");
			string emeralds = director.emeraldPanelScript.label.text;
			Assert.NotEqual("0", emeralds);
			float rounds = GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.ROUNDS_COMPLETED).val;

			GameJobTests.PlaceMummy(director.mummyPools[0], 20f);
			GameJobTests.WaitFor(game, delegate { return director.playerScript.IsStunned(); }, 4f);
			Assert.Equal(emeralds, director.emeraldPanelScript.label.text);
			GameJobTests.WaitFor(game, delegate { return director.runnerSpeed == 0f; }, 2f);
			// EndGame is called a second time after the mummy has already ended the run; the
			// rounds count still rises by one only.
			director.EndGame(0, null);
			game.Run("wait 0.5");
			Assert.Equal(rounds + 1, GoalTrackerScript.GetInstance().GetOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.ROUNDS_COMPLETED).val);
			// The death mummy, not the second end, brings the game-over panel.
			Assert.False(director.gameOverPanelScript.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PastTheLastLevelTheLastGoesOnForEver()
	{
		using (GameSession game = new GameSession())
		{
			DirectorScript director = GameJobTests.StartRun(game);
			DirectorScript.LevelData last = director.levelData[director.levelData.Length - 1];
			// Any level number from the array's length up, just past or far past, gives the last
			// entry itself.
			Assert.Same(last, director.GetLevelDataForLevelNum(director.levelData.Length));
			Assert.Same(last, director.GetLevelDataForLevelNum(100));

			// 1500 m make the eight levels; each level after is the last one's 300 m again.
			DistancePanelScript distancePanel = director.distancePanelScript;
			// Level 8 starts at 1500 m and each later level 300 m further on, so level 9 starts at
			// 1800 m.
			Assert.Equal(1500f, distancePanel.getLevelStartDistance(8));
			Assert.Equal(1800f, distancePanel.getLevelStartDistance(9));
			// At 1000 m a second, the distance passes 2000 m within a few frames; setting the rate
			// to 0 then holds it still for the checks.
			distancePanel.distanceTraveledPerSecond = 1000f;
			GameJobTests.WaitFor(game, delegate { return distancePanel.getCurrentDistance() > 2000f; }, 5f);
			distancePanel.distanceTraveledPerSecond = 0f;
			game.Run("wait 0.1");
			float distance = distancePanel.getCurrentDistance();
			int levelNum = distancePanel.getCurrentLevel();
			Assert.True(levelNum > 8);
			// For 2050 m: (2050 − 1200) / 300 = 2.83, truncated to 2, gives level 9, which runs
			// from 1800 to 2100 m.
			Assert.Equal(7 + (int)((distance - 1200f) / 300f), levelNum);
			string screen = game.Screen();
			// Every level past the last is shown with the last level's name.
			Assert.Contains("label  CurrentLevelLabel: Current Level: GREAT SANDSTORM", screen);
			// The next level starts at 1200 + (9 − 6) × 300 = 2100 m, so at 2050 m the screen
			// shows 50.
			Assert.Contains("Distance To Next Level: " + (int)(1200f + (levelNum - 6) * 300f - distance), screen);
		}
	}

	static void Shoot(GameSession game, int shots)
	{
		for (int i = 0; i < shots; i++)
		{
			// 0.6 s between taps lets each shot and its animation finish before the next.
			game.Run("touch 640 360 0.1", "wait 0.6");
		}
	}

	static bool Playing(WeaponParentScript.Weapons weapon, string clip)
	{
		// The clip name is the weapon's enum name followed by the suffix, e.g. "CrossbowReload";
		// weaponScripts is indexed by the enum value.
		return DirectorScript.instance.weaponParentScript.weaponScripts[(int)weapon].animation.IsPlaying(weapon + clip);
	}

	[Fact]
	public void ShotgunCrossbowAndRevolversHitByTheirRulesAndCountMultikills()
	{
		using (GameSession game = new GameSession())
		{
			// Level 7 and HOLSTER let the three guns queue one behind another.
			PlayerPrefs.SetInt("PlayerLevel", 7);
			PlayerPrefs.SetInt("PerkEnabled_HOLSTER", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			WeaponParentScript weapons = director.weaponParentScript;
			weapons.AddGunAmmo(WeaponParentScript.Weapons.Shotgun);
			weapons.AddGunAmmo(WeaponParentScript.Weapons.Crossbow);
			weapons.AddGunAmmo(WeaponParentScript.Weapons.DualRevolvers);

			// One shell hits every mummy in front: one multikill, two shotgun kills.
			GameJobTests.PlaceMummy(director.mummyPools[2], 12f);
			GameJobTests.PlaceMummy(director.mummyPools[2], 16f);
			game.Run("wait 0.5");
			Shoot(game, 1);
			Assert.Equal("2", director.killsPanelScript.label.text);
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED));
			Assert.Equal(2, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_SHOTGUN));
			// Four more shots, with the first, use up the shotgun's 5 shells; a second later the
			// crossbow is in hand.
			Shoot(game, 4);
			game.Run("wait 1");
			Assert.Equal(WeaponParentScript.Weapons.Crossbow, weapons.GetCurrentWeapon());

			// A bolt goes through three and reloads; the bolt record keeps the best shot.
			GoalTrackerScript.GetInstance().SetCurrentLevel(11);
			// Mummies at 12, 14 and 16 m stand in one line for a single bolt.
			for (int i = 0; i < 3; i++)
			{
				GameJobTests.PlaceMummy(director.mummyPools[2], 12f + 2 * i);
			}
			game.Run("wait 0.3", "touch 640 360 0.1", "wait 0.3");
			Assert.True(Playing(WeaponParentScript.Weapons.Crossbow, "Reload"));
			game.Run("wait 0.3");
			Assert.Equal("5", director.killsPanelScript.label.text);
			Assert.Equal(3, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED_WITH_CROSSBOW));
			GameJobTests.PlaceMummy(director.mummyPools[2], 12f);
			// A single kill takes the kills from 5 to 6 and leaves the multikill record at 3.
			Shoot(game, 4);
			Assert.Equal("6", director.killsPanelScript.label.text);
			Assert.Equal(3, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED_WITH_CROSSBOW));
			game.Run("wait 1");

			// The revolvers fire left then right, each hitting the nearest mummy.
			Assert.Equal(WeaponParentScript.Weapons.DualRevolvers, weapons.GetCurrentWeapon());
			// Mummies at 12 and 20 m; the first tap fires the left gun, the second the right.
			GameJobTests.PlaceMummy(director.mummyPools[2], 12f);
			GameJobTests.PlaceMummy(director.mummyPools[2], 20f);
			game.Run("wait 0.3", "touch 640 360 0.1", "wait 0.1");
			Assert.True(Playing(WeaponParentScript.Weapons.DualRevolvers, "FireLeft"));
			game.Run("wait 0.3", "touch 640 360 0.1", "wait 0.1");
			Assert.True(Playing(WeaponParentScript.Weapons.DualRevolvers, "FireRight"));
			game.Run("wait 0.3");
			Assert.Equal("7", director.killsPanelScript.label.text);
			// Two shots leave 10 rounds, so the revolvers' clip holds 12.
			Assert.Equal("10", director.ammoPanelScript.label.text);
		}
	}

	[Fact]
	public void TheSwordBreaksAfterItsHitsAndTheRodStrikesEveryStandingMummy()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("PlayerLevel", 7);
			DirectorScript director = GameJobTests.StartRun(game);
			WeaponParentScript weapons = director.weaponParentScript;
			// The sword's script is reached through the weapon array by enum value, to read its
			// remaining hits.
			SwordWeaponScript sword = (SwordWeaponScript)weapons.weaponScripts[(int)WeaponParentScript.Weapons.Sword];
			// The ruins' own spawners bring no mummies, so only those placed here are struck.
			director.GetLevelDataForLevelNum(0).mummyProbability = 0f;
			weapons.AddGunAmmo(WeaponParentScript.Weapons.Sword);
			// With the sword in hand, the rod is still accepted behind it, though HOLSTER is not
			// set in this test.
			Assert.True(weapons.AddGunAmmo(WeaponParentScript.Weapons.LightningRod));

			// A swing at nothing costs no hit; five hits break the sword.
			game.Run("wait 0.5");
			Shoot(game, 1);
			Assert.Equal(5, sword.GetSwordHitsLeft());
			// Each round places one mummy 12 m ahead and swings once; every swing kills and costs
			// a hit, and the fifth leaves none.
			for (int i = 0; i < 5; i++)
			{
				Assert.Equal(WeaponParentScript.Weapons.Sword, weapons.GetCurrentWeapon());
				GameJobTests.PlaceMummy(director.mummyPools[2], 12f);
				game.Run("wait 0.2");
				Shoot(game, 1);
			}
			Assert.Equal("5", director.killsPanelScript.label.text);
			game.Run("wait 1.5");
			// 1.5 s after the last hit, the broken sword has given way to the rod.
			Assert.Equal(WeaponParentScript.Weapons.LightningRod, weapons.GetCurrentWeapon());

			// A mummy rising from the ground is out of reach until it walks.
			GameObject rising = GameJobTests.Place(director.mummyPools[0], 40f);
			rising.transform.position += new Vector3(0f, 1.1f, 0f);
			MummyScript risingScript = rising.GetComponent<MummyScript>();
			// Setting spawnSpawnAnimationPercentage to 1 before Reset makes this mummy start in
			// the spawning state, with its animation at y -5.
			risingScript.spawnSpawnAnimationPercentage = 1f;
			risingScript.Reset(director.mummyPools[0]);
			Assert.Equal(MummyScript.MummyState.spawning, risingScript.state);
			Assert.Equal(-5f, risingScript.mummyAnim.transform.localPosition.y);

			// The rod strikes every standing mummy, in the weapon's reach or not, and flashes.
			GameJobTests.PlaceMummy(director.mummyPools[2], 12f);
			// The second mummy is 30 m ahead and 5 m aside, beyond the rod's reach.
			GameJobTests.PlaceMummy(director.mummyPools[2], 30f).transform.position += new Vector3(5f, 0f, 0f);
			game.Run("wait 0.3", "touch 640 360 0.1", "wait 0.2");
			Assert.True(weapons.weaponScripts[(int)WeaponParentScript.Weapons.LightningRod].GetComponent<LightningRodWeaponScript>().lightningFlashPlaneObject.activeSelf);
			// Both standing mummies die at once, taking kills from 5 to 7 and counting one
			// multikill; the rising one is left spawning.
			Assert.Equal("7", director.killsPanelScript.label.text);
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED));
			Assert.Equal(MummyScript.MummyState.spawning, risingScript.state);
			// The last inactive object of pool 2 sits at x 1000, where struck mummies are parked.
			Assert.Equal(1000f, director.mummyPools[2].inactiveObjects[director.mummyPools[2].numInactiveObjs - 1].transform.position.x);

			// Risen, it walks and falls to the next strike; the struck ones, parked away, are not struck again.
			GameJobTests.WaitFor(game, delegate { return risingScript.state == MummyScript.MummyState.walking; }, 2.5f);
			Assert.Equal(0f, risingScript.mummyAnim.transform.localPosition.y);
			game.Run("touch 640 360 0.1", "wait 0.2");
			Assert.Equal("8", director.killsPanelScript.label.text);
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED));
		}
	}

	static void Touches(int frames, params Vector2[] positions)
	{
		for (int i = 0; i < frames; i++)
		{
			// A new array is built every frame, and finger ids follow the argument order, so a
			// finger keeps its id across frames and counts as held.
			Touch[] touches = new Touch[positions.Length];
			for (int f = 0; f < positions.Length; f++)
			{
				// Fields are set on the array's elements in place, which works because Touch is a
				// struct; new elements start zeroed.
				touches[f].position = positions[f];
				touches[f].fingerId = f;
			}
			Host.touches = touches;
			Host.Frame();
		}
		// Clearing the touches afterwards lifts every finger, so none stays down into later
		// frames.
		Host.touches = new Touch[0];
	}

	[Fact]
	public void TheStickSteersByItsDragWallsPushBackAndPlantsPass()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("ControlScheme", (int)ControlCheckboxScript.CONTROL_SCHEME.STICK_CONTROL);
			DirectorScript director = GameJobTests.StartRun(game);
			director.weaponParentScript.AddGunAmmo(WeaponParentScript.Weapons.Pistol);
			game.Run("wait 0.5");

			// The left half's first touch claims the stick, steering neither then nor held still;
			// dragged 100 px it steers 100 / 640 a frame. A touch on the right half fires.
			GameObject urn = GameJobTests.Place(director.urnPool, 30f);
			Touches(1, new Vector2(300, 360));
			Assert.Equal(0f, urn.transform.position.x, 3);
			Touches(10, new Vector2(300, 360));
			Assert.Equal(0f, urn.transform.position.x, 3);
			// With the finger 100 px from x 300, each of the ten frames steers 100 / 640 m, 1.5625
			// m in all; the second finger, on the right half, fires once in those frames, leaving
			// 7 of 8 rounds.
			Touches(10, new Vector2(200, 360), new Vector2(1000, 360));
			Assert.Equal(10 * 100f / 640f, urn.transform.position.x, 3);
			Assert.Equal("7", director.ammoPanelScript.label.text);

			// A wall the player runs into pushes the world aside; a plant is passed and pooled.
			GameObject wall = GameJobTests.Place(director.debrisPools[1], 1.5f);
			// The wall stands 1 m aside and 1.5 m ahead, close enough to be run into.
			wall.transform.position += new Vector3(1f, 0f, 0f);
			wall.GetComponent<ObstacleScript>().Reset(director.debrisPools[1]);
			GameObject plant = GameJobTests.Place(director.plantPools[0], 3f);
			plant.GetComponent<PlantScript>().Reset(director.plantPools[0]);
			game.Run("wait 0.4");
			// Pushed back, it ends up 1.6 to 1.75 m aside, and the player is not stunned.
			Assert.InRange(wall.transform.position.x, 1.6f, 1.75f);
			Assert.False(director.playerScript.IsStunned());
			// The plant 3 m ahead is passed within 0.4 s and returned to its pool.
			Assert.False(plant.activeSelf);
			Assert.Empty(director.plantPools[0].activeObjects);
		}
	}

	static GameObject LightningRodPickupAhead()
	{
		// Returns the first active lightning-staff pickup found less than 8 m ahead, or null.
		foreach (GameObject go in Host.SceneObjects())
		{
			WeaponPickupScript pickup = go.GetComponent<WeaponPickupScript>();
			if (pickup != null && pickup.type == WeaponPickupScript.Type.LIGHTNING_STAFF && go.activeInHierarchy && go.transform.position.z < 8f)
			{
				return go;
			}
		}
		return null;
	}

	[Fact]
	public void TheTempleAndTheSandstormFadeInLineUpAndCountTheirGoals()
	{
		using (GameSession game = new GameSession())
		{
			PlayerPrefs.SetInt("PlayerLevel", 3);
			PlayerPrefs.SetInt("MUSIC", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			LevelTerrainSpawnControllerScript terrain = director.levelTerrainSpawnControllerScript;
			DistancePanelScript distancePanel = director.distancePanelScript;
			GoalTrackerScript goals = GoalTrackerScript.GetInstance();
			// The intro temple's scarabs crawl on and its insect flies; the temple is left behind.
			Assert.True(GameSession.Find("Scarab0").animation.isPlaying);
			Assert.NotEqual(new Vector3(0f, 2f, 6f), GameSession.Find("Insect").transform.localPosition);
			game.Run("wait 2.5");
			// Find gives null once an object is gone, as the intro temple is 2.5 s in.
			Assert.Null(GameSession.Find("IntroTemple"));

			// Past 310 m the run has entered the temple, and the entry is counted once.
			GameJobTests.WaitFor(game, delegate { return distancePanel.getCurrentDistance() > 310f; }, 35f);
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.TEMPLES_ENTERED));
			// The interior fades in only once the entrance is passed.
			Assert.Equal(0f, terrain.currentEnviromentStateFadeAmt);
			Assert.Equal(terrain.FogFogAmt, RenderSettings.fogDensity);
			GameObject rod;
			// Goes frame by frame, up to 600 frames (ten seconds at 60 a second), until the rod
			// pickup lies within 8 m.
			for (int frames = 0; (rod = LightningRodPickupAhead()) == null; frames++)
			{
				Assert.True(frames < 600);
				Host.Frame();
			}
			// The rod in the temple moves itself, at the runner's speed, and is picked up.
			float rodZ = rod.transform.position.z;
			Host.Frame();
			// One frame at 60 a second moves the rod runnerSpeed / 60 m closer, to three decimal
			// places.
			Assert.Equal(rodZ - director.runnerSpeed / 60f, rod.transform.position.z, 3);
			// A short touch on the left edge steers onto the rod; the log then records the pickup,
			// and the interior fade has begun.
			game.Run("touch 100 360 0.15", "wait 1");
			Assert.Contains("FlurryAndroid.logEvent(PlayerPickedUpLightningRod)", game.log.ToString());
			Assert.True(terrain.currentEnviromentStateFadeAmt > 0f);
			Assert.Equal(WeaponParentScript.Weapons.LightningRod, director.weaponParentScript.GetCurrentWeapon());
			Assert.Contains("sprite HudObtainLightningRodIcon: hud_obtained_lightning_rod", game.Screen());

			// The exit comes in line with the halls, and leaving counts the temple survived.
			goals.SetCurrentLevel(5);
			// By 440 m in the halls, the interior fog is complete, the third environment source is
			// at full volume and the first is silent.
			GameJobTests.WaitFor(game, delegate { return distancePanel.getCurrentDistance() > 440f; }, 6f);
			Assert.Equal(terrain.InteriorFogAmt, RenderSettings.fogDensity);
			Assert.Equal(director.enviromentAudioSources[2].maxVolume, director.enviromentAudioSources[2].audioSource.volume);
			Assert.Equal(0f, director.enviromentAudioSources[0].audioSource.volume);
			// Single frames up to 449.5 m, so the newest piece is checked at a known distance.
			while (distancePanel.getCurrentDistance() < 449.5f)
			{
				Host.Frame();
			}
			GameObject exit = (GameObject)terrain.currentLevelPrefabs[terrain.currentLevelPrefabs.Count - 1];
			Assert.Equal("TempleExit(Clone)", exit.name);
			// The exit lines up with the halls: its x lies within 2 m of the middle.
			Assert.InRange(exit.transform.position.x, -2f, 2f);
			game.Run("wait 0.1");
			// A tenth of a second later, leaving the temple counts one TEMPLES_SURVIVED.
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.TEMPLES_SURVIVED));

			// The sandstorm brings its sand, sound and faster scrolling; leaving it counts.
			goals.SetCurrentLevel(6);
			float scroll = terrain.skyMaterial.GetFloat("_ScrollX");
			game.Run("wait 3");
			Assert.InRange(terrain.sandStormParticles.emissionRate, 850f, 1100f);
			Assert.InRange(director.enviromentAudioSources[1].audioSource.volume, 0.3f, 0.6f);
			// Over 3 s the scroll value grows by more than three times the base scroll speed, so
			// the sky scrolls faster than the baseline.
			Assert.True(terrain.skyMaterial.GetFloat("_ScrollX") - scroll > 3f * terrain.BaselineEnviromentProperties.BaseTexScrollSpeedX);
			GameJobTests.WaitFor(game, delegate { return distancePanel.getCurrentDistance() > 601f; }, 15f);
			// Passing 601 m leaves the storm and counts it survived once.
			Assert.Equal(1, GameJobTests.Progress(GoalTrackerScript.Goal.SANDSTORMS_SURVIVED));
		}
	}
}
