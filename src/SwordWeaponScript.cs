/*
 * A melee weapon that breaks after numMummiesSwordCanHit successful hits, counted from each draw.
 * When the count runs out it starts the hit-down sequence and empties the sword.
 */
using UnityEngine;

public class SwordWeaponScript : WeaponScript
{
	public int numMummiesSwordCanHit;
	private int swordLifeCounter;
	
	public override void HitGunDown ()
	{
		weaponParentScript.EmptyWeapon(WeaponParentScript.Weapons.Sword);
		base.HitGunDown ();
	}
	
	public override void ShowSelf()
	{
		swordLifeCounter = numMummiesSwordCanHit;
		base.ShowSelf ();
	}
	
	public int GetSwordHitsLeft()
	{
		return swordLifeCounter;
	}
	
	public override bool checkIfHitEnemy ()
	{
		bool hitEnemy = base.checkIfHitEnemy ();
		if( hitEnemy )
		{
			swordLifeCounter--;
			// The count only drops when the base check found a mummy in range.
			if( swordLifeCounter <= 0 )
			{
				HitGunDown();
			}
		}
		
		return hitEnemy;
	}
}
