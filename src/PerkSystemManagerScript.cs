/*
 * Runs the perk menu. Static tables give each perk's icon, name and description by enum index.
 * PlayerPrefs holds two things per perk: whether it is unlocked (key = perk name) and whether it
 * is equipped ("PerkEnabled_" + name). Start opens the slots, re-equips every perk marked enabled,
 * and then clears all the enabled flags, so the equipped set is kept only in the slots until
 * WritePlayerPrefsForSelectedPerks writes it again. Clicking a source puts its perk in the lowest
 * open empty slot. Clicking a slot either buys it or empties it. After each change,
 * RefreshPerkSourceAlphas hides every source whose perk is already equipped.
 */
using UnityEngine;
using System;

public class PerkSystemManagerScript : MonoBehaviour
{
	public enum PerkType
	{
		RUNNING_BOOTS,
		BAG,
		KEY,
		GOGGLES,
		HOLSTER,
		BERSERK,
		AMMO_BOOST,
		NONE = 1000
	}
	
	/// <summary>
	/// Eight entries, indexed by (int)PerkType: seven real perks plus one more. NONE is never a
	/// valid index.
	/// </summary>
	public static int [] perkPrices = new int [ 8 ];
	public static int [] perkLevels = new int [ 8 ];
	
	/// <summary>
	/// Index 7 holds the unknown-perk entry in each string table. NONE (1000) is beyond every
	/// table.
	/// </summary>
	public static string [] perkTypeImageNames = { "submenu_perks_icon_boots", 
													"submenu_perks_icon_bag", 
													"submenu_perks_icon_key", 
													"submenu_perks_icon_goggles", 
													"submenu_perks_icon_holster", 
													"submenu_perks_icon_berserk",
													"submenu_perks_icon_ammo",
													"Question_mark"};
	
	public static string [] perkTypeNameStrings = { "BOOTS", 
													"BAG", 
													"KEY", 
													"GOGGLES", 
													"HOLSTER", 
													"BERSERK",
													"AMMO",
													"UNKNOWN"};
	
	public static string [] perkTypeDescriptionStrings = { "Run Twice as Fast", 
															"Don't drop emeralds when hit", 
															"Unlock all treasure chests", 
															"See through sandstorms", 
															"Carry Multiple Weapons",
															"Unleash twice the number of mummies",
															"Pickup 2x Ammo",
															"Unknown"};
	
	/// <summary>
	/// Ranks a perk by counting how many of the eight perkLevels entries are strictly below its
	/// level, so equal levels share a rank. For example, levels {3,1,2,5,5,5,5,5} give KEY (level
	/// 2) an order of 1.
	/// </summary>
	public static int GetPerkUnlockOrderNumber( PerkType perkType )
	{
		int levelToShow = PerkSystemManagerScript.perkLevels[(int)perkType];
		
		int numOrder = 0;
		for( int i = 0; i < PerkSystemManagerScript.perkLevels.Length; i++ )
		{
			if( PerkSystemManagerScript.perkLevels[i] < levelToShow )
			{
				numOrder++;
			}
		}
		
		return numOrder;
	}
	
	
	public static bool IsPerkEnabled( PerkType perkType )
	{
        // This reads the equipped flag, not the unlocked flag, and Start resets equipped flags to
        // 0.
        return (PlayerPrefs.GetInt("PerkEnabled_" + perkType.ToString(), 0 ) > 0 );
	}
	
	public static int GetNumPerks()
	{
		// Eight enum values minus NONE gives 7.
		return( Enum.GetValues( typeof( PerkSystemManagerScript.PerkType ) ).Length - 1 );
	}
	
	public static void UnlockPerk( PerkType perkType )
	{
		PlayerPrefs.SetInt (perkType.ToString(), 1 );
		// The count is taken after the new flag is written, so it includes the perk just unlocked.
		GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet( GameCenterManagerScript.AchievementIDCatagory.perks, GetNumPerksUnlocked() );
	}
	
	public static int GetNumPerksUnlocked()
	{
		int numUnlocked = 0;
		foreach( PerkType perkType in Enum.GetValues( typeof( PerkType ) ) )
		{
			if( PlayerPrefs.GetInt( perkType.ToString(), 0 ) > 0 )
			{
				numUnlocked++;
			}
		}
		
		return numUnlocked;
	}
	
	public MainMenuDirectorScript director;
	
	public PerkSlotScript [] perkSlots;
	public PerkSourceScript [] perkSources;
	
	public void fadeInFinished( bool unused )
	{
		// The flag argument is ignored; this only refreshes which sources are visible.
		RefreshPerkSourceAlphas();
	}
	
