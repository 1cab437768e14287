/*
 * The game scene's director. Awake registers it as the shared instance, fixes the frame rate,
 * builds the object pools from the prefab fields and each level's prefabs, and totals the spawn
 * weights; it then applies the sound prefs. Other scripts reach it through instance. StartGame
 * restores runnerSpeed and opens a new goal round. EndGame zeroes the speed and, guarded by
 * gameEnded, only acts once. UpdateNumMummiesKilled adds to numMummiesKilled and passes each kill
 * to the goal tracker and the kills panel. The sound methods choose one environment source from
 * the current level's type and scale the volumes by the SFX and MUSIC prefs.
 */
using UnityEngine;

/// <summary>
/// The game scene's director: holds the run's speed and bounds, the levels, the object pools, the
/// scene's panels and sounds, and starts and ends the run.
/// </summary>
public class DirectorScript : MonoBehaviour {

	/// <summary>
	/// Set in Awake, and read by scripts that have no reference of their own to the director.
	/// </summary>
	public static DirectorScript instance;

	public enum LevelType
	{
		BASELINE,
		FOG,
		INTERIOR,
		SANDSTORM
	}

	/// <summary>
	/// The hidden pool and sum fields are filled in by the director's Awake from the prefab and
	/// weight fields beside them.
	/// </summary>
	[System.Serializable]
	public class LevelData
	{
		public string levelName;
		public float levelDistance;
		public LevelType levelType;

		public GameObject[] levelTerrainPrefabs;
		[HideInInspector]
		public GameObjectPool[] levelTerrainPrefabPools;
		public GameObject TempleIntroPrefab;
		[HideInInspector]
		public GameObjectPool TempleIntroPrefabPool;
		public GameObject TempleEndPrefab;
		[HideInInspector]
		public GameObjectPool TempleEndPrefabPool;

		// One weight per mummy pool.
		public float[] mummyProbabilites;
		/// <summary>
		/// The total of mummyProbabilites, summed in Awake; for example, weights 1, 2 and 1 give 4.
		/// </summary>
		[HideInInspector]
		public float mummyProbabilitiesSum;

		public float mummyProbability;
		public float mummylevelProbabilityWeight;
		public float urnProbability;
		public float keyProabality;
		public float treasureChestProbability;
		public float tripObstacleProbability;
		public float plantProbability;
	}

	[System.Serializable]
	public class EnviromentAudioSource
	{
		public AudioSource audioSource;
		public float maxVolume;
	}

	public LevelData[] levelData;

	//running
	public float runnerSpeed;
	/// <summary>
	/// StartGame copies this into runnerSpeed, and EndGame sets runnerSpeed to 0.
	/// </summary>
	public float origRunnerSpeed;
	public float strafeAmt;
	public float minPosX;
	public float maxPosX;
	public float spawnDepth;

	//pools
	public int numPooledObjects;
	/// <summary>
	/// The size of each mummy pool, used in place of numPooledObjects; GetObject still instantiates
	/// more clones once a pool is empty.
	/// </summary>
	public int maxNumberOfMummies;
	public GameObject keyPrefab;
	public GameObject urnPrefab;
	public GameObject treasureChestPrefab;
	public GameObject swordPrefab;
	public GameObject[] mummyPrefabs;
	public GameObject[] debrisPrefabs;
	public float[] individualDebrisProbabilites;
	/// <summary>
	/// Summed from individualDebrisProbabilites in Awake.
	/// </summary>
	[HideInInspector]
	public float individualDebrisProbabilitesSum;
	public GameObject[] plantPrefabs;
	public GameObject[] mummyHitParticlePrefabs;

	[HideInInspector]
	public GameObjectPool keyPool;
	[HideInInspector]
	public GameObjectPool urnPool;
	[HideInInspector]
	public GameObjectPool treasureChestPool;
	[HideInInspector]
	public GameObjectPool swordPool;
	[HideInInspector]
	public GameObjectPool[] mummyPools;
	[HideInInspector]
	public GameObjectPool[] debrisPools;
	[HideInInspector]
	public GameObjectPool[] plantPools;
	[HideInInspector]
	public GameObjectPool[] mummyHitParticlePools;

