/*
 * Animates a pickup and moves it with the scrolling track, returning it to swordPool once it
 * passes behind z 0. When the player touches it, it gives a sword or a lightning rod, but only if
 * the player neither has that weapon equipped nor holds it.
 */
using UnityEngine;

public class WeaponPickupScript : MonoBehaviour
{
	private float time;
	public GameObject sword;
	public GameObject basePlate;
	public float rotationPeriod;
	public float vertOffsetAmt;
	public float vertOffsetPeriod;
	public float basePlateScaleAmt;
	public float basePlateMinScale;
	public Type type;
	
	public enum Type
	{
		SWORD,
		LIGHTNING_STAFF,
	}
	
	void Update()
	{
		// The director is looked up by name every frame, so a GameObject called Director with a
		// DirectorScript must exist.
		DirectorScript director = GameObject.Find("Director").GetComponent<DirectorScript>();
		KeyScript.AnimateKeyAndBaseplate( ref time, sword, basePlate, rotationPeriod, vertOffsetAmt, vertOffsetPeriod, basePlateScaleAmt, basePlateMinScale );
		ObjectSpawnScript.UpdateObjectPosition(gameObject, director.runnerSpeed, director.strafeAmt, director.minPosX, director.maxPosX);
		if ( transform.position.z < 0.0f )
		{
			director.swordPool.ReturnObject( gameObject );
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if ( other.tag.CompareTo("Player") == 0 )
		{
			// Any type other than SWORD gives the lightning rod.
			if ( type == Type.SWORD )
			{
				AttemptToGiveWeapon( WeaponParentScript.Weapons.Sword, DirectorScript.instance.hudObtainSword, DirectorScript.instance.swordCollectClip );
			}
			else
			{
				AttemptToGiveWeapon( WeaponParentScript.Weapons.LightningRod, DirectorScript.instance.hudObtainLightningRod, DirectorScript.instance.lightningStaffCollectClip );
			}
		}
	}
	
	void AttemptToGiveWeapon( WeaponParentScript.Weapons weapon, GameObject animationObject, AudioClip soundClip )
	{
		// A weapon that is already equipped or already held is ignored, with no animation, sound
		// or ammo.
		if ( DirectorScript.instance.weaponParentScript.GetCurrentWeapon() != weapon 
			&& !DirectorScript.instance.weaponParentScript.HasWeapon( weapon ) )
		{
			if ( !DirectorScript.instance.weaponParentScript.HasWeapon( weapon ) )
			{
				animationObject.SetActive( true );
				animationObject.animation.Play();
				if ( DirectorScript.instance.sfxEnabled )
				{
					DirectorScript.instance.effectsAudioSource.PlayOneShot( soundClip );
				}
			} // else don't animate
			
			DirectorScript.instance.weaponParentScript.AddGunAmmo( weapon );
			
			// Logs an analytics event whose name ends with the weapon's enum name, for example
			// PlayerPickedUpSword.
			FlurryAndroid.logEvent( "PlayerPickedUp" + weapon.ToString(), false );
		}
	}
}
