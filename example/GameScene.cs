/*
 * Builds the whole game scene in code: the director, the player with its camera and eight weapons,
 * the scrolling environment and terrain, the spawners, the intro temple, every HUD and menu panel,
 * the pooled prefabs and the eight levels. Build runs top to bottom, and each step hands later
 * steps the objects they need, so an object must be created before any field is pointed at it. The
 * director is filled with its references and sounds only at the end. The small builders below
 * create named GameObjects at local positions, trigger boxes, NGUI labels and sprites, animation
 * clips and prefabs. The static hudAtlas is set on Build's first line and read by every sprite
 * builder.
 */
using UnityEngine;

// Scene 2, the game: the director, the player with its weapons, the terrain and its levels, the
// spawners and the pooled prefabs, the tutorial, the HUD, the pause and game-over panels and the
// intro temple. Blank art: sprites name their atlas entries, renderers have plain materials.
public static class GameScene
{
	/// <summary>
	/// The one atlas every HUD sprite draws from. Sprite and the pause button read it, so it must
	/// be assigned before the first sprite is made, which Build does on its first line.
	/// </summary>
	static UIAtlas hudAtlas;

	/// <summary>
	/// Creates and wires the whole scene in one pass and returns nothing. Objects that several
	/// scripts share, such as the director, the weapon collider and the level-loading script, are
	/// made before the scripts that point at them.
	/// </summary>
	public static void Build()
	{
		// Every non-empty sprite name that this file passes to a UISprite is one of these entries.
		// The holstered weapon icon starts with an empty name.
		hudAtlas = SceneParts.Atlas(null, "HudAtlas", "hud_best_pulse", "hud_emerald", "hud_key", "hud_pause_button", "hud_panel_background",
			"hud_goal_popup", "hud_obtained_key", "hud_obtained_sword", "hud_obtained_lightning_rod", "hud_black",
			"hud_tutorial_blocking_plane", "hud_tutorial_hand", "hud_damage", "hud_goal_completed", "hud_goal_unlock_price", "hud_slider",
			"hud_sfx_on", "hud_sfx_off", "hud_music_on", "hud_music_off",
			"hud_weapon_crossbow", "hud_weapon_dualrevolver", "hud_weapon_machinegun", "hud_weapon_pistol",
			"hud_weapon_rifle", "hud_weapon_shotgun", "hud_weapon_lightning_rod", "hud_weapon_sword");

		// The director first, so its Awake makes the pools before the others wake.
		GameObject directorObject = new GameObject("Director");
		// The director and its effects source share one object, and the gameplay source sits on a
		// child. This keeps the two audio sources apart, since GetComponent<AudioSource> on either
		// object finds only one.
		DirectorScript director = directorObject.AddComponent<DirectorScript>();
		director.effectsAudioSource = directorObject.AddComponent<AudioSource>();
		director.gameplayAudioSource = Obj("GameplayAudio", directorObject).AddComponent<AudioSource>();
		// Three looping ambience sources, each on its own child, one for outdoors, one for the
		// sandstorm and one for the temple.
		director.enviromentAudioSources = new DirectorScript.EnviromentAudioSource[] {
			EnvAudio("OutdoorWindAudio", directorObject), EnvAudio("SandstormAudio", directorObject), EnvAudio("TempleAudio", directorObject) };
		// The run starts standing still. The running speed of 10 is kept apart in origRunnerSpeed.
		director.runnerSpeed = 0.0f;
		director.origRunnerSpeed = 10.0f;
		// Half a terrain piece wider than the three pieces abreast, so pieces wrap round once.
		director.minPosX = -17.5f;
		// The span runs from -17.5 to 17.5, which is 35 wide: three TerrainPiece widths of 10 plus
		// half of one.
		director.maxPosX = 17.5f;
		// Matches the z of 60 given to the SpawnPoints object below.
		director.spawnDepth = 60.0f;
		director.numPooledObjects = 4;
		director.maxNumberOfMummies = 6;

		// ---- the player: a body the pickups and mummies touch, and the camera that carries the weapons
		GameObject player = Obj("Player", null);
		player.tag = "Player";
		Box(player, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1));
		// The eye sits 1.71 above the player's feet. As a child of the player, the camera, and
		// with it the weapons, follows the body.
		GameObject cameraObject = Obj("MainCamera", player, 0, 1.71f, 0);
		Camera playerCamera = cameraObject.AddComponent<Camera>();
		playerCamera.fieldOfView = 60.0f;
		// Three seconds long, the same as IntroTempleAnim and the GameStartRumble clip. Its
		// StartGameplay event fires at the clip's very end.
		AnimationClip introPlayerAnim = Clip("IntroPlayerAnim", 3.0f, WrapMode.Once);
		introPlayerAnim.AddEvent(Event("StartGameplay", 3.0f));
		// The intro clip is passed first, so it becomes the camera's default clip. Nothing plays
		// on its own, and the looping run clip waits to be started by name.
		Animate(cameraObject, false, introPlayerAnim, Clip("MainViewRunAnim", 1.0f, WrapMode.Loop));
		// The player script lives on the camera object, not on the tagged Player body that carries
		// the trigger box.
		PlayerScript playerScript = cameraObject.AddComponent<PlayerScript>();
		playerScript.director = director;
		playerScript.TouchScreenEdgeWidthFraction = 4;
		// A quarter of a unit a frame at 60 frames, which floats add exactly: the rows of terrain
		// pieces are laid from minPosX and wrap there, and a step that rounds puts their edges a
		// hair either side of it when the player comes back to where the rows began.
		playerScript.TouchStrafeAmt = 15.0f;
		// Quake settings: the shake size and how long it fades. Each shake direction holds for a
		// random time between the min of 0.1 and the max of 0.3 seconds.
		playerScript.earthQuakeAmt = 0.05f;
		playerScript.OrigQuakeFadeOutTime = 2.0f;
		playerScript.quakeMoveDirTimeMinOrig = 0.1f;
		playerScript.quakeMoveDirTimeMaxOrig = 0.3f;
		// Each stun lean comes from a range, 5 to 12 to the side and 2 to 6 forward. The min must
		// stay below the max in each pair.
		playerScript.StunLeanTime = 1.0f;
		playerScript.minStunLean = 5.0f;
		playerScript.maxStunLean = 12.0f;
		playerScript.minForwardStunLean = 2.0f;
		playerScript.maxForwardStunLean = 6.0f;
		playerScript.LeanRotationAmount = 20.0f;
		playerScript.maxRegularLeanAmt = 8.0f;
		// The regular spring pulls back at strength 5 and is capped at 1. The stun springs below
		// are softer, at 2 capped at 0.5, so a stunned lean recovers more slowly.
		playerScript.regularSpringStrength = 5.0f;
		playerScript.maxRegularSpringAction = 1.0f;
		playerScript.forwardRegularSpringStrength = 5.0f;
		playerScript.maxForwardRegularSpringAction = 1.0f;
		playerScript.stunSpringStrength = 2.0f;
		playerScript.maxStunSpringAction = 0.5f;
		playerScript.stunForwardSpringStrength = 2.0f;
		playerScript.maxStunForwardSpringAction = 0.5f;
		// The fog the run begins in, before the level's environment settings take over.
		playerScript.startFogDensity = 0.2f;
		playerScript.startFogColor = new Color(0.1f, 0.1f, 0.1f, 1.0f);

		GameObject weaponCollider = Obj("WeaponCollider", player);
		weaponCollider.tag = "weaponCollider";
		// A trigger box in front of the player, centre z 13 and depth 24, so it reaches from z 1
		// to z 25. It is 3 wide, from -1.5 to 1.5, and 3 high. Weapons are handed this collider.
		Box(weaponCollider, new Vector3(0, 1, 13), new Vector3(3, 3, 24));
		WeaponColliderScript weaponColliderScript = weaponCollider.AddComponent<WeaponColliderScript>();