	// Use this for initialization
	public void Start () 
	{
		//Init slot/source colors / Locked panels
		foreach( PerkSlotScript perkSlot in perkSlots )
		{
			// Slots are opened first, because perkSlotAvaliable skips any slot whose locked panel
			// is active.
			perkSlot.BeginInit();
		}
		
		foreach( PerkType perkType in Enum.GetValues( typeof( PerkType ) ) )
		{
			int perkEnabled = PlayerPrefs.GetInt("PerkEnabled_" + perkType.ToString(), 0 );
			if( perkType != PerkType.NONE && perkEnabled > 0 )
			{
				// Perks are re-equipped in enum order, each into the lowest open empty slot, which
				// may not be the slot it held before.
				PerkSourceClicked( perkType );	
			}
		}
		
		//Clear written preferences
		foreach( PerkType perkType in Enum.GetValues( typeof( PerkType ) ) )
		{
			// Flags are cleared only after re-equipping, so the slots become the only record of
			// the selection until it is written again.
			PlayerPrefs.SetInt("PerkEnabled_" + perkType.ToString(), 0 );
		}
	}
	
	public bool AreAnyPerksUnlocked()
	{
		foreach( PerkType perkType in Enum.GetValues( typeof( PerkType ) ) )
		{
			if( PlayerPrefs.GetInt( perkType.ToString(), 0 ) > 0 )
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void WritePlayerPrefsForSelectedPerks()
	{
		// This only sets flags to 1 and never clears any. It depends on Start having set every
		// flag to 0 earlier.
		foreach( PerkSlotScript perkSlot in perkSlots )
		{
			// A slot left empty writes "PerkEnabled_NONE"; IsPerkEnabled is never asked about NONE.
			PlayerPrefs.SetInt("PerkEnabled_" + perkSlot.perkType.ToString(), 1 );
		}
	}
	
	/// <summary>
	/// Returns the lowest index among unlocked slots holding NONE. It returns perkSlots.Length when
	/// an unlocked slot already holds the perk or when no unlocked slot is empty. The scan runs
	/// downward, so each lower empty slot overwrites writeInPosition; for example, with open slots
	/// 0 to 2 and slots 1 and 2 empty, it returns 1.
	/// </summary>
	public int perkSlotAvaliable( PerkType typeToBePlaced )
	{
		int writeInPosition = perkSlots.Length;
		int numSlots = perkSlots.Length;
		for( int i = numSlots - 1; i > -1; --i )
		{
			PerkSlotScript perkSlot = perkSlots[i];
			if( !perkSlot.lockedPanel.gameObject.activeSelf )
			{
				if( perkSlot.perkType == typeToBePlaced )
				{
					// Returning numSlots means "do not place", which stops the same perk from
					// being equipped twice.
					return numSlots;
				}
				else if( perkSlot.perkType == PerkType.NONE )
				{
					writeInPosition = i;
				}
			}
		}
		
		return writeInPosition;
	}
	
	public void ShowPerkSource( PerkType perkToReturn, bool show )
	{
		for( int i = 0; i < perkSources.Length; i++ )
		{
			PerkSourceScript perkSource = perkSources[i];
			
			if( perkSource.slotPerkType == perkToReturn )
			{
				perkSource.ShowPerk( show );
			}
		}
	}
	
	/// <summary>
	/// Each source is shown first, then hidden if any open slot holds its perk. Locked slots are
	/// ignored.
	/// </summary>
	public void RefreshPerkSourceAlphas()
	{
		foreach( PerkSourceScript perkSource in perkSources )
		{	
			PerkType perkSourcesType = perkSource.slotPerkType;
			
			perkSource.ShowPerk( true );
			
			foreach( PerkSlotScript perkSlot in perkSlots )
			{
				if( !perkSlot.lockedPanel.gameObject.activeSelf && perkSlot.perkType != PerkType.NONE )
				{
					PerkType perkSlotsType = perkSlot.perkType;
					
					if( perkSlotsType == perkSourcesType )
					{
						perkSource.ShowPerk( false );
					}
				}
			}
		}
	}
	
	
	public void PerkSourceClicked( PerkType slotPerkType )
	{
		// This guard stops ShowPerk from indexing the tables with 1000.
		if( slotPerkType == PerkType.NONE )
		{
			return;
		}
		int firstSlotAvaliable = perkSlotAvaliable( slotPerkType );
		if( firstSlotAvaliable < perkSlots.Length )
		{
			perkSlots[ firstSlotAvaliable ].ShowPerk( slotPerkType );
		}
		
		RefreshPerkSourceAlphas();
	}
	
	public void PerkSlotClicked( int perkSlotNumber )
	{
		// A locked slot is bought only when every lower slot is already open, so slots unlock in
		// order.
		if( perkSlots[ perkSlotNumber ].lockedPanel.gameObject.activeSelf )
		{
			bool shouldUnlock = true;
			for( int i = 0; i < perkSlotNumber; i++ )
			{
				if( perkSlots[ i ].lockedPanel.gameObject.activeSelf )
				{
					shouldUnlock = false;
					break;
				}
			}
			
			if( shouldUnlock )
			{
				perkSlots[ perkSlotNumber ].Unlock();
			}
		}
		else if( perkSlots[ perkSlotNumber ].perkType != PerkType.NONE )
		{
			perkSlots[ perkSlotNumber ].EmptySlot();
		}
		
		RefreshPerkSourceAlphas();
	}
}
