/*
 * Runs one pooled mummy enemy: Reset prepares it when taken from a pool, then each Update moves it
 * with the director's run speed and strafe, steps an animation state machine, and returns it to
 * the pool once it is off to the side or behind the player. Weapons call IsInAStateThatCanBeShot
 * and RecieveHit to damage it, and touching the player starts attacks or ends the game. Weapon
 * collider scripts register themselves through AddWeaponColliderScript so that death and pooling
 * can detach them. A static list shared by all mummies limits how many play attack yells at once.
 */
using UnityEngine;
using System.Collections;

public class MummyScript : MonoBehaviour {

	#region gun colliders
	public GameObject InWeaponAim;
	#endregion

	#region translation
	/// <summary>
	/// Translation seen on the previous frame; Update moves the mummy by the change since then,
	/// wrapping at MaxTranslation.
	/// </summary>
	float oldTranslation;
	public float translation;
	public float MaxTranslation;
	public float mummy03TranslationSpeed;
	#endregion

	public enum MummyState : int
	{
		walking = 0,
		running,
		spawning,
		attacking,
		dying,
		idle
	}

	/// <summary>
	/// Picks per-type behaviour: type 0 may rise from the ground, type 1 drops a sword pickup on
	/// death, type 3 moves at its own constant speed, and each of types 0 to 3 picks the HUD damage
	/// style.
	/// </summary>
	public int MummyIdentifier;
	public float zSpeedMultiplier;

	float rotation;

	GameObjectPool poolToReturnTo;
	
	DirectorScript director;

	public float hitPlayerDistance;
	public float hitLeanDelay;
	public float stunTime;
	public float mummyKillDistance;

	public float minInitalSpawnAnimDelay;
	public float maxInitalSpawnAnimDelay;
	public float spawnSpawnAnimationPercentage;

	//animations
	public Animation mummyAnim;
	public AnimationClip spawnAnim;
	public AnimationClip walkAnim;
	public AnimationClip hitAnim;
	public AnimationClip deathAnim;
	public AnimationClip knockBackDeathAnim;
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public GameObject deathMummyAnimationObject;
	public Transform deathMummyDeathCameraTransform;
	
	public ParticleSystem mummyFootstepDustLeft;
	public ParticleSystem mummyFootstepDustRight;

	float leftFoostepDustOldHeight;
	float leftFootstepDustOldDirection;
	float rightFootstepDustOldHeight;
	float rightFootstepDustOldDirection;
	
	public GameObject shadowPlane;

	public float missingAnimDelay;
	/// <summary>
	/// Countdown in seconds; PreformStateTransition checks for a transition only once it falls
	/// below zero.
	/// </summary>
	float animDelay;
	public float fullHealth;
	float health;
	bool startingDeath;

	/// <summary>
	/// Counts Player trigger entries since Reset: the first only starts an attack, and later ones
	/// may kill the player.
	/// </summary>
	int hitCtr;

	public GameObject attackAnimationBox;

	/// <summary>
	/// Mummies that hold an attack-audio slot, shared across every instance.
	/// </summary>
	public static System.Collections.ArrayList mummiesPlayingAudio;

	/// <summary>
	/// Claims a slot and plays a random attack clip only while fewer than three mummies hold one;
	/// otherwise the mummy stays silent.
	/// </summary>
	public static void AttemptToPlayHitAudio(MummyScript mummy)
	{
		if (mummiesPlayingAudio == null)
		{
			mummiesPlayingAudio = new System.Collections.ArrayList();
		}
		if (mummiesPlayingAudio.Count < 3)//max number of mummies yelling at the same time
		{
			mummiesPlayingAudio.Add(mummy);
			mummy.audio.clip = DirectorScript.instance.mummyAttackClips[Random.Range(0,DirectorScript.instance.mummyAttackClips.Length)];
			mummy.audio.Play();
		}
	}

	/// <summary>
	/// Creates the list if needed so it also works before any attempt; Update calls this every
	/// frame the mummy's audio is idle, which frees its slot.
	/// </summary>
	public static void FinishedPlayingHitAudio(MummyScript mummy)
	{
		if (mummiesPlayingAudio == null)
		{
			mummiesPlayingAudio = new System.Collections.ArrayList();
		}
		mummiesPlayingAudio.Remove(mummy);
	}

	#region death audio

	/// <summary>
	/// Rest local position of the animated mesh, captured in Awake and restored at each state
	/// transition, which undoes the hidden spawn offset.
	/// </summary>
	private Vector3 origMeshGOPos;
	
