/*
 * Drives the player's camera rig: it plays the intro and fades the tutorial blocking plane, turns
 * touch or tilt input into director.strafeAmt each frame, leans the view with spring-damped
 * amounts that ApplyHitLean disturbs when a mummy stuns the player, blends fog during the intro,
 * and shakes the camera as an earthquake. StartIntroAnimation comes first, then StartGameplay
 * starts the run and reloads the control scheme. Update rebuilds strafeAmt from zero every frame,
 * so other scripts read the value it leaves there.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {

	public DirectorScript director;
	public GameObject EnviromentObjectsParent;

	bool externalInterfaceAvailable;
	
	/// <summary>
	/// Divisor of screen width for touch edges: with width 1000 and value 4, touches left of 250
	/// add strafe, right of 750 subtract it, and those between fire.
	/// </summary>
	public int TouchScreenEdgeWidthFraction;
	public float TouchStrafeAmt;

	public IntroTempleScript introTemple;
	public float earthQuakeAmt;
	public float OrigQuakeFadeOutTime;
	private float quakeFadeOutTime;
	public float quakeMoveDirTimeMaxOrig;
	public float quakeMoveDirTimeMinOrig;
	private float quakeMoveDirTime;
	private Vector3 quakeMoveDirection;
	private Vector3 avgQuakeMoveDirection;
	
	private float leanAmt;
	private float forwardLeanAmt;
	private float stunTime;
	
	public float StunLeanTime;
	public float minStunLean;
	public float maxStunLean;
	public float maxForwardStunLean;
	public float minForwardStunLean;
	
	public ControlCheckboxScript.CONTROL_SCHEME controlScheme;
	
	public float collisionStrafeAmt;
	
	public float LeanRotationAmount;
	public float maxRegularLeanAmt;
	public float regularSpringStrength;
	public float maxRegularSpringAction;
	
	public float forwardRegularSpringStrength;
	public float maxForwardRegularSpringAction;
		
	public float stunSpringStrength;
	public float maxStunSpringAction;
	
	public float stunForwardSpringStrength;
	public float maxStunForwardSpringAction;
	/// <summary>
	/// Alpha of the tutorial blocking plane, counting down from 1 by elapsed seconds.
	/// </summary>
	float templeBlockingPlaneFade;

	//fog animating
	public float startFogDensity;
	public Color startFogColor;

	/// <summary>
	/// Tilt vector set from outside; only x is used, divided by 3.
	/// </summary>
	Vector3 setStrafeAmt;

	/// <summary>
	/// Finger claimed as the stick; -1 means none.
	/// </summary>
	int stickControlTouchId = -1;
	Vector2 stickControlTouchDownPos;

	/// <summary>
	/// Initialises the tutorial if it is inactive; the intro, plane and start sound only play when
	/// the tutorial is not waiting for game start.
	/// </summary>
	public void StartIntroAnimation()
	{
		if (!director.tutorialScript.gameObject.activeSelf)
		{
			director.tutorialScript.Init();
		}
		if (director.tutorialScript.GetState() != TutorialScript.TutorialState.WAITING_FOR_GAME_START)
		{
			templeBlockingPlaneFade = 1.0f;
			director.tutorialScript.tutorialBlockingPlane.gameObject.SetActive(true);
			animation.Play();
			introTemple.animation.Play();
			director.gameplayAudioSource.PlayOneShot(director.gameStartAudioClip,director.musicEnabledVolume);
		}
	}

	/// <summary>
	/// Resumes both run animations at normal speed, clears any stun and reloads the control scheme.
	/// </summary>
	public void StartGameplay()
	{
		gameObject.animation.Play("MainViewRunAnim");
		gameObject.animation["MainViewRunAnim"].speed = 1.0f;
		EnviromentObjectsParent.animation["EnviromentAnim"].speed = 1.0f;
		stunTime = 0.0f;
		director.StartGame();
		UpdateControlScheme();
	}

	/// <summary>
	/// Hides weapons and parents the camera at the zeroed origin of the killer's death-camera
	/// transform.
	/// </summary>
	public void AttachCameraToDeathMummy(MummyScript killerMummy)
	{
		director.weaponParentScript.gameObject.SetActive(false);
		gameObject.transform.parent = killerMummy.deathMummyDeathCameraTransform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
	}

	public void SetStrafeAmt(Vector3 amt)
	{
		this.setStrafeAmt = amt;
	}

	public void UpdateControlScheme()
	{
		// Defaults to scheme 0 when no preference is stored.
		controlScheme = (ControlCheckboxScript.CONTROL_SCHEME) PlayerPrefs.GetInt(ControlCheckboxScript.controlPlayerPrefKeyString,0);
	}

	void Update()
	{
		// Fades the plane over about one second while the intro plays, then deactivates it.
		if (animation.isPlaying && director.tutorialScript.tutorialBlockingPlane.gameObject.activeSelf)
		{
			templeBlockingPlaneFade -= Time.deltaTime;
			if (templeBlockingPlaneFade <= 0.0f)
			{
				director.tutorialScript.tutorialBlockingPlane.gameObject.SetActive(false);
			}
			director.tutorialScript.tutorialBlockingPlane.alpha = templeBlockingPlaneFade;
		}

		// Cleared every frame; input then adds to it and it is clamped below.
		director.strafeAmt = 0.0f;
		if (director.runnerSpeed > 0.0f)
		{
			// The tutorial's steps are met by touch, so it reads the touches as the touch scheme does.
			switch (director.tutorialScript.InTutorialMode() ? ControlCheckboxScript.CONTROL_SCHEME.TOUCH_CONTROL : controlScheme)
			{
			case ControlCheckboxScript.CONTROL_SCHEME.STICK_CONTROL:
				bool foundTouch = false;
				Vector2 touchPos = new Vector2(0, 0);
				foreach (Touch thisTouch in Input.touches)
				{
					// Screen.width / 2 is integer division; the first left-half touch claims the
					// stick while none is held.
					if (thisTouch.position.x < Screen.width / 2 && stickControlTouchId == -1)
					{
						// On the claiming frame the touch is where it went down, so no strafe yet.
						foundTouch = true;
						stickControlTouchId = thisTouch.fingerId;
						stickControlTouchDownPos = thisTouch.position;
						touchPos = thisTouch.position;
					}
					else if(thisTouch.fingerId == stickControlTouchId)
					{
						foundTouch = true;
						touchPos = thisTouch.position;
					}
					else if (thisTouch.position.x >= Screen.width / 2)
					{
						director.weaponParentScript.FireGun();
					}
				}
				if (foundTouch)
				{
					// Strafe is the finger's drag from its down position over half the width:
					// width 800, down at 200, now 300 gives (200 - 300) / 400 = -0.25 before the
					// clamp.
					director.strafeAmt += (stickControlTouchDownPos.x - touchPos.x) / ((float)Screen.width / 2.0f);
				}
				else
				{
					// Lifting the finger frees the claim for the next left-half touch.
					stickControlTouchId = -1;
				}
				break;
			case ControlCheckboxScript.CONTROL_SCHEME.TILT_CONTROL:
				// Any touch fires in tilt mode.
				director.strafeAmt -= setStrafeAmt.x / 3.0f;
				if (Input.touchCount > 0)
				{
					director.weaponParentScript.FireGun();
				}
				break;
			case ControlCheckboxScript.CONTROL_SCHEME.TOUCH_CONTROL:
				Vector2[] listOfTouches = new Vector2[Input.touches.Length];
				if (listOfTouches.Length > 0)
				{
					int touchCtr = 0;
					foreach (Touch thisTouch in Input.touches)
					{
						listOfTouches[touchCtr++] = thisTouch.position;
					}
				}
				foreach (Vector2 touch in listOfTouches)
				{
					// Each edge touch adds its own step, so two left touches add twice before the
					// clamp.
					if(touch.x < (float)Screen.width / (float)TouchScreenEdgeWidthFraction)
					{
						director.strafeAmt += TouchStrafeAmt * Time.deltaTime;
						director.tutorialScript.SetTutorialStateMet(TutorialScript.TutorialState.TAP_LEFT,1);
					}
					else if(touch.x > Screen.width * ((float)(TouchScreenEdgeWidthFraction - 1) / (float)TouchScreenEdgeWidthFraction))
					{
						director.strafeAmt -= TouchStrafeAmt * Time.deltaTime;
						director.tutorialScript.SetTutorialStateMet(TutorialScript.TutorialState.TAP_RIGHT,1);
					}
					else
					{
						director.weaponParentScript.FireGun();
						director.tutorialScript.SetTutorialStateMet(TutorialScript.TutorialState.FIRE_GUN,1);
					}
				}
				break;
			default:
				break;
			}
		}

		//max input
		director.strafeAmt = Mathf.Clamp(director.strafeAmt,-TouchStrafeAmt * Time.deltaTime,TouchStrafeAmt * Time.deltaTime);

		//had to move this here because of it being in fixed update
		if (director.runnerSpeed == 0.0f && animation.isPlaying)
		{
			gameObject.animation["MainViewRunAnim"].speed = 0.0f;
			EnviromentObjectsParent.animation["EnviromentAnim"].speed = 0.0f;
		}

		// Outside a stun, lean grows with strafe, is clamped and springs back; during a stun
		// stronger stun springs pull it back and strafe drops to 20%.
		stunTime -= Time.deltaTime;
		if (stunTime <= 0.0f)
		{
			leanAmt += director.strafeAmt * LeanRotationAmount;
			leanAmt = Mathf.Clamp(leanAmt,-maxRegularLeanAmt,maxRegularLeanAmt);
			leanAmt -= Mathf.Clamp(leanAmt * regularSpringStrength * Time.deltaTime,-maxRegularSpringAction,maxRegularSpringAction);

			forwardLeanAmt -= Mathf.Clamp(forwardLeanAmt * forwardRegularSpringStrength * Time.deltaTime, -maxForwardRegularSpringAction, maxForwardRegularSpringAction);
		}
		else
		{
			leanAmt -= Mathf.Clamp(leanAmt * stunSpringStrength * Time.deltaTime,-maxStunSpringAction,maxStunSpringAction);
			forwardLeanAmt -= Mathf.Clamp(forwardLeanAmt * stunForwardSpringStrength * Time.deltaTime,-maxStunForwardSpringAction,maxStunForwardSpringAction);
			director.strafeAmt *= 0.2f;
		}

		// Collision push is added after the clamp, so it is not limited, and is used once.
		director.strafeAmt += collisionStrafeAmt;
		collisionStrafeAmt = 0.0f;
	}

	public bool IsStunned()
	{
		return stunTime > 0.0f;
	}

	/// <summary>
	/// Ignored while already stunned; otherwise drops two emeralds unless the BAG perk is on,
	/// knocks the guns down and tilts the view to a random side for StunLeanTime.
	/// </summary>
	public void ApplyHitLean(bool fatal)
	{
		if (stunTime > 0.0f)
		{
			return;
		}

		if (!PerkSystemManagerScript.IsPerkEnabled(PerkSystemManagerScript.PerkType.BAG))
		{
			director.emeraldPanelScript.DropEmeralds(2);
		}

		director.weaponParentScript.HitGunsDown();
		if(director.sfxEnabled)
		{
			director.effectsAudioSource.PlayOneShot(director.playerDamageClips[Random.Range(0,director.playerDamageClips.Length)],0.6f);
		}
		// Integer Random.Range(0, 2) returns 0 or 1, giving each side an even chance.
		if(Random.Range(0,2) > 0)
		{
			leanAmt = Random.Range(-maxStunLean,-minStunLean);
		}
		else
		{
			leanAmt = Random.Range(minStunLean,maxStunLean);
		}

		forwardLeanAmt = Random.Range(minForwardStunLean, maxForwardStunLean);
		stunTime = StunLeanTime;
	}

	//late update is used to set the rotation after animations
	//but before it is rendered
	//this prevents the rotation of the parent from interupting
	void LateUpdate()
	{
		// While the intro animation has weight, fog fades from the start values to the first
		// level's fog as normalizedTime rises: at 0.5 each value is the average.
		if (animation["IntroPlayerAnim"].weight > 0.0f)
		{
			float introAnimBlendAmt = 1.0f - animation["IntroPlayerAnim"].normalizedTime;
			
			DirectorScript.LevelData levelData = DirectorScript.instance.levelData[0];
			float fogAmt = DirectorScript.instance.levelTerrainSpawnControllerScript.GetFogAmt(levelData.levelType);
			RenderSettings.fogDensity = startFogDensity * introAnimBlendAmt + fogAmt * (1.0f - introAnimBlendAmt);
			Color fogColor = DirectorScript.instance.levelTerrainSpawnControllerScript.GetFogColor(levelData.levelType);
			RenderSettings.fogColor = startFogColor * introAnimBlendAmt + fogColor * (1.0f - introAnimBlendAmt);
			Shader.SetGlobalColor("_FogColor", RenderSettings.fogColor);
			
			LevelTerrainSpawnControllerScript.EnviromentProperties origProperties = DirectorScript.instance.levelTerrainSpawnControllerScript.GetEnvTexProperties(levelData.levelType);
			LevelTerrainSpawnControllerScript.EnviromentProperties fadedProperties = new LevelTerrainSpawnControllerScript.EnviromentProperties(origProperties);
			fadedProperties.environmentFogAmt = 1.0f;
			DirectorScript.instance.levelTerrainSpawnControllerScript.SetEnviromentObjectsProperties(fadedProperties,origProperties,1.0f - introAnimBlendAmt);

		}

		if (director.runnerSpeed > 0.0f)
		{
			// Applied after animation each frame, so the lean adds to the animated rotation.
			gameObject.transform.localRotation *= Quaternion.Euler(new Vector3(forwardLeanAmt, 0.0f, leanAmt));
		}

		// While stopped with an intro temple present, the quake timer is refilled so the shake
		// keeps running.
		if (director.runnerSpeed <= 0.0f && introTemple != null)
		{
			quakeFadeOutTime = OrigQuakeFadeOutTime;
		}

		quakeFadeOutTime -= Time.deltaTime;
		if(quakeFadeOutTime > 0.0f)
		{
			// Resets to the base position before the quake offset is added, unless the intro
			// animation fully controls the position.
			if (animation["IntroPlayerAnim"].weight < 1.0f)
			{
				gameObject.transform.localPosition = new Vector3(0.0f, 1.71f, 0.0f);
			}

			// New drift directions only build up below height 2.95; each is scaled by the
			// remaining fade, so with half the fade left the amplitude halves.
			if (gameObject.transform.position.y <= 2.95)
			{
				quakeMoveDirTime -= Time.deltaTime;
				if (quakeMoveDirTime > 0.0f)
				{
					avgQuakeMoveDirection = avgQuakeMoveDirection + quakeMoveDirection * Time.deltaTime;
				}
				else
				{
					quakeMoveDirTime = Random.Range(quakeMoveDirTimeMinOrig,quakeMoveDirTimeMaxOrig);
					quakeMoveDirection = new Vector3(Random.Range(-earthQuakeAmt, earthQuakeAmt), Random.Range(-earthQuakeAmt, earthQuakeAmt), Random.Range(-earthQuakeAmt, earthQuakeAmt)) * quakeFadeOutTime / OrigQuakeFadeOutTime;
				}
			}
			// Shrinks the accumulated drift by 0.05 per frame toward zero.
			avgQuakeMoveDirection -= avgQuakeMoveDirection.normalized * 0.05f;
			gameObject.transform.localPosition += avgQuakeMoveDirection;
		}
		else if (director.runnerSpeed > 0.0f)
		{
			// After the quake, the running view holds the base position.
			gameObject.transform.localPosition = new Vector3(0.0f, 1.71f, 0.0f);
		}
	}
}
