/*
 * Each frame, shows the award for the player's current goal level as a sprite and a name taken
 * from that level's award entry. It hides the sprite and shows NONE when there is no entry. The
 * sprite is then scaled to a fixed height, keeping the aspect ratio of its inner rect.
 */
using UnityEngine;

public class GoalLevelUnlockNextSpriteScript : MonoBehaviour {
	public UISprite sprite;
	public UILabel AwardName;
	public float targetSpriteHeight;

	public void Update() {
		GoalTrackerScript goalTracker = GoalTrackerScript.GetInstance();
		sprite.gameObject.SetActive(true);
        // The current level indexes levelAwards directly, so a level at or past the array's end,
        // or a null entry, falls through to the NONE branch.
        if(GoalTrackerScript.GetCurrentLevel() < goalTracker.levelAwards.Length && goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()] != null) {
			// Only the first field that is set gets shown, checked in the order perk, weapon, perk
			// slot, keys. Each enum value doubles as the index into its matching sprite-name and
			// display-name arrays.
			if(goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].perkType != PerkSystemManagerScript.PerkType.NONE) {
				int spriteIndex = (int)goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].perkType;
				sprite.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerksAtlas");
				sprite.spriteName = PerkSystemManagerScript.perkTypeImageNames[spriteIndex];
				AwardName.text = PerkSystemManagerScript.perkTypeNameStrings[spriteIndex];
			} else if(goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].weaponType != WeaponParentScript.Weapons.None) {
				int spriteIndex = (int)goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].weaponType;
				sprite.atlas = AtlasResolutionSwitcher.instance.GetAtlas("ShopWeaponsAtlas");
				sprite.spriteName = WeaponParentScript.weaponSpriteNames[spriteIndex];
				AwardName.text = WeaponParentScript.weaponDisplayNames[spriteIndex];
			} else if(goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].perkSlot != PerkSlotScript.NumPerkSlots.NONE) {
				int spriteIndex = (int)goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].perkSlot;
				sprite.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerkSlotAwardsAtlas");
				sprite.spriteName = PerkSlotScript.perkSlotSpriteNames[spriteIndex];
				AwardName.text = PerkSlotScript.perkSlotNames[spriteIndex];
			} else if(goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].numKeysAwarded > 0) {
				sprite.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerkSlotAwardsAtlas");
				sprite.spriteName = "submenu_shop_misc_icon_key";
				AwardName.text = goalTracker.levelAwards[GoalTrackerScript.GetCurrentLevel()].numKeysAwarded + " KEYS";
			}

		} else {
			sprite.gameObject.SetActive(false);
			AwardName.text = "NONE";
		}

		// An inner rect of 60 by 30 with targetSpriteHeight 50 gives a scale of 100 by 50.
		if(sprite.sprite != null) {
			float width = sprite.sprite.inner.width;
			float height = sprite.sprite.inner.height;
			sprite.gameObject.transform.localScale = new Vector3(width / height * targetSpriteHeight, targetSpriteHeight, 0);
		}
	}
	
}