		// Held 0.3 below and 0.5 in front of the eye. As the camera's child, the weapons lean and
		// shake with the view.
		GameObject weapons = Obj("Weapons", cameraObject, 0, -0.3f, 0.5f);
		WeaponParentScript weaponParentScript = weapons.AddComponent<WeaponParentScript>();
		// The weapon bob in each axis. The periods of 1, 2 and 4 double from one axis to the next,
		// so the combined sway repeats every 4 seconds.
		weaponParentScript.xMagnitude = 0.02f;
		weaponParentScript.yMagnitude = 0.02f;
		weaponParentScript.zMagnitude = 0.01f;
		weaponParentScript.xPeriod = 1.0f;
		weaponParentScript.yPeriod = 2.0f;
		weaponParentScript.zPeriod = 4.0f;
		// At most three holstered weapons are queued.
		weaponParentScript.MaxHolsterQueueSize = 3;
		// Holstered panels are pushed 70 down, and new weapon indicators start at y -300, below
		// the HUD's visible half-height of 360.
		weaponParentScript.holsteredWeaponVertOffset = -70.0f;
		weaponParentScript.panelSpringDeltaScale = 8.0f;
		weaponParentScript.WeaponIndicatorsSpawnPosition = new Vector3(0, -300, 0);
		// Clips in the order each class indexes them: draw, fire, holster, walk for the plain
		// weapons; draw, fire, reload (or the second gun's fire), holster, walk for the others.
		string[] plainClips = { "Draw", "Fire", "Holster", "Walk" };
		string[] reloadClips = { "Draw", "Fire", "Reload", "Holster", "Walk" };
		// The two numbers are the damage dealt and the time between shots. The crossbow deals 2
		// every 0.6 seconds.
		CrossbowWeaponScript crossbow = Weapon<CrossbowWeaponScript>(weapons, WeaponParentScript.Weapons.Crossbow, reloadClips, 2.0f, 0.6f, weaponParentScript, weaponColliderScript);
		// Its own clip names replace the reload clip with a second fire clip. Walk still comes
		// last, which Weapon needs.
		DualRevolverWeaponScript revolvers = Weapon<DualRevolverWeaponScript>(weapons, WeaponParentScript.Weapons.DualRevolvers, new string[] { "Draw", "FireLeft", "FireRight", "Holster", "Walk" }, 1.0f, 0.2f, weaponParentScript, weaponColliderScript);
		// Index 2 is FireRight in the clip list above.
		revolvers.secondWeaponFireIdx = 2;
		revolvers.fireParticleSystem = Particles("RevolverLeftSmoke", revolvers.gameObject);
		revolvers.fireParticleSystem1 = Particles("RevolverRightSmoke", revolvers.gameObject);
		// Plain WeaponScript instances share one class and differ only in their numbers. The
		// machine gun deals 0.5 every 0.1 seconds.
		WeaponScript machineGun = Weapon<WeaponScript>(weapons, WeaponParentScript.Weapons.MachineGun, plainClips, 0.5f, 0.1f, weaponParentScript, weaponColliderScript);
		WeaponScript pistol = Weapon<WeaponScript>(weapons, WeaponParentScript.Weapons.Pistol, plainClips, 1.0f, 0.3f, weaponParentScript, weaponColliderScript);
		pistol.fireParticleSystem = Particles("PistolSmoke", pistol.gameObject);
		pistol.fireParticleLight = Flash("PistolFlash", pistol.gameObject);
		WeaponScript rifle = Weapon<WeaponScript>(weapons, WeaponParentScript.Weapons.Rifle, plainClips, 2.0f, 0.5f, weaponParentScript, weaponColliderScript);
		ShotgunWeaponScript shotgun = Weapon<ShotgunWeaponScript>(weapons, WeaponParentScript.Weapons.Shotgun, reloadClips, 2.0f, 0.6f, weaponParentScript, weaponColliderScript);
		shotgun.fireParticleLight = Flash("ShotgunFlash", shotgun.gameObject);
		// The rod deals the most damage, 3, and fires slowest, every 0.8 seconds.
		LightningRodWeaponScript lightningRod = Weapon<LightningRodWeaponScript>(weapons, WeaponParentScript.Weapons.LightningRod, reloadClips, 3.0f, 0.8f, weaponParentScript, weaponColliderScript);
		// A plane one unit in front of the eye. Its flash clip plays by itself each time the
		// object is switched on, and the object starts off.
		lightningRod.lightningFlashPlaneObject = Obj("LightningFlash", cameraObject, 0, 0, 1);
		Animate(lightningRod.lightningFlashPlaneObject, true, Clip("LightningFlashAnim", 0.3f, WrapMode.Once));
		lightningRod.lightningFlashPlaneObject.SetActive(false);
		SwordWeaponScript sword = Weapon<SwordWeaponScript>(weapons, WeaponParentScript.Weapons.Sword, plainClips, 2.0f, 0.4f, weaponParentScript, weaponColliderScript);
		// One sword swing can hit up to five mummies.
		sword.numMummiesSwordCanHit = 5;
		sword.swordMissClip = SceneParts.Sound("SwordMiss", 0.3f);
		// Listed in the order the weapons are built here. WeaponSounds builds its clip arrays from
		// the enum's own order, so the two line up only while the enum lists the weapons in this
		// order.
		weaponParentScript.weaponScripts = new WeaponScript[] { crossbow, revolvers, machineGun, pistol, rifle, shotgun, lightningRod, sword };

		// ---- the world: environment, terrain, spawners and the temple the run starts from
		GameObject enviroment = Obj("EnviromentObjects", null, 0, 0, 20);
		Animate(enviroment, true, Clip("EnviromentAnim", 4.0f, WrapMode.Loop));
		GameObject sky = Obj("Sky", enviroment);
		sky.AddComponent<MeshRenderer>();

		GameObject terrain = Obj("LevelTerrain", null);
		LevelTerrainSpawnControllerScript terrainScript = terrain.AddComponent<LevelTerrainSpawnControllerScript>();
		terrainScript.director = director;
		terrainScript.RandomObjectSpawnDistanceInterval = 25.0f;
		// EnvProperties takes, in order, the base scroll, the second scroll, the layer multiplier
		// and the fog amount. Interior has no scroll and no layer. The sandstorm scrolls fastest
		// and has the most fog, 25.
		terrainScript.BaselineEnviromentProperties = EnvProperties(0.01f, 0.02f, 0.5f, 15.0f);
		terrainScript.fogEnviromentProperties = EnvProperties(0.005f, 0.01f, 0.8f, 20.0f);
		terrainScript.interiorEnviromentProperties = EnvProperties(0.0f, 0.0f, 0.0f, 5.0f);
		terrainScript.SandstormEnvironmentProperties = EnvProperties(0.05f, 0.08f, 1.0f, 25.0f);
		// Particles returns the GameObject, so the component is read off it here.
		terrainScript.sandParticles = Particles("SandParticles", enviroment).particleSystem;
		terrainScript.sandStormParticles = Particles("SandstormParticles", enviroment).particleSystem;
		terrainScript.skyMaterial = sky.renderer.material;
		terrainScript.enviromentObjectParent = enviroment.transform;

		// The row of spawners is placed 60 ahead.
		GameObject spawnPoints = Obj("SpawnPoints", null, 0, 0, 60);
		spawnPointPositioningScript spawnPositioning = spawnPoints.AddComponent<spawnPointPositioningScript>();
		spawnPositioning.gfw = 1.0f;
		spawnPositioning.linearScaling = 80.0f;
		spawnPositioning.randomZOffsetRange = 5.0f;
		// Seven spawners, all made at the row's origin. The positioning script receives only the
		// first and the last as end points.
		ObjectSpawnScript[] spawners = new ObjectSpawnScript[7];
		for (int i = 0; i < spawners.Length; i++)
		{
			spawners[i] = Obj("Spawner" + i, spawnPoints).AddComponent<ObjectSpawnScript>();
		}
		spawnPositioning.endPoint1 = spawners[0].transform;
		spawnPositioning.endPoint2 = spawners[spawners.Length - 1].transform;

