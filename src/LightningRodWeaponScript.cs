using UnityEngine;

public class LightningRodWeaponScript : CrossbowWeaponScript
{
	public GameObject lightningFlashPlaneObject;	
	
	/// <summary>
	/// Hits every tagged mummy in the scene rather than those in the weapon collider.
	/// </summary>
	public override bool checkIfHitEnemy()
	{
		int numEnemysHit = 0;
		GameObject[] mummies = GameObject.FindGameObjectsWithTag("mummy");
		foreach (GameObject mummy in mummies) 
		{
			// Mummies parked at x of 100 or more have been recycled and are skipped.
			if( mummy.transform.position.x < 100 ) // It is set super far off of the screen, hacky way to check it hasn't recycled back already
			{
				MummyScript mummyScript = mummy.GetComponent<MummyScript>();
				numEnemysHit += (mummyScript.RecieveHit( DamageDelt, weaponType ) ? 1 : 0);
			}
		}
		UpdateMultiKillTracking( numEnemysHit );
		if ( director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( director.weaponFireClips[(int) weaponType] );
		}
		// The flash shows even when nothing is hit.
		lightningFlashPlaneObject.SetActive( true );
		lightningFlashPlaneObject.animation.Play();
		return numEnemysHit > 0;
	}
}