	public ObjectSpawnScript[] objectSpawnSources;

	//scene objects
	public UIRoot uiRoot;
	public Camera nguiCamera;
	public LevelTerrainSpawnControllerScript levelTerrainSpawnControllerScript;
	public DistancePanelScript distancePanelScript;
	public TutorialScript tutorialScript;
	public PlayerScript playerScript;
	public WeaponParentScript weaponParentScript;
	public EmeraldPanelScript emeraldPanelScript;
	public KeyPanelScript keyPanelScript;
	public KillsPanelScript killsPanelScript;
	public AmmoPanelScript ammoPanelScript;
	public GameOverPanelScript gameOverPanelScript;
	public PausePanelScript pausePanelScript;
	public PauseButtonScript pauseButtonScript;
	public HudDamageScript hudDamageScript;
	public GoalAchievementPopupScript goalAchievementPopupScript;
	public FadeInOutMessagePanelScript treasureChestNotEnoughKeysScript;
	public GameObject hudObtainKey;
	public GameObject hudObtainSword;
	public GameObject hudObtainLightningRod;

	//audio
	public EnviromentAudioSource[] enviromentAudioSources;
	public AudioSource effectsAudioSource;
	public AudioSource gameplayAudioSource;
	[HideInInspector]
	public float musicEnabledVolume;
	[HideInInspector]
	public bool sfxEnabled;

	public AudioClip gameStartAudioClip;
	public AudioClip goalPopupAppearClip;
	public AudioClip goalCompletedClip;
	public AudioClip sfxGoalAchievement;
	public AudioClip urnBreakClip;
	public AudioClip urnBreakKeyClip;
	public AudioClip treasureChestOpenClip;
	public AudioClip treasureChestLockedClip;
	public AudioClip swordCollectClip;
	public AudioClip lightningStaffCollectClip;
	public AudioClip mummyKillPlayerClip;
	public AudioClip[] mummyAttackClips;
	public AudioClip[] mummyHitClips;
	public AudioClip[] playerDamageClips;
	// Indexed by WeaponParentScript.Weapons.
	public AudioClip[] weaponDrawClips;
	public AudioClip[] weaponFireClips;
	public AudioClip[] weaponReloadClips;
	public AudioClip[] weaponHolsterClips;

	/// <summary>
	/// Added to by UpdateNumMummiesKilled, and shown by the kills panel.
	/// </summary>
	int numMummiesKilled;
	/// <summary>
	/// Set by the first EndGame call, so later calls return at once.
	/// </summary>
	bool gameEnded;

	// The kill goal of each weapon, in WeaponParentScript.Weapons order; the lightning rod has none.
	static GoalTrackerScript.Goal[] weaponKillGoals = {
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_CROSSBOW,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_DUAL_REVOLVER,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_MACHINE_GUN,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_PISTOL,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_RIFLE,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_SHOTGUN,
		GoalTrackerScript.Goal.NONE,
		GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_WITH_SWORD };