		// The temple stands 3 ahead, and its 3-second clip waits to be started, like the player's
		// intro clip.
		GameObject introTemple = Obj("IntroTemple", null, 0, 0, 3);
		IntroTempleScript introTempleScript = introTemple.AddComponent<IntroTempleScript>();
		introTempleScript.director = director;
		Animate(introTemple, false, Clip("IntroTempleAnim", 3.0f, WrapMode.Once));
		playerScript.introTemple = introTempleScript;
		playerScript.EnviromentObjectsParent = enviroment;
		GameObject blockingPlane = Obj("TempleBlockingPlane", introTemple, 0, 1, 2);
		IntroTempleBlockingPlaneScript blockingPlaneScript = blockingPlane.AddComponent<IntroTempleBlockingPlaneScript>();
		blockingPlaneScript.col = new Color(0, 0, 0, 1);
		blockingPlaneScript.fogAmt = 0.5f;
		blockingPlaneScript.fadeRate = 1.0f;
		blockingPlaneScript.fadeTime = 1.0f;
		// The fade material is a plain new Material. The blocking plane fades over one second to
		// black.
		blockingPlaneScript.fadeMat = new Material();
		blockingPlaneScript.levelTerrainSpawnControllerScript = terrainScript;
		// Two scarabs, at x -1 and x 1, since i * 2 - 1 gives -1 for i = 0 and 1 for i = 1.
		for (int i = 0; i < 2; i++)
		{
			GameObject scarab = Obj("Scarab" + i, introTemple, i * 2 - 1, 0, 4);
			Animate(scarab, true, Clip("ScarabCrawl", 1.5f, WrapMode.Once));
			scarab.AddComponent<ScarabScript>();
		}
		GameObject insect = Obj("Insect", introTemple, 0, 2, 6);
		InsectoidScript insectScript = insect.AddComponent<InsectoidScript>();
		// The insect's looping flight clip plays from the start. Its buzz is set to wait to be
		// played by the script.
		insectScript.anim = Animate(insect, true, Clip("InsectFly", 0.5f, WrapMode.Loop));
		insectScript.audioSource = insect.AddComponent<AudioSource>();
		insectScript.audioSource.clip = SceneParts.Sound("InsectBuzz", 1.0f);
		insectScript.audioSource.playOnAwake = false;
		// The insect starts from a point at (0, 2, 6) and has two targets to fly between. It
		// counts a target as reached within 0.2, moves 0.05 a step and waits 1 second at each
		// point.
		insectScript.targetPositions = new GameObject[] { Obj("InsectTarget0", introTemple, 2, 2, 6), Obj("InsectTarget1", introTemple, -2, 3, 7) };
		insectScript.startPositions = new GameObject[] { Obj("InsectStart0", introTemple, 0, 2, 6) };
		insectScript.targetRadius = 0.2f;
		insectScript.moveSpeed = 0.05f;
		insectScript.pauseAtPointTime = 1.0f;

		// ---- the interface
		GameObject uiRootObject = Obj("UI Root", null);
		// 720 UI units map to 2 world units, which matches the orthographic size of 1, a view 2
		// high. A widget at y 360 therefore sits at world 1.0, the top edge.
		uiRootObject.transform.localScale = Vector3.one * (2.0f / 720.0f);
		UIRoot uiRoot = uiRootObject.AddComponent<UIRoot>();
		uiRoot.manualHeight = 720;
		GameObject uiCameraObject = Obj("UICamera", uiRootObject);
		Camera uiCamera = uiCameraObject.AddComponent<Camera>();
		uiCamera.orthographic = true;
		uiCamera.orthographicSize = 1.0f;
		// The HUD panel hangs under the UI camera, so every HUD position below is in units of that
		// 720-high screen.
		GameObject hud = Obj("HUD", uiCameraObject);
		hud.AddComponent<UIPanel>();

		GameObject distancePanel = Obj("DistancePanel", hud);
		DistancePanelScript distancePanelScript = distancePanel.AddComponent<DistancePanelScript>();
		distancePanelScript.director = director;
		// 10 per second, the same as the director's origRunnerSpeed.
		distancePanelScript.distanceTraveledPerSecond = 10.0f;
		distancePanelScript.label = Label("DistanceLabel", distancePanel, "0m");
		distancePanelScript.currentLevelLabel = Label("CurrentLevelLabel", distancePanel, "");
		distancePanelScript.distanceToNextLevelLabel = Label("DistanceToNextLevelLabel", distancePanel, "");
		distancePanelScript.bestDistance = Label("BestDistanceLabel", distancePanel, "0m");
		// The pulse starts invisible. When the tween is enabled, it swings the alpha between 0 and
		// 1 every 0.5 seconds, back and forth, until it is disabled.
		UISprite bestPulse = Sprite("BestDistancePulse", distancePanel, "hud_best_pulse");
		bestPulse.alpha = 0.0f;
		distancePanelScript.bestTween = bestPulse.gameObject.AddComponent<TweenAlpha>();
		distancePanelScript.bestTween.from = 0.0f;
		distancePanelScript.bestTween.to = 1.0f;
		distancePanelScript.bestTween.duration = 0.5f;
		distancePanelScript.bestTween.style = TweenAlpha.Style.PingPong;
		distancePanelScript.bestTween.enabled = false;

		// At (-500, 250), top left. Its best-score pulse starts hidden.
		GameObject killsPanel = Obj("KillsPanel", hud, -500, 250, 0);
		KillsPanelScript killsPanelScript = killsPanel.AddComponent<KillsPanelScript>();
		killsPanelScript.label = Label("KillsLabel", killsPanel, "0");
		killsPanelScript.bestPulseSprite = Sprite("KillsBestPulse", killsPanel, "hud_best_pulse");
		killsPanelScript.bestPulseSprite.gameObject.SetActive(false);

		GameObject ammoPanel = Obj("AmmoPanel", hud);
		AmmoPanelScript ammoPanelScript = ammoPanel.AddComponent<AmmoPanelScript>();
		ammoPanelScript.label = Label("AmmoLabel", ammoPanel, "");
		ammoPanelScript.screenVertOffset = 60.0f;
		// The ammo panel moves by a SpringPosition. screenVertOffset is 60.
		ammoPanelScript.sp = ammoPanel.AddComponent<SpringPosition>();

		// At x 560, right of centre, the parent that holstered panel copies go under.
		GameObject holsteredWeapons = Obj("HolsteredWeaponsPanel", hud, 560, 0, 0);
		weaponParentScript.holsteredWeaponParentPanel = holsteredWeapons;
		// Made at the scene root and turned into a prefab, so the weapon script can copy it under
		// the holstered panel. The icon starts with an empty sprite name.
		GameObject holsteredWeaponPanel = Obj("HolsteredWeaponPanel", null);
		HolsteredWeaponPanelScript holsteredWeaponPanelScript = holsteredWeaponPanel.AddComponent<HolsteredWeaponPanelScript>();
		holsteredWeaponPanelScript.sprite = Sprite("HolsteredWeaponIcon", holsteredWeaponPanel, "");
		holsteredWeaponPanelScript.label = Label("HolsteredWeaponAmmo", holsteredWeaponPanel, "");
		Host.MakePrefab(holsteredWeaponPanel);
		weaponParentScript.holsteredWeaponPanelPrefab = holsteredWeaponPanel;

		GameObject emeraldPanel = Obj("EmeraldPanel", hud, 450, 320, 0);
		EmeraldPanelScript emeraldPanelScript = emeraldPanel.AddComponent<EmeraldPanelScript>();
		Sprite("EmeraldIcon", emeraldPanel, "hud_emerald");
		emeraldPanelScript.label = Label("EmeraldsLabel", emeraldPanel, "0");
		// The emerald panel needs the UI camera and a gem prefab for the gems it sends.
		emeraldPanelScript.nguiCamera = uiCamera;
		emeraldPanelScript.emeraldPrefab = EmeraldGem();

		GameObject keyPanel = Obj("KeyPanel", hud, 450, 260, 0);
		KeyPanelScript keyPanelScript = keyPanel.AddComponent<KeyPanelScript>();
		Sprite("KeyIcon", keyPanel, "hud_key");
		keyPanelScript.label = Label("KeysLabel", keyPanel, "0");