	#endregion

	#region state machine

	public MummyState state;
	public string activeAnimationName;

	#endregion

	#region weaponColliders

	/// <summary>
	/// Weapon colliders currently tracking this mummy; death and pooling tell each one to drop it.
	/// </summary>
	public System.Collections.ArrayList weaponColliderScripts;

	public void AddWeaponColliderScript(WeaponColliderScript colliderScriptIn)
	{
		weaponColliderScripts.Add(colliderScriptIn);
	}

	public void RemoveWeaponColliderScript(WeaponColliderScript colliderScriptIn)
	{
		weaponColliderScripts.Remove(colliderScriptIn);
	}

	#endregion

	void Awake()
	{
		origMeshGOPos = mummyAnim.gameObject.transform.localPosition;
	}

	void Start()
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		gameObject.AddComponent<AudioSource>();
		DisableColliders ();
		RemoveMummyFromWeaponColliders();
	}

	/// <summary>
	/// Prepares a mummy taken from a pool by restoring health and counters and recording the pool;
	/// Update treats a null pool as "not in play" and does nothing past the footstep dust.
	/// </summary>
	public void Reset(GameObjectPool poolToReturnToIn)
	{
		weaponColliderScripts = new System.Collections.ArrayList();
		shadowPlane.SetActive(true);
		oldTranslation = 0.0f;
		health = fullHealth;
		startingDeath = false;
		hitCtr = 0;

		poolToReturnTo = poolToReturnToIn;

		// Only type 0 can rise from the ground, with chance spawnSpawnAnimationPercentage (0.3
		// gives roughly 30% of resets): its mesh is hidden 5 units down and the spawn clip waits a
		// random delay.
		if (MummyIdentifier == 0 && Random.Range(0.0f, 1.0f) < spawnSpawnAnimationPercentage)
		{
			state = MummyState.spawning;
			animDelay = Random.Range(minInitalSpawnAnimDelay, maxInitalSpawnAnimDelay);
			activeAnimationName = walkAnim.name;
			mummyAnim.gameObject.transform.localPosition = Vector3.down * 5.0f;//put out of the way
		}
		else
		{
			state = MummyState.walking;
			activeAnimationName = walkAnim.name;
			// Non-spawning mummies start the root object's default clip at once.
			animation.CrossFade(animation.clip.name,0.2f,PlayMode.StopAll);
		}
	}

	void EnableColliders()
	{
		collider.enabled = true;
		attackAnimationBox.collider.enabled = true;
	}

	void DisableColliders()
	{
		collider.enabled = false;
		attackAnimationBox.collider.enabled = false;
	}

	void RemoveMummyFromWeaponColliders()
	{
		foreach (WeaponColliderScript script in weaponColliderScripts)
		{
			script.RemoveMummy(this);
		}
	}

	/// <summary>
	/// Stops both animations and detaches colliders before handing the object back, then clears the
	/// pool reference so later Updates return early until the next Reset.
	/// </summary>
	private void ReturnMummyToPool()
	{
		mummyAnim.Stop();
		animation.Stop();
		DisableColliders();
		RemoveMummyFromWeaponColliders();
		poolToReturnTo.ReturnObject(gameObject);
		poolToReturnTo = null;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (!audio.isPlaying)
		{
			FinishedPlayingHitAudio(this);
		}

		if (GameObjectPool.QualityLevelHighEnoughToPlayParticles())
		{
			//footstep dust
			if (mummyFootstepDustRight != null)
			{
				float leftHeight = mummyFootstepDustLeft.transform.position.y;
				float rightHeight = mummyFootstepDustRight.transform.position.y;
				
				// Dust plays when a foot begins rising after falling or staying level, i.e. at the
				// bottom of a step: heights 0.3, 0.1, 0.2 give directions -0.2 then a rise, so the
				// third frame plays.
				if (rightHeight > rightFootstepDustOldHeight && rightFootstepDustOldDirection <= 0.0f)
				{
					mummyFootstepDustRight.Play();
				}
				
				if (leftHeight > leftFoostepDustOldHeight && leftFootstepDustOldDirection <= 0.0f)
				{
					mummyFootstepDustLeft.Play();
				}
				
				leftFootstepDustOldDirection = leftHeight - leftFoostepDustOldHeight;//change in the height
				leftFoostepDustOldHeight = leftHeight;
				
				rightFootstepDustOldDirection = rightHeight - rightFootstepDustOldHeight;
				rightFootstepDustOldHeight = rightHeight;
			}
		}

		if (poolToReturnTo == null)
		{
			return;
		}
		ObjectSpawnScript.UpdateObjectPosition(gameObject,director.runnerSpeed,director.strafeAmt,director.minPosX,director.maxPosX);

		//use the field of view to auto delete that are off screen
		//tan theta / 2 == opp/adj
		//adj * 2 * tan theta/2 == opp(or width at the adjacement distance)
		//z coord of distance * mummy x coord
		float fovDistance = 1.0f / Mathf.Tan(director.playerScript.camera.fieldOfView * Mathf.PI/180.0f) * Mathf.Abs(transform.position.x) ;

		//remove mummies too far to the left / right
		if (transform.position.z <= fovDistance && !audio.isPlaying)
		{
			ReturnMummyToPool();
			return;
		}

		float changeInTranslation = translation - oldTranslation;
		// A drop in translation is read as a wrap past MaxTranslation: with MaxTranslation 10, old
		// 9.5 and new 0.3, old becomes -0.5 and the change is 0.8.
		if (oldTranslation > translation)
		{
			oldTranslation = oldTranslation - MaxTranslation;
			changeInTranslation = translation - oldTranslation;
		}
		
		oldTranslation = translation;

		Vector3 moveDirection = Vector3.zero;
		// Only walking mummies follow the translation; other states stand still relative to the
		// ground.
		if(state == MummyState.walking)
		{
			moveDirection += -Vector3.forward * changeInTranslation;
		}
		
		//special animation
		//constant while the player is not dead, anim handles the velocity by itself
		if (MummyIdentifier == 3 && director.runnerSpeed > 0.0f)
		{
			moveDirection = Vector3.forward * mummy03TranslationSpeed * Time.deltaTime;
		}

		// Only the magnitude is used, so the mummy always steps along its own local -z whatever
		// the sign of the change.
		transform.position += transform.localRotation * new Vector3(0.0f,0.0f,-1.0f) * moveDirection.magnitude;

		// Once death starts the state machine is frozen so the death animation is not replaced.
		if (!startingDeath)
		{
			PreformStateTransition();
		}

		//remove mummies too far behind
		if (transform.position.z < -5.0f && !audio.isPlaying)
		{
			ReturnMummyToPool();
		}
	}

	/// <summary>
	/// After animDelay expires, transitions when there is no mesh animation, it has stopped, or the
	/// current clip is within 0.2 s of its end, matching the 0.2 s crossfades used throughout.
	/// </summary>
	private void PreformStateTransition()
	{
		animDelay -= Time.deltaTime;
		
		if (animDelay < 0.0f)
		{
			bool shouldTransition = false;
			if (mummyAnim == null)
			{
				shouldTransition = true;
			}
			else if (!mummyAnim.isPlaying)
			{
				shouldTransition = true;
			}
			else if (mummyAnim[activeAnimationName].length - mummyAnim[activeAnimationName].time <= 0.2f)
			{
				shouldTransition = true;
			}
			
			if (shouldTransition)
			{
				//reset the position to the origin of the mummy, put in transition function to prevent bounces
				mummyAnim.gameObject.transform.localPosition = origMeshGOPos;
				
				// Walking restarts the walk loop and enables colliders; spawning waits for the
				// root animation to stop, plays the spawn clip, then switches to walking;
				// attacking repeats the attack when the mesh animation stops; every other state
				// drops to idle if an idle clip exists.
				switch(state)
				{
				case MummyState.walking:
					if (walkAnim != null)
					{
						EnableColliders();
						mummyAnim.gameObject.SetActive(true);
						activeAnimationName = walkAnim.name;
						mummyAnim.CrossFade(activeAnimationName,0.2f,PlayMode.StopAll);
						animation.CrossFade(animation.clip.name,0.2f,PlayMode.StopAll);
					}
					else
					{
						// Without a walk clip the check is retried after missingAnimDelay.
						animDelay = missingAnimDelay;
					}
					break;
				case MummyState.spawning:
					// The spawn clip has already started, so walking begins once the root
					// animation stops.
					if (activeAnimationName == spawnAnim.name)
					{
						if (!animation.isPlaying)
						{
							state = MummyState.walking;
						}
					}
					else
					{
						if (!animation.isPlaying)
						{
							mummyAnim.gameObject.SetActive(true);
							activeAnimationName = spawnAnim.name;
							mummyAnim.Play(activeAnimationName);
						}
					}
					break;
				case MummyState.attacking:
					if (!mummyAnim.isPlaying)
					{
						TriggerAttackAnimation();
					}
					break;
				default:
					if (idleAnim != null)
					{
						state = MummyState.idle;
						activeAnimationName = idleAnim.name;
						mummyAnim.CrossFade(activeAnimationName,0.2f,PlayMode.StopAll);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Only walking, running and attacking count as shootable, for every weapon type.
	/// </summary>
	public bool IsInAStateThatCanBeShot(WeaponParentScript.Weapons weaponType)
	{
		bool validShootingState = state == MummyState.walking || state == MummyState.running || state == MummyState.attacking;
		//special behaviour, can't shoot them when they're coming out of the ground if they have the lightning rod
		if (weaponType == WeaponParentScript.Weapons.LightningRod && state == MummyState.spawning)
		{
			validShootingState = false;
		}
		return validShootingState;
	}

	//returns true if the mummy should be removed from other lists
	public bool RecieveHit(float damageAmt,WeaponParentScript.Weapons weaponType)
	{

		if (!IsInAStateThatCanBeShot(weaponType))
		{
			Debug.Log("Mummy should not be recieving bullet while not in a state that can be shot, This should not happen.");
			return false;
		}

		bool destroyed = false;
		
		health -= damageAmt;

		if (director.sfxEnabled)
		{
			audio.PlayOneShot(director.mummyHitClips[Random.Range(0,director.mummyHitClips.Length)]);
		}

		//add a particle effect
		GameObjectPool poolToPullFrom = director.mummyHitParticlePools[Random.Range(0,director.mummyHitParticlePools.Length)];
		GameObject newParticle = poolToPullFrom.GetObject ();
		newParticle.GetComponent<ParticleReturnToPoolScript>().Reset(poolToPullFrom);
		newParticle.transform.position = transform.position;
		newParticle.transform.parent = transform;
		newParticle.transform.position += new Vector3(Random.Range(-collider.bounds.size.x / 4.0f,collider.bounds.size.x / 4.0f)
		                                              ,Random.Range(0,collider.bounds.size.y / 5.0f),0.0f);

		// With fullHealth 3 and damage 1 per shot, the third hit brings health to 0 and kills.
		if (health <= 0.0f)
		{
			destroyed = true;
			
			FlurryAndroid.logEvent("MummyKilled", false);
			director.UpdateNumMummiesKilled(1,weaponType);

			//reset object when death animation finishes
			startingDeath = true;
			animDelay = 0.2f;
			
			shadowPlane.SetActive(false);

			GameObject swordPickup = null;
			if (MummyIdentifier == 1)
			{
				swordPickup = director.swordPool.GetObject();
			}
			if (swordPickup != null)
			{
				// Removing the mummy's own y places the sword at height zero.
				swordPickup.transform.position = transform.position - new Vector3(0.0f,transform.position.y,0.0f);//get in line with the ground
			}
			// Colliders and weapon tracking are cleared first so no further hits arrive during the
			// death animation.
			DisableColliders();
			RemoveMummyFromWeaponColliders();
			// The lightning rod pools the mummy at once with no death animation; revolvers and
			// shotgun use the knockback clip when present; anything else uses the regular death
			// clip.
			if (weaponType == WeaponParentScript.Weapons.LightningRod)
			{
				ReturnMummyToPool();
			}
			else if (knockBackDeathAnim != null && 
			    (weaponType == WeaponParentScript.Weapons.DualRevolvers || weaponType == WeaponParentScript.Weapons.Shotgun))
			{
				mummyAnim.CrossFade(knockBackDeathAnim.name,0.2f,PlayMode.StopAll);
			}
			else if (deathAnim != null)
			{
				mummyAnim.gameObject.SetActive(true);
				mummyAnim.CrossFade(deathAnim.name,0.2f,PlayMode.StopAll);
			}
		}
		else if (mummyAnim != null)
		{
			//play hit animation with particles
			if (hitAnim != null && GameObjectPool.QualityLevelHighEnoughToPlayParticles())
			{
				mummyAnim.gameObject.SetActive(true);
				mummyAnim.CrossFade(hitAnim.name,0.2f,PlayMode.StopAll);
			}
			else
			{
				//pause before returning to old state
				mummyAnim.Stop();
				animDelay = stunTime;
			}
		}

		return destroyed;
	}

	/// <summary>
	/// Runs hitLeanDelay after an attack starts; it only hurts the player if the mummy is ahead by
	/// less than hitPlayerDistance in z and closer sideways than its own collider width.
	/// </summary>
	void hitPlayerCallback()
	{
		float distanceToPlayer = transform.position.z - director.playerScript.transform.position.z;
		if (distanceToPlayer >= hitPlayerDistance || distanceToPlayer <= 0.0f)
		{
			return;
		}

		if (Mathf.Abs(director.playerScript.transform.position.x - transform.position.x) >= collider.bounds.size.x)
		{
			return;
		}

		director.playerScript.ApplyHitLean(false);

		//report this stun to goal tracker
		GoalTrackerScript.GetInstance().takenDamageThisRound = true;
		GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1,GoalTrackerScript.Goal.NUM_TIMES_STUNNED_BY_MUMMY,director);
		
		switch (MummyIdentifier)
		{
		case 0:
			director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.CLAW_DAMAGE);
			break;
		case 1:
			director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.SLASH_DAMAGE);
			break;
		case 2:
			director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.CLAW_DAMAGE);
			break;
		case 3:
			director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.SLASH_DAMAGE);
			break;
		}
	}

	/// <summary>
	/// Enters attacking and schedules the damage check; animDelay 0.4 keeps the state machine from
	/// restarting the attack straight away.
	/// </summary>
	public void TriggerAttackAnimation()
	{
		state = MummyState.attacking;

		Invoke("hitPlayerCallback",hitLeanDelay);

		//almost always call this directly from mummy script cuz its an event
		if (mummyAnim != null)
		{
			animDelay = 0.4f;
			mummyAnim.gameObject.SetActive(true);
			if (attackAnim != null)
			{
				activeAnimationName = attackAnim.name;
				mummyAnim.CrossFade(activeAnimationName,0.2f,PlayMode.StopAll);
			}
		}
		else
		{
			animDelay = missingAnimDelay;
		}

		if(director.sfxEnabled)
		{
			MummyScript.AttemptToPlayHitAudio(this);
		}
	}

	void OnTriggerStay(Collider other)
	{
		PushMummyOutOfOtherObject(other);
	}
	 
	/// <summary>
	/// Pushes the mummy horizontally away from any non-player, non-weapon collider whose centre is
	/// within 1 unit, at 2 units per second.
	/// </summary>
	void PushMummyOutOfOtherObject(Collider other)
	{
		//ignore player and weapon colliders
		if (other.tag.CompareTo("weaponCollider") != 0 && other.tag.CompareTo("player") != 0)
		{
			//collisions only work between trapeziums, so keep mummy on the path
			if (Vector3.Distance(other.transform.position,transform.position) < 1.0f)
			{
				Vector3 repelDirection = (transform.position - other.transform.position).normalized * Time.deltaTime * 2.0f;
				repelDirection.y = 0.0f;
				transform.position += repelDirection;
			}
		}
	}

	/// <summary>
	/// The first Player contact starts an attack and disables the attack box; later contacts kill
	/// the player if the mummy is close sideways and within five times mummyKillDistance and not
	/// spawning, otherwise they attack again.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		//hit player
		if (other.name.CompareTo("Player") == 0 && 
		    state != MummyState.idle && 
		    startingDeath == false)
		{
			hitCtr++;
			if (hitCtr > 1)
			{

				//formula for killing the player is an inbetween value between attack distance formula and end game formula
				if (Mathf.Abs(other.transform.position.x - transform.position.x) < mummyKillDistance &&
				    state != MummyState.spawning && Vector3.Distance(other.transform.position,transform.position) < mummyKillDistance * 5.0f)
				{
					deathMummyAnimationObject.SetActive(true);
					// Unparenting keeps the death animation object active after this mummy is
					// deactivated on the next line.
					deathMummyAnimationObject.transform.parent = null;
					gameObject.SetActive(false);
					director.EndGame(MummyIdentifier,this);

					director.hudDamageScript.ShowHitObjectDamage(HudDamageScript.DamageType.SLASH_DAMAGE);//animation is always slash for now

					if (director.sfxEnabled)
					{
						deathMummyAnimationObject.audio.PlayOneShot(director.mummyKillPlayerClip);
					}
				}
				else
				{
					TriggerAttackAnimation();
				}
			}
			else
			{
				if (state != MummyState.spawning)
				{
					TriggerAttackAnimation();
				}
				// Disabled even when a spawning mummy skips the attack.
				attackAnimationBox.collider.enabled = false;
			}
		}
		else //don't hit another object
		{
			PushMummyOutOfOtherObject(other);
		}
	}
}
