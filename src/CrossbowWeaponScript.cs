/*
 * A weapon whose fire clip is followed by a separate reload clip. Its hit check damages every
 * enemy inside its collider instead of only the nearest one, and it feeds the count of hits into
 * the multi-kill goals.
 */
using UnityEngine;
using System.Collections;

public class CrossbowWeaponScript : WeaponScript
{
	public override void TransitionState()
	{
		// Acts only when no clip is playing, the walking clip has weight, or a positive FireTime
		// has run out. Inside, one branch runs per call, in priority order.
		if ( !animation.isPlaying || animation[animationClipNames[walkingAnimIdx]].weight > 0.0f || (FireTime > 0.0f && fireTime <= 0.0f) )
		{
			if ( shouldFire )
			{
				animation.Play (animationClipNames[animIdx]);
				if ( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.weaponFireClips[(int) weaponType] );
				}
				this.Invoke("playFireParticle", fireParticleDelay);
				shouldFire = false;
				fireTime = FireTime;
			}
			else if ( shouldHolsterAfterDoneFiring )
			{
				if ( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.weaponHolsterClips[ (int) weaponType ] );
				}
				// Holster is index 3 here because this weapon's clip list has reload at index 2,
				// which puts holster one place later than in the base class.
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
			else if ( animIdx == 1 )
			{
				animIdx = 2; // reload
				if ( director.sfxEnabled )
				{
					director.effectsAudioSource.PlayOneShot( director.weaponReloadClips[ (int) weaponType ] );
				}
				animation.Play (animationClipNames[animIdx]);
			}
			else if ( !animation.isPlaying && animationClipNames.Length-1 >= walkingAnimIdx )
			{
				animation.Play (animationClipNames[walkingAnimIdx]); // walking
			}
		}
	}
	
	public override bool checkIfHitEnemy()
	{
		int numEnemysHit = 0;
		// Sometimes RecieveHit causes the mummy to be removed from the colliders list, this approach ensures we don't iterate over that while it is changed
		ArrayList mummies = new ArrayList();
		foreach ( MummyScript mummyScript in weaponCollider.mummiesInCollider.Values )
		{
			mummies.Add( mummyScript );
		}
		foreach (MummyScript mummyScript in mummies) 
		{
			numEnemysHit += (mummyScript.RecieveHit( DamageDelt, weaponType ) ? 1 : 0);
		}
		// This shot's hit count goes first to the crossbow multi-kill goal, then to the general
		// tally, which counts only shots that hit two or more.
		GoalTrackerScript.GetInstance().UpdateMaxValueTypeGoal( numEnemysHit, GoalTrackerScript.Goal.NUM_MUMMIES_MULTIKILLED_WITH_CROSSBOW, director );
		UpdateMultiKillTracking( numEnemysHit );
		return numEnemysHit > 0;
	}
}