		GameObject goalPopup = Obj("GoalPopup", hud, 0, 200, 0);
		AnimationClip goalPopupClip = Clip("GoalPopupZoomIn", 0.5f, WrapMode.Once);
		// The events fire at 0.2 seconds and at the clip's end, 0.5. The clip plays on its own
		// each time the popup is switched on, and the popup starts off.
		goalPopupClip.AddEvent(Event("PlayGoalCompletedClip", 0.2f));
		goalPopupClip.AddEvent(Event("ZoomInAnimFinished", 0.5f));
		Animate(goalPopup, true, goalPopupClip);
		GoalAchievementPopupScript goalPopupScript = goalPopup.AddComponent<GoalAchievementPopupScript>();
		goalPopupScript.director = director;
		goalPopupScript.staticShowTime = 2.0f;
		goalPopupScript.fadeOutTime = 0.5f;
		Sprite("GoalPopupBackground", goalPopup, "hud_goal_popup");
		goalPopupScript.achievementTitleLabel = Label("GoalPopupTitle", goalPopup, "");
		goalPopupScript.achievementDescriptionLabel = Label("GoalPopupDescription", goalPopup, "");
		goalPopup.SetActive(false);

		GameObject notEnoughKeys = Obj("NotEnoughKeysMessage", hud);
		FadeInOutMessagePanelScript notEnoughKeysScript = notEnoughKeys.AddComponent<FadeInOutMessagePanelScript>();
		// One label to fade. It grows from scale 1 to 1.5 over a 0.3-second fade-in, a 1.5-second
		// hold and a 0.5-second fade-out.
		notEnoughKeysScript.widgets = new UIWidget[] { Label("NotEnoughKeysLabel", notEnoughKeys, "YOU NEED A KEY TO OPEN A TREASURE CHEST") };
		notEnoughKeysScript.fadeInTime = 0.3f;
		notEnoughKeysScript.stayTime = 1.5f;
		notEnoughKeysScript.fadeOutTime = 0.5f;
		notEnoughKeysScript.origScale = Vector3.one;
		notEnoughKeysScript.endScale = Vector3.one * 1.5f;
		notEnoughKeysScript.startAlpha = 1.0f;
		notEnoughKeys.SetActive(false);

		// On the UI camera itself, one unit in front, outside the HUD panel.
		GameObject damageOverlay = Obj("DamageOverlay", uiCameraObject, 0, 0, 1);
		damageOverlay.AddComponent<MeshRenderer>();
		Sprite("DamageOverlaySprite", damageOverlay, "hud_damage");
		HudDamageScript hudDamageScript = damageOverlay.AddComponent<HudDamageScript>();
		hudDamageScript.fadeInTime = 0.1f;
		hudDamageScript.stayTime = 0.4f;
		hudDamageScript.fadeOutTime = 0.5f;
		// Only y changes, from 2 to 2.4, while x stays at 4. The position starts at (0, 0, 1), the
		// overlay's own place.
		hudDamageScript.startScale = new Vector3(4, 2, 1);
		hudDamageScript.startPos = new Vector3(0, 0, 1);
		hudDamageScript.finalScale = new Vector3(4, 2.4f, 1);
		hudDamageScript.slideDownTime = 1.0f;
		// Three textures, one for each kind of damage shown.
		hudDamageScript.damageTextures = new Texture[] { Tex("DamageGeneric"), Tex("DamageClaw"), Tex("DamageSlash") };
		damageOverlay.SetActive(false);

		// ---- pause: the button, and the panel with the level's goals, the settings and resume, restart, quit
		GameObject pauseButtonPanel = Obj("PauseButtonPanel", hud);
		PauseButtonScript pauseButtonScript = Obj("PauseButton", pauseButtonPanel).AddComponent<PauseButtonScript>();
		pauseButtonScript.parent = pauseButtonPanel.AddComponent<UIPanel>();
		pauseButtonScript.director = director;
		pauseButtonScript.rightOffset = 60.0f;
		pauseButtonScript.bottomOffset = 60.0f;
		// The sprite sits on the button object itself, so the atlas and name are set by hand, as
		// Sprite would set them.
		pauseButtonScript.sprite = pauseButtonScript.gameObject.AddComponent<UISprite>();
		pauseButtonScript.sprite.atlas = hudAtlas;
		pauseButtonScript.sprite.spriteName = "hud_pause_button";

		// Pushed 100 toward the UI camera.
		GameObject pausePanel = Obj("PausePanel", hud, 0, 0, -100);
		PausePanelScript pausePanelScript = pausePanel.AddComponent<PausePanelScript>();
		pausePanelScript.fadeTime = 0.3f;
		Sprite("PauseBackground", pausePanel, "hud_panel_background");
		Label("PauseTitle", pausePanel, "PAUSED");
		GameObject pauseGoals = Obj("PauseGoals", pausePanel);
		pausePanelScript.goalStatusScripts = new GoalStatusScript[3];
		for (int i = 0; i < 3; i++)
		{
			// GoalCard places cards at y = 120 - i * 120, so the three sit at 120, 0 and -120.
			pausePanelScript.goalStatusScripts[i] = GoalCard("PauseGoal" + i, pauseGoals, i);
		}
		GoalStatusLevelLabelScript pauseLevelLabel = Obj("PauseLevel", pausePanel).AddComponent<GoalStatusLevelLabelScript>();
		pauseLevelLabel.label = Label("PauseLevelLabel", pauseLevelLabel.gameObject, "");
		// Shown only when there are no goals. This label sits on the pause panel, beside the goal
		// cards, not among them.
		pauseLevelLabel.noGoalsCurrentlyAvailableLabel = Label("PauseNoGoalsLabel", pausePanel, "NO GOALS CURRENTLY AVAILABLE");
		pauseLevelLabel.noGoalsCurrentlyAvailableLabel.gameObject.SetActive(false);
		pauseLevelLabel.GoalsDisplayParent = pauseGoals;
		pauseButtonScript.goalStatusLevelLabelScript = pauseLevelLabel;

		ResumeButtonScript resumeButton = Obj("ResumeButton", pausePanel).AddComponent<ResumeButtonScript>();
		resumeButton.director = director;
		Label("ResumeLabel", resumeButton.gameObject, "RESUME");
		RestartButtonScript restartButton = Obj("RestartButton", pausePanel).AddComponent<RestartButtonScript>();
		restartButton.director = director;
		Label("RestartLabel", restartButton.gameObject, "RESTART");
		QuitButtonScript quitButton = Obj("QuitButton", pausePanel).AddComponent<QuitButtonScript>();
		quitButton.director = director;
		Label("QuitLabel", quitButton.gameObject, "QUIT");
		// Each toggle names the setting it stores, SFX or MUSIC. It starts by showing its off
		// sprite and text.
		Toggle("PauseSfxToggle", pausePanel, "SFX", "hud_sfx_on", "SFX ON", "hud_sfx_off", "SFX OFF");
		Toggle("PauseMusicToggle", pausePanel, "MUSIC", "hud_music_on", "MUSIC ON", "hud_music_off", "MUSIC OFF");
		pausePanel.SetActive(false);

		// ---- game over: the screen fades to black, then the menu loads with the run's tally
		GameObject levelLoading = Obj("GameLevelLoading", null);
		LevelLoadingScript levelLoadingScript = levelLoading.AddComponent<LevelLoadingScript>();
		levelLoadingScript.UIRoot = uiRootObject;
		levelLoadingScript.loadingIndicator = Obj("GameLoadingIndicator", levelLoading);
		levelLoading.SetActive(false);
		quitButton.levelLoadingScript = levelLoadingScript;
		// A black plane at the scene root, switched off, that the quit button can show.
		quitButton.blackPlane = Obj("QuitBlackPlane", null);
		quitButton.blackPlane.AddComponent<MeshRenderer>();
		quitButton.blackPlane.SetActive(false);

