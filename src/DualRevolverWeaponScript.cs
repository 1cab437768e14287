/*
 * A two-gun weapon that alternates shots between a first and a second gun. Each gun has its own
 * fire clip, delayed hit check, particles and light, and only the first gun's shot resets
 * fireTime.
 */
using UnityEngine;

public class DualRevolverWeaponScript : WeaponScript
{
	public int secondWeaponFireIdx;
	/// <summary>
	/// True when the next shot belongs to the first gun. ShowSelf sets it, so every draw begins
	/// with that gun.
	/// </summary>
	private bool firingWeapon0;
	
	public GameObject fireParticleSystem1;
	public LightScript fireParticleLight1;
	
	public override void ShowSelf()
	{
		firingWeapon0 = true;
		base.ShowSelf();
	}

	/// <summary>
	/// Invoked by name fireParticleDelay seconds after a second-gun shot. It runs the hit check,
	/// then the second gun's particles, its light and a fire sound.
	/// </summary>
	protected void playFireParticle1()
	{
		checkIfHitEnemy();
		if( fireParticleSystem1 != null )
		{
			fireParticleSystem1.particleSystem.Play();
		}
		if( fireParticleLight1 != null )
		{
			fireParticleLight1.Play();
		}
		if ( director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( director.weaponFireClips[(int) weaponType] );
		}
	}
	
	public override void TransitionState()
	{
		if ( !animation.isPlaying || animation[animationClipNames[walkingAnimIdx]].weight > 0.0f || (FireTime > 0.0f && fireTime <= 0.0f) )
		{
			if ( shouldFire )
			{
				if ( firingWeapon0 )
				{
					animation.Play (animationClipNames[animIdx]);
					this.Invoke("playFireParticle", fireParticleDelay);
					firingWeapon0 = false;
					fireTime = FireTime;
				}
				else
				{
					// secondWeaponFireIdx selects the second gun's fire clip from the clip list
					// and is set per instance.
					animation.Play (animationClipNames[secondWeaponFireIdx]);
					this.Invoke("playFireParticle1", fireParticleDelay);
					firingWeapon0 = true;
				}
				shouldFire = false;
			}
			else if ( shouldHolsterAfterDoneFiring )
			{ 
				if ( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.weaponHolsterClips[ (int) weaponType ] );
				}
				// Holster is the fourth clip for this weapon, where the base class uses the third.
				animation.Play( animationClipNames[3] ); // holster
				shouldHolsterAfterDoneFiring = false;
				shouldHide = true;
			}
			else if ( shouldHide )
			{
				shouldHide = false;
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
}
