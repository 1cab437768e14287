/*
 * Tracks which mummies are inside this weapon's trigger, keyed by their collider. On entering, a
 * mummy is stored only if it can be shot at that moment, while on staying it is stored with no
 * such check. Both paths register this collider on the mummy. Exit unregisters the mummy and
 * removes its entry, and RemoveMummy removes every entry that maps to a given script.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponColliderScript : MonoBehaviour {

	public Dictionary<Collider, MummyScript> mummiesInCollider = new Dictionary<Collider, MummyScript>();

	public void RemoveMummy( MummyScript mScript )
	{
		// Keys are collected first because removing from a Dictionary while enumerating it throws.
		ArrayList eraseKeys = new ArrayList();

		foreach(KeyValuePair<Collider, MummyScript> kvp in mummiesInCollider)
		{
			if( kvp.Value == mScript )
			{
				eraseKeys.Add( kvp.Key );
			}
		}


		foreach( Collider col in eraseKeys )
		{
			mummiesInCollider.Remove( col );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if( other.CompareTag("mummy") )
		{
			MummyScript mummyScript;
			// TryGetValue leaves mummyScript null when the collider is not tracked.
			mummiesInCollider.TryGetValue( other, out mummyScript );

			if( mummyScript == null )
			{
				MummyScript newMummyScript = other.GetComponent<MummyScript>();
				// The mummy is registered even when it is not stored, and the next OnTriggerStay
				// stores it without the shootable check.
				newMummyScript.AddWeaponColliderScript( this );

				if( newMummyScript.IsInAStateThatCanBeShot( WeaponParentScript.Weapons.None ) )
				{
					mummiesInCollider.Add( other, newMummyScript );
				}
			}
		}
	}
	
	void OnTriggerStay( Collider other ) 
	{
		if( other.CompareTag("mummy") )
		{
			MummyScript mummyScript;
			mummiesInCollider.TryGetValue( other, out mummyScript );

			if( mummyScript == null )
			{
				MummyScript newMummyScript = other.GetComponent<MummyScript>();
				newMummyScript.AddWeaponColliderScript( this );
				mummiesInCollider.Add( other, newMummyScript );
			}
		}
	}
	
	void OnTriggerExit( Collider other ) 			
	{
		if( other.CompareTag("mummy") )
		{
			MummyScript mummyScript;
			if( mummiesInCollider.TryGetValue( other, out mummyScript ) )
			{
				// Only tracked mummies are unregistered; Remove on an untracked key does nothing.
				mummyScript.RemoveWeaponColliderScript( this );
			}

			mummiesInCollider.Remove( other );
		}
	}
}