		// Pushed 200 toward the camera, in front of the pause panel's 100.
		GameObject gameOverPanel = Obj("GameOverPanel", hud, 0, 0, -200);
		GameOverPanelScript gameOverPanelScript = gameOverPanel.AddComponent<GameOverPanelScript>();
		gameOverPanelScript.director = director;
		gameOverPanelScript.levelLoadingScript = levelLoadingScript;
		gameOverPanelScript.background = Sprite("GameOverBackground", gameOverPanel, "hud_black");
		// The background is the only widget, fading to full alpha over 1 second and then holding
		// black for 0.5 seconds.
		gameOverPanelScript.widgets = new UIWidget[] { gameOverPanelScript.background };
		gameOverPanelScript.targetAlpha = 1.0f;
		gameOverPanelScript.fadeTime = 1.0f;
		gameOverPanelScript.blackStayTime = 0.5f;
		gameOverPanel.SetActive(false);

		// ---- the HUD's obtained-item animations
		director.hudObtainKey = Obtained("HudObtainKey", hud, "hud_obtained_key");
		director.hudObtainSword = Obtained("HudObtainSword", hud, "hud_obtained_sword");
		director.hudObtainLightningRod = Obtained("HudObtainLightningRod", hud, "hud_obtained_lightning_rod");

		// ---- the tutorial: texts, the hand, and its own spawner for urns and chests
		TutorialUIItemScript tutorialLabel = Obj("TutorialText", hud, 0, 100, 0).AddComponent<TutorialUIItemScript>();
		tutorialLabel.label = Label("TutorialLabel", tutorialLabel.gameObject, "");
		// The label is also the widget that fades.
		tutorialLabel.widget = tutorialLabel.label;
		tutorialLabel.FadeInTime = 0.5f;
		tutorialLabel.FadeOutTime = 0.5f;
		tutorialLabel.gameObject.SetActive(false);
		UISprite tutorialBlockingPlane = Sprite("TutorialBlockingPlane", hud, "hud_tutorial_blocking_plane");
		tutorialBlockingPlane.gameObject.SetActive(false);
		GameObject tutorialHand = Obj("TutorialHand", hud);
		// Six clips, with Tutorial_SideUP first and so the default. None plays by itself.
		Animate(tutorialHand, false, Clip("Tutorial_SideUP", 0.5f, WrapMode.Once), Clip("Tutorial_SideAction", 1.0f, WrapMode.Once),
			Clip("Tutorial_SideDown", 0.5f, WrapMode.Once), Clip("Tutorial_CenterUp", 0.5f, WrapMode.Once),
			Clip("Tutorial_CenterAction", 1.0f, WrapMode.Once), Clip("Tutorial_CenterDown", 0.5f, WrapMode.Once));
		Sprite("TutorialHandSprite", tutorialHand, "hud_tutorial_hand");
		TutorialMeshAnimationScript tutorialHandScript = tutorialHand.AddComponent<TutorialMeshAnimationScript>();
		tutorialHandScript.state = TutorialMeshAnimationScript.TutorialMeshState.NONE;
		tutorialHandScript.animSpeed = 1.0f;
		// The hand moves to (-500, -200) for the left side, (500, -200) for the right, and (0,
		// -200) for fire.
		tutorialHandScript.leftHandTutorialHandPos = new Vector3(-500, -200, 0);
		tutorialHandScript.rightTutorialHandPos = new Vector3(500, -200, 0);
		tutorialHandScript.fireTutorialHandPos = new Vector3(0, -200, 0);
		tutorialHand.SetActive(false);
		GameObject tutorial = Obj("Tutorial", null);
		TutorialScript tutorialScript = tutorial.AddComponent<TutorialScript>();
		tutorialScript.tutorialLabel = tutorialLabel;
		// The only tutorial bar is the text item.
		tutorialScript.tutorialBars = new TutorialUIItemScript[] { tutorialLabel };
		tutorialScript.tutorialHandScript = tutorialHandScript;
		tutorialScript.tutorialBlockingPlane = tutorialBlockingPlane;
		// A spawner 40 ahead at the scene root, apart from SpawnPoints and not in the director's
		// spawners array.
		tutorialScript.objectSpawnScript = Obj("TutorialSpawner", null, 0, 0, 40).AddComponent<ObjectSpawnScript>();
		tutorialScript.urnSpawnLeftRightVariance = 0.4f;
		tutorialScript.introTextsShowTime = 3.0f;
		tutorialScript.finishedStateShowTime = 3.0f;
		tutorialScript.ItemSpawnTime = 4.0f;
		tutorial.SetActive(false);

		// ---- the prefabs the pools copy
		director.keyPrefab = Pickup<KeyScript>("KeyPickup");
		KeyScript key = director.keyPrefab.GetComponent<KeyScript>();
		// Pickup names its children NAME plus Item and NAME plus BasePlate, so these lookups find
		// them.
		key.key = director.keyPrefab.transform.Find("KeyPickupItem").gameObject;
		key.basePlate = director.keyPrefab.transform.Find("KeyPickupBasePlate").gameObject;
		key.rotationPeriod = 2.0f;
		key.vertOffsetPeriod = 1.0f;
		key.vertOffsetAmt = 0.2f;
		key.basePlateScaleAmt = 0.5f;
		key.basePlateMinScale = 0.5f;

		director.urnPrefab = Pickup<UrnScript>("Urn");
		UrnScript urn = director.urnPrefab.GetComponent<UrnScript>();
		urn.basePlate = director.urnPrefab.transform.Find("UrnBasePlate").gameObject;
		// The urn's emerald counts to choose from, with a smaller set in numEmeraldsFreemium. It
		// yields one key at a probability of 0.15.
		urn.numEmeralds = new int[] { 5, 10 };
		urn.numEmeraldsFreemium = new int[] { 2, 3, 5 };
		urn.numKeys = new int[] { 1 };
		urn.keyProbability = 0.15f;

		director.treasureChestPrefab = Pickup<TreasureChestScript>("TreasureChest");
		TreasureChestScript chest = director.treasureChestPrefab.GetComponent<TreasureChestScript>();
		chest.basePlate = director.treasureChestPrefab.transform.Find("TreasureChestBasePlate").gameObject;
		chest.basePlateScaleAmt = 0.5f;
		chest.basePlateMinScale = 0.5f;
		chest.basePlateScalePeriod = 1.0f;

		director.swordPrefab = WeaponPickup("SwordPickup", WeaponPickupScript.Type.SWORD);
		// The rod moves itself, so it lies in the scene, not in a terrain piece: 400 ahead, inside
		// SUN TEMPLE's halls, in their middle, off the player's path.
		Object.Instantiate(WeaponPickup("LightningRodPickup", WeaponPickupScript.Type.LIGHTNING_STAFF), new Vector3(-2.5f, 0, 400), Quaternion.identity);

		// Identifiers 0 to 3 give Mummy01 to Mummy04, with health 2, 3, 2 and 4.
		director.mummyPrefabs = new GameObject[] { Mummy(0, 2.0f), Mummy(1, 3.0f), Mummy(2, 2.0f), Mummy(3, 4.0f) };
		director.mummyHitParticlePrefabs = new GameObject[] { HitParticles("MummyHitDust"), HitParticles("MummyHitBandages") };
		// The log stuns, the wall is a wall and the spike trap is fatal.
		director.debrisPrefabs = new GameObject[] { Debris("FallenLog", false, true, false), Debris("StoneWall", true, false, false), Debris("SpikeTrap", false, false, true) };
		// One probability per debris prefab, by index. The trap appears half as often.
		director.individualDebrisProbabilites = new float[] { 1.0f, 1.0f, 0.5f };
		director.plantPrefabs = new GameObject[] { Plant("DesertShrub"), Plant("PalmSapling") };

