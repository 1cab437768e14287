/*
 * A pooled treasure chest that scrolls with the runner. It returns to the director's chest pool
 * when it is behind z = 0 or touches an obstacle. When the player touches it, it gives random gun
 * ammo for one key, or for nothing if the key perk is on. Holding any weapon other than the sword
 * stops it opening unless the holster perk is on. A failed key removal, or having no key, shows
 * the not-enough-keys notice and plays a locked sound.
 */
using UnityEngine;

public class TreasureChestScript : MonoBehaviour 
{
	DirectorScript director;
	
	public GameObject basePlate;
	public float basePlateScaleAmt;
	public float basePlateMinScale;
	public float basePlateScalePeriod;

	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		ObjectSpawnScript.UpdateObjectPosition( gameObject, director.runnerSpeed, director.strafeAmt, director.minPosX, director.maxPosX );
		if( transform.position.z < 0.0f )
		{
			director.treasureChestPool.ReturnObject( gameObject );
		}
	}
	
	void DisplayNotEnoughKeys()
	{
		director.treasureChestNotEnoughKeysScript.ShowSelf();
		FlurryAndroid.logEvent( "TreasureChestNotEnoughKeys", false );
		
		if( director.sfxEnabled )
		{
			director.effectsAudioSource.PlayOneShot( director.treasureChestLockedClip );
		}
	}
	
	void OnTriggerEnter( Collider other ) 
	{
		if( other.tag.CompareTo( "Player" ) == 0 )
		{		
			bool hasKeyPerk = PerkSystemManagerScript.IsPerkEnabled( PerkSystemManagerScript.PerkType.KEY );

			// A null weapon container is treated like the sword and lets the chest open.
			if( director.weaponParentScript.currentWeaponContainer != null && director.weaponParentScript.currentWeaponContainer.weapon != WeaponParentScript.Weapons.Sword )
			{
				if( !PerkSystemManagerScript.IsPerkEnabled( PerkSystemManagerScript.PerkType.HOLSTER ) )
				{
					return;
				}
			}
			
			// If AddRandomGunAmmo returns false, no key is taken and no notice is shown.
			if( hasKeyPerk || KeyPanelScript.GetNumKeys() >= 1 )
			{
				if( director.weaponParentScript.AddRandomGunAmmo() )
				{
					// With the key perk on, hasKeyPerk short-circuits the check, so RemoveKeys is
					// never called and no key is spent.
					if( hasKeyPerk || director.keyPanelScript.RemoveKeys( 1 ) )
					{
						if( director.sfxEnabled )
						{
							director.effectsAudioSource.PlayOneShot( director.treasureChestOpenClip );
						}
						
						GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal( 1, GoalTrackerScript.Goal.TREASURE_CHESTS_OPENED, director );
						
						FlurryAndroid.logEvent( "TreasureChestAddGunAmmo", false );
					}
					else
					{
						DisplayNotEnoughKeys();
					}
				}
			}
			else if( KeyPanelScript.GetNumKeys() < 1 )
			{
				DisplayNotEnoughKeys();
			}
		}
		else if( other.tag.CompareTo( "obstacle" ) == 0 )
		{
			director.treasureChestPool.ReturnObject( gameObject );
		}
	}
}