	/// <summary>
	/// The touch and drag commands turn seconds into frames at the rate set here, so 0.5 s becomes
	/// 30 frames. UpdateSoundSettings runs last and reads
	/// levelTerrainSpawnControllerScript.currentLevel, so that reference must already be set.
	/// </summary>
	void Awake()
	{
		instance = this;
		Application.targetFrameRate = 60;

		keyPool = new GameObjectPool(keyPrefab, numPooledObjects);
		urnPool = new GameObjectPool(urnPrefab, numPooledObjects);
		treasureChestPool = new GameObjectPool(treasureChestPrefab, numPooledObjects);
		swordPool = new GameObjectPool(swordPrefab, numPooledObjects);
		mummyPools = new GameObjectPool[mummyPrefabs.Length];
		for (int i = 0; i < mummyPrefabs.Length; i++)
		{
			// Mummies get AnimatedObjectPool, sized by maxNumberOfMummies rather than
			// numPooledObjects.
			mummyPools[i] = new AnimatedObjectPool(mummyPrefabs[i], maxNumberOfMummies);
		}
		debrisPools = MakePools(debrisPrefabs);
		plantPools = MakePools(plantPrefabs);
		mummyHitParticlePools = MakePools(mummyHitParticlePrefabs);

		foreach (LevelData level in levelData)
		{
			level.levelTerrainPrefabPools = MakePools(level.levelTerrainPrefabs);
			// A level without an intro or end prefab keeps a null pool for it.
			if (level.TempleIntroPrefab != null)
			{
				// One clone is made up front; GetObject instantiates another if it is needed.
				level.TempleIntroPrefabPool = new GameObjectPool(level.TempleIntroPrefab, 1);
			}
			if (level.TempleEndPrefab != null)
			{
				level.TempleEndPrefabPool = new GameObjectPool(level.TempleEndPrefab, 1);
			}
			// This total is kept in the same LevelData as the weights it sums.
			level.mummyProbabilitiesSum = 0.0f;
			foreach (float probability in level.mummyProbabilites)
			{
				level.mummyProbabilitiesSum += probability;
			}
		}

		individualDebrisProbabilitesSum = 0.0f;
		foreach (float probability in individualDebrisProbabilites)
		{
			individualDebrisProbabilitesSum += probability;
		}

		UpdateSoundSettings();
	}

	/// <summary>
	/// Each prefab gets its own pool at the same index. Every pool instantiates numPooledObjects
	/// clones during Awake, so 3 prefabs with 10 each make 30 clones. An empty prefab array gives
	/// an empty pool array.
	/// </summary>
	GameObjectPool[] MakePools(GameObject[] prefabs)
	{
		GameObjectPool[] pools = new GameObjectPool[prefabs.Length];
		for (int i = 0; i < prefabs.Length; i++)
		{
			pools[i] = new GameObjectPool(prefabs[i], numPooledObjects);
		}
		return pools;
	}

	/// <summary>
	/// Past the last level the last one goes on for ever.
	/// </summary>
	public LevelData GetLevelDataForLevelNum(int levelNum)
	{
		// For example, with 4 levels, level 7 reads index 3.
		if (levelNum >= levelData.Length)
		{
			levelNum = levelData.Length - 1;
		}
		return levelData[levelNum];
	}

	public float GetSpawnDepth()
	{
		return spawnDepth;
	}

	// Called by PlayerScript.StartGameplay when the intro animation ends.
	public void StartGame()
	{
		// Undoes the zero speed that EndGame leaves behind.
		runnerSpeed = origRunnerSpeed;
		// A run that ended without the tally's NEXT leaves its round behind; each run starts its own.
		GoalTrackerScript.GetInstance().ResetForGameplayStart();
		FlurryAndroid.logEvent("PlayGame", true);
	}