		// Terrain pieces: 10 wide and 20 deep outside, three abreast; the temple's entrance spans the
		// level, and its halls and exit come one at a time, in line. A hall is 4 deep, so the next is
		// spawned 2 on (4 with BOOTS), and one always falls in the last 5 before the next level,
		// where the exit takes its place.
		GameObject dunes = TerrainPiece("DunesPiece", 10, 20);
		GameObject ruins = TerrainPiece("RuinsPiece", 10, 20);
		// A trigger pillar 4 right of the ruins piece's centre, tagged as an obstacle and marked
		// as a wall. The piece's own spawner sits at x -3.
		GameObject ruinsWall = Obj("RuinsPillar", ruins, 4, 0, 0);
		ruinsWall.tag = "obstacle";
		Box(ruinsWall, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		ruinsWall.AddComponent<ObstacleScript>().isWall = true;
		Obj("RuinsSpawner", ruins, -3, 0, 0).AddComponent<ObjectSpawnScript>();
		GameObject oasis = TerrainPiece("OasisPiece", 10, 20);
		// 30 wide, the width of three pieces abreast.
		GameObject templeIntro = TerrainPiece("TempleEntrance", 30, 20);
		// The entrance marker is at the entrance piece's own origin.
		templeIntro.GetComponent<TerrainPrefabScript>().templeEntranceMarker = Obj("TempleEntranceMarker", templeIntro, 0, 0, 0);
		GameObject templeEnd = TerrainPiece("TempleExit", 10, 20);
		GameObject templeHall = TerrainPiece("TempleHall", 10, 4);

		// The outdoor and foggy levels draw from two pieces each. A temple level draws only halls,
		// with the entrance and exit passed apart.
		GameObject[] outdoors = { dunes, ruins };
		GameObject[] foggy = { dunes, oasis };
		GameObject[] temple = { templeHall };
		// Eight levels totalling 1500: four of 150, three of 200 and one of 300. Mummy probability
		// climbs from 0.25 to 0.45. Only the INTERIOR levels get an entrance and an exit.
		director.levelData = new DirectorScript.LevelData[] {
			Level("DESERT DUNES", 150, DirectorScript.LevelType.BASELINE, outdoors, null, null, 0.25f),
			Level("MISTY OASIS", 150, DirectorScript.LevelType.FOG, foggy, null, null, 0.3f),
			Level("SUN TEMPLE", 150, DirectorScript.LevelType.INTERIOR, temple, templeIntro, templeEnd, 0.3f),
			Level("SANDSTORM FLATS", 150, DirectorScript.LevelType.SANDSTORM, outdoors, null, null, 0.35f),
			Level("VALLEY OF KINGS", 200, DirectorScript.LevelType.BASELINE, outdoors, null, null, 0.35f),
			Level("FOG MARSH", 200, DirectorScript.LevelType.FOG, foggy, null, null, 0.4f),
			Level("MOON TEMPLE", 200, DirectorScript.LevelType.INTERIOR, temple, templeIntro, templeEnd, 0.4f),
			Level("GREAT SANDSTORM", 300, DirectorScript.LevelType.SANDSTORM, outdoors, null, null, 0.45f) };

		// ---- the director's references and sounds
		director.objectSpawnSources = spawners;
		director.uiRoot = uiRoot;
		director.nguiCamera = uiCamera;
		director.levelTerrainSpawnControllerScript = terrainScript;
		director.distancePanelScript = distancePanelScript;
		director.tutorialScript = tutorialScript;
		director.playerScript = playerScript;
		director.weaponParentScript = weaponParentScript;
		director.emeraldPanelScript = emeraldPanelScript;
		director.keyPanelScript = keyPanelScript;
		director.killsPanelScript = killsPanelScript;
		director.ammoPanelScript = ammoPanelScript;
		director.gameOverPanelScript = gameOverPanelScript;
		director.pausePanelScript = pausePanelScript;
		director.pauseButtonScript = pauseButtonScript;
		director.hudDamageScript = hudDamageScript;
		director.goalAchievementPopupScript = goalPopupScript;
		director.treasureChestNotEnoughKeysScript = notEnoughKeysScript;

		// 3 seconds, the same as the intro clips.
		director.gameStartAudioClip = SceneParts.Sound("GameStartRumble", 3.0f);
		director.goalPopupAppearClip = SceneParts.Sound("GoalPopupAppear", 0.5f);
		director.goalCompletedClip = SceneParts.Sound("GoalCompleted", 0.8f);
		director.sfxGoalAchievement = SceneParts.Sound("BestDistanceBeaten", 1.0f);
		director.urnBreakClip = SceneParts.Sound("UrnBreak", 0.5f);
		director.urnBreakKeyClip = SceneParts.Sound("UrnBreakKey", 0.6f);
		director.treasureChestOpenClip = SceneParts.Sound("TreasureChestOpen", 0.8f);
		director.treasureChestLockedClip = SceneParts.Sound("TreasureChestLocked", 0.4f);
		director.swordCollectClip = SceneParts.Sound("SwordCollect", 0.6f);
		director.lightningStaffCollectClip = SceneParts.Sound("LightningStaffCollect", 0.6f);
		director.mummyKillPlayerClip = SceneParts.Sound("MummyKillPlayer", 1.5f);
		// Attack, hit and hurt sounds come in pairs of two.
		director.mummyAttackClips = new AudioClip[] { SceneParts.Sound("MummyAttack0", 1.0f), SceneParts.Sound("MummyAttack1", 1.2f) };
		director.mummyHitClips = new AudioClip[] { SceneParts.Sound("MummyHit0", 0.3f), SceneParts.Sound("MummyHit1", 0.3f) };
		director.playerDamageClips = new AudioClip[] { SceneParts.Sound("PlayerHurt0", 0.5f), SceneParts.Sound("PlayerHurt1", 0.5f) };
		// Each call makes one clip per weapon for that action.
		director.weaponDrawClips = WeaponSounds("Draw");
		director.weaponFireClips = WeaponSounds("Fire");
		director.weaponReloadClips = WeaponSounds("Reload");
		director.weaponHolsterClips = WeaponSounds("Holster");
	}

	// ---- small builders

	static GameObject Obj(string name, GameObject parent)
	{
		// Placed at the parent's origin, or at the world origin if there is no parent.
		return Obj(name, parent, 0, 0, 0);
	}

