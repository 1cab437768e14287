/*
 * Damages every enemy in the weapon's collider, then updates multi-kill tracking and plays the
 * fire sound.
 */
using UnityEngine;
using System;

public class ShotgunWeaponScript : CrossbowWeaponScript
{
	public override bool checkIfHitEnemy()
	{
		int numEnemysHit = 0;
		Collider[] colliderCopies = new Collider[ weaponCollider.mummiesInCollider.Values.Count ];
		// Keys are copied first because RecieveHit can remove entries from the dictionary while it
		// is being walked.
		weaponCollider.mummiesInCollider.Keys.CopyTo( colliderCopies, 0 );
		foreach( Collider collider in colliderCopies )
		{
			MummyScript mummyScript;
			weaponCollider.mummiesInCollider.TryGetValue( collider, out mummyScript );
			numEnemysHit += (mummyScript.RecieveHit( DamageDelt, weaponType ) ? 1 : 0);
		}
		UpdateMultiKillTracking( numEnemysHit );
		if ( director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( director.weaponFireClips[(int) weaponType] );
		}
		return numEnemysHit > 0;
	}
}
