/*
 * Base weapon behaviour, driven by Update each frame. Fire and Holster only set flags, and
 * TransitionState acts on them by playing draw, fire, holster or walking clips. A delayed Invoke
 * of playFireParticle runs the hit check. HitGunDown starts a timed tilt that ends by emptying the
 * weapon. ShowSelf must run before the first Update because it fills the clip-name list and the
 * director reference.
 */
using UnityEngine;
using System;

public class WeaponScript : MonoBehaviour
{
	public float blendTime;

	public WeaponParentScript weaponParentScript;
	public WeaponColliderScript weaponCollider;
	public AudioClip swordMissClip;
	// tilting down
	public float	TiltDownAngle;
	public float	MoveDownAmount;
	public float	TiltDownTime;
	public float	StayDownTime;
	public float	TiltUpTime;
	private enum TiltState { NONE, TILT_DOWN, STAY_DOWN, TILT_UP }
	private TiltState tiltState = TiltState.NONE;
	private float tiltTime;
	
	public float DamageDelt;
	public float HitPercentage;
	public float FireTime;
	protected float fireTime;
	public int walkingAnimIdx;
	public WeaponParentScript.Weapons weaponType;
	/// <summary>
	/// Filled in the Animation component's state order, so fixed indices such as 0 for draw and 2
	/// for holster depend on each weapon's clip setup.
	/// </summary>
	protected string[] animationClipNames;


	public GameObject fireParticleSystem;
	public LightScript fireParticleLight;
	public float fireParticleDelay;
	
	protected int animIdx;
	protected bool shouldFire;
	protected bool shouldHolsterAfterDoneFiring;
	protected bool shouldHide;
	
	protected DirectorScript director;
	
	private Vector3 origPosition;
	
	protected Action holsterCompleteAction;
	
	/// <summary>
	/// True when no clip has weight, or as soon as any weighted clip has less than blendTime left
	/// to play.
	/// </summary>
	protected bool ReadyToTransition()
	{
		bool noClipHasWeight = true;
		foreach (AnimationState state in animation)
		{
			if( state.weight > 0.0f )
			{
				if( (state.length - state.time) < blendTime )
				{
					return true;
				}
				else
				{
					noClipHasWeight = false;
				}
			}
		}
		if (noClipHasWeight)
		{
			return true;
		}
		return false;
	}
	
	void Start()
	{
		origPosition = transform.localPosition;
	}
	

	
	void InitClipNames()
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		animationClipNames = new string[animation.GetClipCount()];
		