	/// <summary>
	/// Unity keeps the world position when a parent is set, so the local position and scale are set
	/// after parenting. That makes x, y and z relative to the parent. With a null parent, local and
	/// world are the same.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// Every box made here is a trigger, with its centre in the object's local space.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = true;
		return box;
	}

	/// <summary>
	/// An NGUI label on a new child at the parent's origin.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Uses hudAtlas, which is null until Build sets it.
	/// </summary>
	static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
		sprite.atlas = hudAtlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// One per weapon, in WeaponParentScript.Weapons order.
	static AudioClip[] WeaponSounds(string what)
	{
		// Takes every enum name except the last, making names.Length - 1 clips. Each clip is named
		// after the weapon plus the action, for example Pistol plus Fire, and lasts 0.4 seconds.
		string[] names = System.Enum.GetNames(typeof(WeaponParentScript.Weapons));
		AudioClip[] clips = new AudioClip[names.Length - 1];
		for (int i = 0; i < clips.Length; i++)
		{
			clips[i] = SceneParts.Sound(names[i] + what, 0.4f);
		}
		return clips;
	}

	static Texture Tex(string name)
	{
		// A blank texture that carries only a name.
		Texture2D texture = new Texture2D();
		texture.name = name;
		return texture;
	}

	/// <summary>
	/// A clip that has only a name, a length and a wrap mode.
	/// </summary>
	static AnimationClip Clip(string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		return clip;
	}

	/// <summary>
	/// At the given time, Unity calls the named method on the scripts of the object the clip plays
	/// on.
	/// </summary>
	static AnimationEvent Event(string functionName, float time)
	{
		AnimationEvent animationEvent = new AnimationEvent();
		animationEvent.functionName = functionName;
		animationEvent.time = time;
		return animationEvent;
	}

	// The first clip is the default one.
	static Animation Animate(GameObject go, bool playAutomatically, params AnimationClip[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (AnimationClip clip in clips)
		{
			anim.AddClip(clip, clip.name);
		}
		anim.clip = clips[0];
		anim.playAutomatically = playAutomatically;
		return anim;
	}

	/// <summary>
	/// A one-shot burst, 0.3 seconds long with particles that live 0.5 seconds, that does not start
	/// on awake. The GameObject is returned, not the component.
	/// </summary>
	static GameObject Particles(string name, GameObject parent)
	{
		ParticleSystem particles = Obj(name, parent).AddComponent<ParticleSystem>();
		particles.playOnAwake = false;
		particles.loop = false;
		particles.duration = 0.3f;
		particles.startLifetime = 0.5f;
		return particles.gameObject;
	}

	/// <summary>
	/// A dark light half a unit in front of the parent. LightScript is given a max intensity of 2
	/// and a falloff multiplier of 0.2.
	/// </summary>
	static LightScript Flash(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, 0, 0, 0.5f);
		go.AddComponent<Light>().intensity = 0.0f;
		LightScript lightScript = go.AddComponent<LightScript>();
		lightScript.maxIntensity = 2.0f;
		lightScript.intensityFalloffMultiplier = 0.2f;
		return lightScript;
	}

	/// <summary>
	/// The clip is the source's name plus Loop, 10 seconds long and looping, with a max volume of
	/// 0.6.
	/// </summary>
	static DirectorScript.EnviromentAudioSource EnvAudio(string name, GameObject parent)
	{
		DirectorScript.EnviromentAudioSource source = new DirectorScript.EnviromentAudioSource();
		source.audioSource = Obj(name, parent).AddComponent<AudioSource>();
		source.audioSource.clip = SceneParts.Sound(name + "Loop", 10.0f);
		source.audioSource.loop = true;
		source.maxVolume = 0.6f;
		return source;
	}

	// EnviromentProperties has only a copy constructor: like Unity's serializer, make the first
	// without running one, then set its values.
	static LevelTerrainSpawnControllerScript.EnviromentProperties EnvProperties(float baseScroll, float secondScroll, float layerMultiplier, float fogAmt)
	{
		LevelTerrainSpawnControllerScript.EnviromentProperties properties = (LevelTerrainSpawnControllerScript.EnviromentProperties)
			System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(LevelTerrainSpawnControllerScript.EnviromentProperties));
		properties.BaseTexScrollSpeedX = baseScroll;
		properties.SecondTexScrollSpeedX = secondScroll;
		properties.LayerMultiplier = layerMultiplier;
		properties.SandBaseScrollSpeedX = baseScroll * 2.0f;
		properties.SandSecondTexScrollSpeedX = secondScroll * 2.0f;
		properties.SandLayerMultiplier = layerMultiplier;
		properties.environmentFogAmt = fogAmt;
		return properties;
	}

	/// <summary>
	/// Clips are named after the weapon type plus the clip, for example Pistol plus Fire. Walk
	/// clips last 1 second and loop, and the others last 0.3 seconds and play once. walkingAnimIdx
	/// is the last index, so Walk must come last, and the first clip becomes the default. The
	/// weapon object starts off.
	/// </summary>
	static T Weapon<T>(GameObject parent, WeaponParentScript.Weapons type, string[] clipNames, float damage, float fireTime, WeaponParentScript weaponParentScript, WeaponColliderScript weaponColliderScript) where T : WeaponScript
	{
		GameObject go = Obj(type.ToString(), parent);
		AnimationClip[] clips = new AnimationClip[clipNames.Length];
		for (int i = 0; i < clipNames.Length; i++)
		{
			bool walk = clipNames[i] == "Walk";
			clips[i] = Clip(type + clipNames[i], walk ? 1.0f : 0.3f, walk ? WrapMode.Loop : WrapMode.Once);
		}
		Animate(go, false, clips);
		T weapon = go.AddComponent<T>();
		weapon.weaponType = type;
		weapon.weaponParentScript = weaponParentScript;
		weapon.weaponCollider = weaponColliderScript;
		weapon.walkingAnimIdx = clipNames.Length - 1;
		weapon.blendTime = 0.1f;
		weapon.DamageDelt = damage;
		weapon.HitPercentage = 1.0f;
		weapon.FireTime = fireTime;
		weapon.fireParticleDelay = 0.05f;
		weapon.TiltDownAngle = 40.0f;
		weapon.MoveDownAmount = -0.5f;
		weapon.TiltDownTime = 0.3f;
		weapon.StayDownTime = 0.5f;
		weapon.TiltUpTime = 0.3f;
		go.SetActive(false);
		return weapon;
	}

	/// <summary>
	/// goalNumber sets both the card's index among the level's goals and its height.
	/// </summary>
	static GoalStatusScript GoalCard(string name, GameObject parent, int goalNumber)
	{
		GameObject card = Obj(name, parent, 0, 120 - goalNumber * 120, 0);
		Animate(card, false, Clip("GoalDisplayFlipAnim", 0.5f, WrapMode.Once), Clip("GoalDisplayCompletedAnim", 0.8f, WrapMode.Once));
		GoalStatusScript goal = card.AddComponent<GoalStatusScript>();
		goal.levelGoalNumber = goalNumber;
		goal.title = Label(name + "Title", card, "");
		goal.description = Label(name + "Description", card, "");
		goal.progressLabel = Label(name + "Progress", card, "");
		goal.progressSlider = Obj(name + "Bar", card).AddComponent<UISlider>();
		goal.completedSprite = Sprite(name + "Completed", card, "hud_goal_completed");
		goal.unlockPriceIcon = Sprite(name + "UnlockPrice", card, "hud_goal_unlock_price");
		goal.progressIncreaseSpeed = 1.0f;
		goal.NotCompletedDelay = 0.5f;
		return goal;
	}

	/// <summary>
	/// Shows the off state until the toggle script sets itself.
	/// </summary>
	static void Toggle(string name, GameObject parent, string pref, string onSprite, string onText, string offSprite, string offText)
	{
		SettingsToggleButtonScript toggle = Obj(name, parent).AddComponent<SettingsToggleButtonScript>();
		toggle.playerPrefName = pref;
		toggle.enabledSpriteName = onSprite;
		toggle.enabledText = onText;
		toggle.disabledSpriteName = offSprite;
		toggle.disabledText = offText;
		toggle.sprite = Sprite(name + "Icon", toggle.gameObject, offSprite);
		toggle.text = Label(name + "Label", toggle.gameObject, offText);
	}

	/// <summary>
	/// Each one plays its clip by itself when switched on, and starts off.
	/// </summary>
	static GameObject Obtained(string name, GameObject parent, string spriteName)
	{
		GameObject go = Obj(name, parent, 0, -100, 0);
		Animate(go, true, Clip(name + "Anim", 1.0f, WrapMode.Once));
		Sprite(name + "Icon", go, spriteName);
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// A gem with a trail, made once at the scene root and turned into a prefab for the emerald
	/// panel.
	/// </summary>
	static GameObject EmeraldGem()
	{
		GameObject gem = Obj("EmeraldGem", null);
		gem.AddComponent<MeshRenderer>();
		EmeraldScript emerald = gem.AddComponent<EmeraldScript>();
		emerald.tr = gem.AddComponent<TrailRenderer>();
		emerald.EmeraldTrailTime = 0.2f;
		emerald.MoveSpeed = 2.0f;
		emerald.initialAngularVelocity = new Vector3(0, 5, 0);
		Host.MakePrefab(gem);
		return gem;
	}

	// A pickup that bobs over a base plate: NAME with children NAMEItem and NAMEBasePlate.
	static GameObject Pickup<T>(string name) where T : MonoBehaviour
	{
		GameObject go = Obj(name, null);
		Box(go, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 1));
		Obj(name + "Item", go).AddComponent<MeshRenderer>();
		Obj(name + "BasePlate", go).AddComponent<MeshRenderer>();
		go.AddComponent<T>();
		Host.MakePrefab(go);
		return go;
	}

	/// <summary>
	/// The Item child goes into the sword field for both the sword and the rod.
	/// </summary>
	static GameObject WeaponPickup(string name, WeaponPickupScript.Type type)
	{
		GameObject go = Pickup<WeaponPickupScript>(name);
		WeaponPickupScript pickup = go.GetComponent<WeaponPickupScript>();
		pickup.type = type;
		pickup.sword = go.transform.Find(name + "Item").gameObject;
		pickup.basePlate = go.transform.Find(name + "BasePlate").gameObject;
		pickup.rotationPeriod = 2.0f;
		pickup.vertOffsetAmt = 0.2f;
		pickup.vertOffsetPeriod = 1.0f;
		pickup.basePlateScaleAmt = 0.5f;
		pickup.basePlateMinScale = 0.5f;
		return go;
	}

	// A mummy: the body it is shot and touched by, an attack box in front that its rigid body
	// hears, the animated mesh with glowing eyes, a shadow,
	// and the death mummy that takes the camera when it kills the player.
	static GameObject Mummy(int identifier, float health)
	{
		string prefix = "Mummy0" + (identifier + 1);
		GameObject mummy = Obj(prefix, null);
		mummy.tag = "mummy";
		mummy.AddComponent<Rigidbody>().isKinematic = true;
		Box(mummy, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		// The root loops its stride. The mesh holds the other clips, with walk first and so its
		// default.
		Animate(mummy, false, Clip(prefix + "Stride", 1.0f, WrapMode.Loop));

		GameObject mesh = Obj(prefix + "Mesh", mummy);
		AnimationClip spawn = Clip(prefix + "Spawn", 1.5f, WrapMode.Once);
		AnimationClip walk = Clip(prefix + "Walk", 1.0f, WrapMode.Loop);
		AnimationClip hit = Clip(prefix + "Hit", 0.4f, WrapMode.Once);
		AnimationClip death = Clip(prefix + "Death", 1.0f, WrapMode.Once);
		AnimationClip knockBackDeath = Clip(prefix + "KnockBackDeath", 1.0f, WrapMode.Once);
		AnimationClip attack = Clip(prefix + "Attack", 0.8f, WrapMode.Once);
		AnimationClip idle = Clip(prefix + "Idle", 1.0f, WrapMode.Loop);
		Animation meshAnim = Animate(mesh, false, walk, spawn, hit, death, knockBackDeath, attack, idle);
		GameObject eyes = Obj(prefix + "GlowingEyes", mesh, 0, 1.7f, -0.3f);
		eyes.AddComponent<MeshRenderer>();
		eyes.AddComponent<MummyGlowingEyeScript>();

		GameObject attackBox = Obj(prefix + "AttackBox", mummy);
		// It reaches 4.5 in front: the hit it starts lands hitLeanDelay later, 2 nearer at the
		// runner's speed, before the body meets the player and kills.
		Box(attackBox, new Vector3(0, 1, -2.5f), new Vector3(1.5f, 2, 4));

		GameObject shadow = Obj(prefix + "Shadow", mummy);
		shadow.AddComponent<MeshRenderer>();

		GameObject deathMummy = Obj(prefix + "DeathMummy", mummy);
		// The clip holds its last pose once finished, and plays each time the death mummy is
		// switched on. Game over comes at 1.5 seconds, within the 2-second clip.
		Animate(deathMummy, true, Clip(prefix + "KillPlayer", 2.0f, WrapMode.ClampForever));
		deathMummy.AddComponent<AudioSource>().playOnAwake = false;
		deathMummy.AddComponent<KillMummyScript>().animationGameOverTime = 1.5f;
		// At the death mummy's eye height of 1.7, 1.2 in front.
		GameObject deathCamera = Obj(prefix + "DeathCamera", deathMummy, 0, 1.7f, -1.2f);
		deathMummy.SetActive(false);

		MummyScript mummyScript = mummy.AddComponent<MummyScript>();
		mummyScript.MummyIdentifier = identifier;
		mummyScript.fullHealth = health;
		mummyScript.MaxTranslation = 1.0f;
		mummyScript.mummy03TranslationSpeed = 2.0f;
		mummyScript.zSpeedMultiplier = 1.0f;
		mummyScript.hitPlayerDistance = 4.0f;
		mummyScript.hitLeanDelay = 0.2f;
		mummyScript.stunTime = 0.5f;
		mummyScript.mummyKillDistance = 1.0f;
		mummyScript.minInitalSpawnAnimDelay = 0.0f;
		mummyScript.maxInitalSpawnAnimDelay = 0.5f;
		mummyScript.spawnSpawnAnimationPercentage = 0.5f;
		mummyScript.missingAnimDelay = 0.5f;
		mummyScript.mummyAnim = meshAnim;
		mummyScript.spawnAnim = spawn;
		mummyScript.walkAnim = walk;
		mummyScript.hitAnim = hit;
		mummyScript.deathAnim = death;
		mummyScript.knockBackDeathAnim = knockBackDeath;
		mummyScript.attackAnim = attack;
		mummyScript.idleAnim = idle;
		mummyScript.deathMummyAnimationObject = deathMummy;
		mummyScript.deathMummyDeathCameraTransform = deathCamera.transform;
		mummyScript.shadowPlane = shadow;
		mummyScript.attackAnimationBox = attackBox;
		// The same attack box also serves as the weapon aim target.
		mummyScript.InWeaponAim = attackBox;
		Host.MakePrefab(mummy);
		return mummy;
	}

	static GameObject HitParticles(string name)
	{
		GameObject go = Particles(name, null);
		go.AddComponent<ParticleReturnToPoolScript>();
		Host.MakePrefab(go);
		return go;
	}

	static GameObject Debris(string name, bool isWall, bool isStun, bool isFatal)
	{
		GameObject go = Obj(name, null);
		go.tag = "obstacle";
		// A trap is wider than the player (1.5), so it is met off centre too, where it stuns.
		Box(go, new Vector3(0, 0.5f, 0), new Vector3(isWall || isFatal ? 2.0f : 1.5f, 1, 1));
		go.AddComponent<MeshRenderer>();
		ObstacleScript obstacle = go.AddComponent<ObstacleScript>();
		obstacle.isWall = isWall;
		obstacle.isStun = isStun;
		obstacle.isFatal = isFatal;
		// Only the fatal trap can also stun.
		obstacle.CanBeStun = isFatal;
		Host.MakePrefab(go);
		return go;
	}

	static GameObject Plant(string name)
	{
		GameObject go = Obj(name, null);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<PlantScript>();
		Host.MakePrefab(go);
		return go;
	}

	// minPoint is the near left corner (larger z), maxPoint the far right one, as the pieces'
	// script reads them.
	static GameObject TerrainPiece(string name, float width, float depth)
	{
		GameObject go = Obj(name, null);
		go.AddComponent<MeshRenderer>();
		TerrainPrefabScript piece = go.AddComponent<TerrainPrefabScript>();
		piece.minPoint = Obj(name + "Min", go, -width / 2, 0, depth / 2);
		piece.maxPoint = Obj(name + "Max", go, width / 2, 0, -depth / 2);
		Host.MakePrefab(go);
		return go;
	}

	static DirectorScript.LevelData Level(string name, float distance, DirectorScript.LevelType type, GameObject[] pieces, GameObject templeIntro, GameObject templeEnd, float mummyProbability)
	{
		DirectorScript.LevelData level = new DirectorScript.LevelData();
		level.levelName = name;
		level.levelDistance = distance;
		level.levelType = type;
		level.levelTerrainPrefabs = pieces;
		level.TempleIntroPrefab = templeIntro;
		level.TempleEndPrefab = templeEnd;
		// Four entries, as many as director.mummyPrefabs. The other spawn chances are the same for
		// every level, which differ only in name, distance, type, pieces and mummyProbability.
		level.mummyProbabilites = new float[] { 1.0f, 0.5f, 0.5f, 0.25f };
		level.mummyProbability = mummyProbability;
		level.mummylevelProbabilityWeight = 0.01f;
		level.urnProbability = 0.15f;
		level.keyProabality = 0.05f;
		level.treasureChestProbability = 0.1f;
		level.tripObstacleProbability = 0.1f;
		level.plantProbability = 0.1f;
		return level;
	}
}
