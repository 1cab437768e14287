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
			string screen = game.Run("wait 0.5", "screen");
			Assert.Contains("sprite HolsteredWeaponIcon: hud_weapon_sword", screen);
			Assert.Equal(WeaponParentScript.Weapons.Pistol, weapons.GetCurrentWeapon());
		}
	}

	static int LiveMummies(DirectorScript director, int pool)
	{
		return director.mummyPools[pool].activeObjects.Count;
	}

	[Fact]
	public void SpawnsPickMummiesByWeightUnderTheCapAndBerserkDoublesThem()
	{
		using (GameSession game = new GameSession())
		{
			DirectorScript director = GameJobTests.StartRun(game);
			DirectorScript.LevelData level = director.GetLevelDataForLevelNum(0);
			level.mummyProbabilites = new float[] { 0f, 0f, 1f, 0f };
			level.mummyProbabilitiesSum = 1f;
			level.mummyProbability = 0.5f;
			ObjectSpawnScript spawner = director.objectSpawnSources[0];

			// Half the rolls bring a mummy, all from the one weighted pool.
			for (int i = 0; i < 5; i++)
			{
				spawner.Reset();
			}
			int spawned = LiveMummies(director, 2);
			Assert.InRange(spawned, 1, 4);
			Assert.Equal(0, LiveMummies(director, 0) + LiveMummies(director, 1) + LiveMummies(director, 3));

			// Doubled, the band takes every roll, until the cap.
			PlayerPrefs.SetInt("PerkEnabled_BERSERK", 1);
			spawner.Reset();
			Assert.Equal(spawned + 1, LiveMummies(director, 2));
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
			PlayerPrefs.SetInt("PerkEnabled_KEY", 1);
			DirectorScript director = GameJobTests.StartRun(game);
			GameJobTests.Place(director.treasureChestPool, 10f);
			game.Run("wait 1.2");
			Assert.Equal(WeaponParentScript.Weapons.Pistol, director.weaponParentScript.GetCurrentWeapon());
			Assert.Equal(1, KeyPanelScript.GetNumKeys());
			Assert.Contains("TreasureChestAddGunAmmo", game.log.ToString());
		}
	}

	[Fact]
	public void BagKeepsEmeraldsAndTheRoundIsCountedOnce()
	{
		using (GameSession game = new GameSession())
		{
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
			Assert.Same(last, director.GetLevelDataForLevelNum(director.levelData.Length));
			Assert.Same(last, director.GetLevelDataForLevelNum(100));

			// 1500 m make the eight levels; each level after is the last one's 300 m again.
			DistancePanelScript distancePanel = director.distancePanelScript;
			Assert.Equal(1500f, distancePanel.getLevelStartDistance(8));
			Assert.Equal(1800f, distancePanel.getLevelStartDistance(9));
			distancePanel.distanceTraveledPerSecond = 1000f;
			GameJobTests.WaitFor(game, delegate { return distancePanel.getCurrentDistance() > 2000f; }, 5f);
			distancePanel.distanceTraveledPerSecond = 0f;
			game.Run("wait 0.1");
			float distance = distancePanel.getCurrentDistance();
			int levelNum = distancePanel.getCurrentLevel();
			Assert.True(levelNum > 8);
			Assert.Equal(7 + (int)((distance - 1200f) / 300f), levelNum);
			string screen = game.Screen();
			Assert.Contains("label  CurrentLevelLabel: Current Level: GREAT SANDSTORM", screen);
			Assert.Contains("Distance To Next Level: " + (int)(1200f + (levelNum - 6) * 300f - distance), screen);
		}
	}
}