		int counter = 0;
		foreach (AnimationState state in animation)
		{
			animationClipNames[counter++] = state.name;
		}
	}
	
	public bool CoolDownFinished()
	{
		// Same gate as TransitionState. It returns true only if the gate is open and no tilt is in
		// progress.
		if ( !animation.isPlaying || animation[animationClipNames[walkingAnimIdx]].weight > 0.0f || (FireTime > 0.0f && fireTime <= 0.0f) )
		{
			if ( tiltState == TiltState.NONE )
			{
				// cooldown finished and gun went back to normal state
				return true;
			}
		}
		return false;
	}
	
	public void Fire( bool shouldHolsterAfterDoneFiringIn )
	{
		// A shot requested during a tilt is dropped. An accepted shot waits for the next
		// TransitionState.
		if ( tiltState == TiltState.NONE )
		{
			animIdx = 1;
			shouldFire = true;
			shouldHolsterAfterDoneFiring = shouldHolsterAfterDoneFiringIn;
		}
	}
	
	public virtual void ShowSelf()
	{
		if ( animationClipNames == null )
		{
			InitClipNames();
		}
		animIdx = 0;
		if ( director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( director.weaponDrawClips[ (int) weaponType ] );
		}
		animation.Play(animationClipNames[0]); // draw
		shouldFire = false;
		shouldHide = false;
		// A redraw cancels any pending fire, holster, hide or tilt.
		tiltState = TiltState.NONE;
		shouldHolsterAfterDoneFiring = false;
		gameObject.SetActive(true);
	}

	protected void playFireParticle()
	{
		checkIfHitEnemy();
		if( fireParticleSystem != null )
		{
			// Stopping first restarts the burst when a new shot comes before the last one ends.
			fireParticleSystem.particleSystem.Stop();
			fireParticleSystem.particleSystem.Play();
		}
		if( fireParticleLight != null )
		{
			fireParticleLight.Play();
		}
	}

	public virtual void TransitionState()
	{
		fireTime -= Time.deltaTime;
		if ( !animation.isPlaying || animation[animationClipNames[walkingAnimIdx]].weight > 0.0f || (FireTime > 0.0f && fireTime <= 0.0f) )
		{
			// One step per call, in priority order: a queued shot first, then a pending holster,
			// then hiding after the holster clip, and otherwise walking once nothing is playing.
			if ( shouldFire )
			{
				animation.Stop();
				animation.Play (animationClipNames[animIdx]);
				// The hit check and effects run fireParticleDelay seconds later, through a by-name
				// Invoke that breaks if playFireParticle is renamed.
				this.Invoke("playFireParticle", fireParticleDelay);
				fireTime = FireTime;
				shouldFire = false;
			}
			else if ( shouldHolsterAfterDoneFiring )
			{
				if ( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.weaponHolsterClips[ (int) weaponType ] );
				}
				animation.Play( animationClipNames[2] ); // holster
				shouldHolsterAfterDoneFiring = false;
				shouldHide = true;
			}
			else if ( shouldHide )
			{
				shouldHide = false;
				// Deactivating stops this object's Update. The holster callbacks then run once and
				// are cleared before the next gun is shown.
				gameObject.SetActive( false );
				if ( holsterCompleteAction != null )
				{
					holsterCompleteAction();
					holsterCompleteAction = null;
				}
				weaponParentScript.ShowNextGun();
			}
			else if ( !animation.isPlaying && animationClipNames.Length-1 >= walkingAnimIdx )
			{
				animation.Play (animationClipNames[walkingAnimIdx]); // walking
			}
		}
	}
	
	public void Update ()
	{
		TransitionState();
		
		tiltTime -= Time.deltaTime;
		switch (tiltState)
		{
		case TiltState.TILT_DOWN:
			if( tiltTime > 0.0f )
			{
				// The angle divides the elapsed seconds by TiltDownTime, while the drop is
				// MoveDownAmount per second.
				float elapsedTiltTime = TiltDownTime - tiltTime;
				transform.localRotation = Quaternion.Euler(new Vector3(elapsedTiltTime/TiltDownTime * TiltDownAngle, 180.0f, 0.0f));
				transform.localPosition = new Vector3(0.0f, elapsedTiltTime * MoveDownAmount, 0.0f) + origPosition;
			}
			else
			{
				tiltState = TiltState.STAY_DOWN;
				tiltTime = StayDownTime;
			}
			break;
		// Once the tilt-down ends, every Update queues a hide, cancels firing and empties the
		// weapon, until ShowSelf sets tiltState back to NONE.
		case TiltState.STAY_DOWN:
		case TiltState.TILT_UP:
			shouldHide = true;
			shouldFire = false;
			fireTime = 0.0f;
			animation.Stop();
			weaponParentScript.EmptyWeapon( weaponType );
			break;
		}
	}
	
	public virtual void HitGunDown()
	{
		if ( tiltState == TiltState.NONE )
		{
			// Ignored while a tilt is already running, so repeated hits do not restart it.
			tiltTime = TiltDownTime;
			tiltState = TiltState.TILT_DOWN;
		}
	}
	
	public void Holster( Action holsterCompleteActionIn )
	{
		// Callbacks accumulate through +=. All of them run together after the holster, then the
		// field is cleared.
		holsterCompleteAction += holsterCompleteActionIn;
		shouldHolsterAfterDoneFiring = true;
	}
	
	/// <summary>
	/// Hits the mummy in the collider closest to this weapon, with chance HitPercentage; at 0.75 it
	/// lands three shots in four on average. Returns true whenever any mummy was in range, even
	/// when the roll missed.
	/// </summary>
	public virtual bool checkIfHitEnemy()
	{
		MummyScript closestMummy = null;
		float closestDist = float.MaxValue;
		foreach (MummyScript mummyScript in weaponCollider.mummiesInCollider.Values) 
		{
			Vector3 mummyOffset = mummyScript.transform.position - transform.position;

			float dist = mummyOffset.magnitude;
			if( dist < closestDist )
			{
				closestMummy = mummyScript;
				closestDist = dist;
			}

		}
		if( closestMummy != null && UnityEngine.Random.Range( 0.0f, 1.0f ) < HitPercentage )
		{
			closestMummy.RecieveHit( DamageDelt, weaponType );
			if( weaponType == WeaponParentScript.Weapons.Sword && director.sfxEnabled )
			{
				director.effectsAudioSource.PlayOneShot( director.weaponFireClips[(int) weaponType] );
			}
		}
		else if( weaponType == WeaponParentScript.Weapons.Sword && director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( swordMissClip );
		}
		if ( director.sfxEnabled && weaponType != WeaponParentScript.Weapons.Sword )
		{
			director.effectsAudioSource.PlayOneShot( director.weaponFireClips[ (int) weaponType ] );
		}
		return closestMummy != null;
	}
	
	protected void UpdateMultiKillTracking( int numKilled )
	{
		// Each shot that hits two or more enemies adds one to the multi-kill goal.
		if( numKilled >= 2 )
		{
			GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal( 1, GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED, director );
		}
	}
}
