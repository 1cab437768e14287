/*
 * One equip slot on the perk menu. It keeps both its visible state and the perk it holds in
 * perkType. The manager treats an active lockedPanel as meaning the slot is locked. BeginInit
 * compares the saved count of unlocked slots with perkSlotNumber, then shows the slot either as
 * open and empty or behind its price panel. Unlock spends emeralds through the main menu director
 * and, if that succeeds, saves perkSlotNumber + 1 as the unlocked count. ShowPerk and EmptySlot
 * switch between the perk icon with its labels and the empty label, and play the equip or unequip
 * sound.
 */
using UnityEngine;

public class PerkSlotScript : MonoBehaviour
{
	public enum NumPerkSlots
	{
		NUM_SLOTS0,
		NUM_SLOTS1,
		NUM_SLOTS2,
		NUM_SLOTS3,
		NONE = 1000
	}
	
	public static string [] perkSlotNames = { 	"PERK SLOT 0", 
												"PERK SLOT 1", 
												"PERK SLOT 2", 
												"PERK SLOT 3" 
											 };
	
    public static string [] perkSlotSpriteNames = { "PERK SLOT 0", 
                                                    "PERK SLOT 1", 
                                                    "submenu_perks_icon_slot2", 
                                                    "submenu_perks_icon_slot3" };

	public static string NumSlotsUnlockedString = "NumPerkSlotsUnlocked";

	/// <summary>
	/// This counts enum members rather than values, so it gives 4 as long as NONE is the only
	/// member beyond the four slots.
	/// </summary>
	public static int GetNumPerkSlots()
	{
		// Subtracts one from the enum's values, NONE among them.
		return( System.Enum.GetValues( typeof( PerkSlotScript.NumPerkSlots ) ).Length - 1 );
	}
	
	/// <summary>
	/// This defaults to 0, while BeginInit reads the same key with a default of 1. On a save with
	/// no purchases it therefore reports 0, even though slot 0 opens.
	/// </summary>
	public static int GetNumPerkSlotsUnlocked()
	{
		return( PlayerPrefs.GetInt( NumSlotsUnlockedString, 0 ) );
	}
	
	/// <summary>
	/// The sprite is first set to its atlas inner pixel size, then scaled evenly so its longer side
	/// is 80% of the background's shorter scale axis. For example, a 100x80 background and a 40x20
	/// sprite give 80 / 40 * 0.8 = 1.6, so 64x32.
	/// </summary>
	public static void fitSpriteInBackground( UISprite background, UISprite sprite )
	{
		float spriteScale = Mathf.Min( background.gameObject.transform.localScale.x, background.gameObject.transform.localScale.y );
		sprite.transform.localScale = new Vector3( sprite.sprite.inner.width, sprite.sprite.inner.height, 1.0f );
		float maxSpriteSizeDim = Mathf.Max( sprite.transform.localScale.x, sprite.transform.localScale.y );
		sprite.transform.localScale *= ( spriteScale / maxSpriteSizeDim ) * 0.8f;
	}

	public UILabel label;
	public UILabel descriptionLabel;
	
	public UIPanel lockedPanel;
	public UILabel slotPriceLabel;
	public int emeraldCost;
	
	public UISprite sprite;
	public UISprite background;
	
	public UILabel emptyLabel;
	
	public PerkSystemManagerScript.PerkType perkType;
	
	public PerkSystemManagerScript perkSystemManagerScript;
	public int perkSlotNumber;
	
	public void BeginInit()
	{
		perkType = PerkSystemManagerScript.PerkType.NONE;
		
		// The default of 1 keeps slot 0 open on a fresh save. A slot is open when its number is
		// below the saved count.
		int numSlotsUnlocked = PlayerPrefs.GetInt( NumSlotsUnlockedString, 1 );
		if( numSlotsUnlocked > perkSlotNumber )
		{
			SetAsUnlocked();
		}
		else
		{
			// Init shows the locked panel with the emerald price and hides the icon and
			// background.
			Init();
		}
	}

	public void Init()
	{
		lockedPanel.gameObject.SetActive( true );

        slotPriceLabel.text = string.Empty + emeraldCost.ToString();
        sprite.alpha = 0.0f;
		sprite.gameObject.SetActive( false );
		background.gameObject.SetActive( false );
		fitSpriteInBackground( background, sprite );
	}
	
	public void Unlock()
	{
		MainMenuDirectorScript mainMenuDirector = GameObject.Find( "MainMenuDirector" ).GetComponent<MainMenuDirectorScript>();
		mainMenuDirector.emeraldPanelScript.FetchStoredEmeraldCount();
		// If RemoveEmeralds returns false, nothing changes.
		if( mainMenuDirector.emeraldPanelScript.RemoveEmeralds( emeraldCost ) )
		{
			SetAsUnlocked();
	        // This saves a count rather than a flag, so unlocking slot 2 saves 3. PerkSlotClicked
	        // only gets here once every lower slot is open.
	        PlayerPrefs.SetInt(NumSlotsUnlockedString, this.perkSlotNumber + 1);
			GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet( GameCenterManagerScript.AchievementIDCatagory.slots, this.perkSlotNumber + 1 );
			MainMenuDirectorScript.PlaySoundEffect( perkSystemManagerScript.director.itemPurchasedWithEmeraldsSfx );
		}
	}
	
	/// <summary>
	/// Leaves the slot open with no perk and only the empty label showing.
	/// </summary>
	private void SetAsUnlocked()
	{
		lockedPanel.gameObject.SetActive( false );
		sprite.alpha = 0.0f;
		sprite.gameObject.SetActive( false );
		background.gameObject.SetActive( false );
		
		perkType = PerkSystemManagerScript.PerkType.NONE;
		label.text = string.Empty;
		descriptionLabel.text = string.Empty;
		
		emptyLabel.gameObject.SetActive( true );
	}
	
	public void OnClick()
	{
		perkSystemManagerScript.PerkSlotClicked( perkSlotNumber );
	}
	
	public void EmptySlot()
	{
		sprite.alpha = 0.0f;
		sprite.gameObject.SetActive( false );
		background.gameObject.SetActive( false );
		emptyLabel.gameObject.SetActive( true );		
		
		label.text = string.Empty;
		descriptionLabel.text = string.Empty;
		perkType = PerkSystemManagerScript.PerkType.NONE;
		
		MainMenuDirectorScript.PlaySoundEffect( perkSystemManagerScript.director.unequipPerkSfx );
	}
	
	/// <summary>
	/// perkTypeIn is used as an index into three parallel string tables, so it has to be a real
	/// perk. NONE (1000) is past their end, and PerkSourceClicked returns early on NONE.
	/// </summary>
	public void ShowPerk( PerkSystemManagerScript.PerkType perkTypeIn )
	{
		perkType = perkTypeIn;
		sprite.spriteName = PerkSystemManagerScript.perkTypeImageNames[ ( int )perkTypeIn ];
		
		sprite.gameObject.SetActive( true );
		background.gameObject.SetActive( true );
		emptyLabel.gameObject.SetActive( false );		
		
		sprite.alpha = 1.0f;
		
		label.text =  PerkSystemManagerScript.perkTypeNameStrings[ ( int )perkTypeIn  ];
		descriptionLabel.text = PerkSystemManagerScript.perkTypeDescriptionStrings[ ( int )perkTypeIn ];
		
		// The fit is redone after the sprite name changes, because the new sprite's inner size
		// sets the scale.
		fitSpriteInBackground( background, sprite );
		
		MainMenuDirectorScript.PlaySoundEffect( perkSystemManagerScript.director.equipPerkSfx );
	}
}