	/// <summary>
	/// Stops the run. A mummy's kill hands the camera to its death mummy, whose KillMummyScript
	/// shows the game-over panel; any other end shows it at once. Later calls do nothing.
	/// </summary>
	public void EndGame(int mummyIdentifier, MummyScript killer)
	{
		if (gameEnded)
		{
			return;
		}
		gameEnded = true;
		runnerSpeed = 0.0f;

		// Completed rounds are counted before the choice between the camera and the panel, so both
		// endings count.
		GoalTrackerScript.GetInstance().UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.ROUNDS_COMPLETED, 1);
		GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.COMPLETE_N_ROUNDS, this);

		// With no killer the panel appears at once, with no death-mummy camera.
		if (killer != null)
		{
			playerScript.AttachCameraToDeathMummy(killer);
		}
		else
		{
			gameOverPanelScript.ShowSelf(true);
		}
	}

	public void UpdateNumMummiesKilled(int numKilled, WeaponParentScript.Weapons weapon)
	{
		// numKilled can be more than 1, and every goal below advances by that same amount.
		numMummiesKilled += numKilled;
		GoalTrackerScript tracker = GoalTrackerScript.GetInstance();
		tracker.UpdateOverallPlayerStatValue(GoalTrackerScript.OverallPlayerStatID.MUMMIES_SLAIN, numKilled);
		killsPanelScript.UpdateText(numMummiesKilled);

		tracker.UpdateAccumulationTypeGoal(numKilled, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED, this);
		// The enum value indexes the table. For example, weapon 1 advances
		// NUM_MUMMIES_KILLED_WITH_DUAL_REVOLVER. An entry of NONE, or an index of 8 or more, skips
		// the weapon goal, but the general and place goals still count.
		if ((int)weapon < weaponKillGoals.Length && weaponKillGoals[(int)weapon] != GoalTrackerScript.Goal.NONE)
		{
			tracker.UpdateAccumulationTypeGoal(numKilled, weaponKillGoals[(int)weapon], this);
		}
		// The interior and sandstorm checks are separate, so one kill can count toward both.
		if (levelTerrainSpawnControllerScript.IsInterior())
		{
			tracker.UpdateAccumulationTypeGoal(numKilled, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_IN_TEMPLE, this);
		}
		if (levelTerrainSpawnControllerScript.IsSandStorm())
		{
			tracker.UpdateAccumulationTypeGoal(numKilled, GoalTrackerScript.Goal.NUM_MUMMIES_KILLED_IN_SANDSTORM, this);
		}
	}

	void Update()
	{
		// The tilt is read here; PlayerScript uses it under TILT_CONTROL.
		playerScript.SetStrafeAmt(Input.acceleration);
	}

	/// <summary>
	/// Reads the SFX and MUSIC prefs and applies them to the sources: the environment source of
	/// the current level's type plays at its full volume, the others are silent.
	/// </summary>
	public void UpdateSoundSettings()
	{
		// A missing pref reads as 0, so sound stays off until the SFX or MUSIC pref is set to a
		// positive value.
		sfxEnabled = PlayerPrefs.GetInt("SFX", 0) > 0;
		musicEnabledVolume = PlayerPrefs.GetInt("MUSIC", 0) > 0 ? 1.0f : 0.0f;

		effectsAudioSource.volume = sfxEnabled ? 1.0f : 0.0f;
		gameplayAudioSource.volume = musicEnabledVolume;

		// Slots as LevelTerrainSpawnControllerScript uses them: 0 outdoors, 1 sandstorm, 2 interior.
		int currentSource = 0;
		// BASELINE and FOG levels both use slot 0.
		LevelType levelType = GetLevelDataForLevelNum(levelTerrainSpawnControllerScript.currentLevel).levelType;
		if (levelType == LevelType.SANDSTORM)
		{
			currentSource = 1;
		}
		else if (levelType == LevelType.INTERIOR)
		{
			currentSource = 2;
		}
		for (int i = 0; i < enviromentAudioSources.Length; i++)
		{
			// For example, slot 2 with maxVolume 0.8 and music on gets 0.8. With music off, every
			// environment source gets 0.
			enviromentAudioSources[i].audioSource.volume = (i == currentSource) ? enviromentAudioSources[i].maxVolume * musicEnabledVolume : 0.0f;
		}
	}

	/// <summary>
	/// Scales the game's sound down by amt (1 full, 0 silent); the game-over fade calls it.
	/// </summary>
	public void SetAudioSourceVolumes(float amt)
	{
		// For example, with SFX on and amt 0.5, the effects volume becomes 0.5.
		effectsAudioSource.volume = (sfxEnabled ? 1.0f : 0.0f) * amt;
		gameplayAudioSource.volume = musicEnabledVolume * amt;
		foreach (EnviromentAudioSource source in enviromentAudioSources)
		{
			// Min never raises a source. A silent source stays at 0, and with maxVolume 0.8, music
			// on and amt 0.5 the cap is 0.4. A later, larger amt leaves the environment sources at
			// their lowered volume until UpdateSoundSettings runs again.
			source.audioSource.volume = Mathf.Min(source.audioSource.volume, source.maxVolume * musicEnabledVolume * amt);
		}
	}
}
