/*
 * Builds the object trees of the intro and main-menu scenes in code, wiring each script field by
 * hand. BuildIntro makes the intro's loading panel. BuildMainMenu makes the director and its
 * audio, the atlases, the NGUI root and camera, every menu panel with its buttons, and a separate
 * loading root. The private helpers each create a named child, add a component and fill its
 * fields, so each panel is a chain of calls that ends in references stored on the director or on
 * other scripts. The two static atlas fields are shared state that BuildMainMenu sets before any
 * helper reads them. Menu panels start inactive, and both UI roots are scaled only after every
 * child is in place.
 */
using System.Collections.Generic;
using UnityEngine;

// Scenes 0 (intro) and 1 (main menu) as the game's scenes hold them: the objects the scripts find
// or are wired to, with their clips and values. Blank art: the atlases only list sprite names.
public static class MenuScenes
{
	/// <summary>
	/// MakeToggle, MakeCheckbox, MakeSectionToggle, MakeRow, MakeCurrencyIndicator, MakeGoalCards
	/// and MakeDisplay all read this field. It stays null until BuildMainMenu assigns it in its
	/// atlas step, so calling those helpers earlier would hand their sprites a null atlas.
	/// </summary>
	static UIAtlas menuAtlas;
	/// <summary>
	/// Read only inside BuildMainMenu: by the perk shop rows, the perk slot icons and the perk
	/// sources.
	/// </summary>
	static UIAtlas perksAtlas;

	/// <summary>
	/// Makes one root object holding the intro script and a child label reading LOADING. It uses
	/// neither static atlas field, so it can run before BuildMainMenu.
	/// </summary>
	public static void BuildIntro()
	{
		GameObject intro = new GameObject("IntroLoadingPanel");
		intro.AddComponent<IntroLoadingPanelScript>();
		MakeLabel(intro, "IntroLoadingLabel", "LOADING");
	}

	public static void BuildMainMenu()
	{
		// The director is a root object whose children hold the two audio sources. The shop, every
		// shop row, the perk system, the game-over panel and the AdColony listener are all handed
		// this same director, and it collects the panels, counters and popups made below.
		GameObject directorObject = new GameObject("MainMenuDirector");
		MainMenuDirectorScript director = directorObject.AddComponent<MainMenuDirectorScript>();
		director.musicAudioSource = Make(directorObject, "MusicAudioSource").AddComponent<AudioSource>();
		// Only the music source loops; the effects source keeps AudioSource's default of not
		// looping.
		director.musicAudioSource.loop = true;
		director.effectsAudioSource = Make(directorObject, "EffectsAudioSource").AddComponent<AudioSource>();
		// Thirteen clips, each made by SceneParts.Sound from a name and a number, are stored
		// straight onto the director's fields.
		director.mainMenuLoop = SceneParts.Sound("MainMenuLoop", 60f);
		director.gameOverMenuLoop = SceneParts.Sound("GameOverMenuLoop", 60f);
		director.buttonPressClip = SceneParts.Sound("ButtonPress", 0.2f);
		director.buttonBackClip = SceneParts.Sound("ButtonBack", 0.2f);
		director.goalAppearClip = SceneParts.Sound("GoalAppear", 0.5f);
		director.goalCompletedClip = SceneParts.Sound("GoalCompleted", 1f);
		director.achievementUnlockedClip = SceneParts.Sound("AchievementUnlocked", 1.5f);
		director.GameOverCounterParticlesClip = SceneParts.Sound("GameOverCounterParticles", 0.5f);
		director.GameOverCountersCompleteParticlesClip = SceneParts.Sound("GameOverCountersCompleteParticles", 1f);
		director.itemPurchasedSfx = SceneParts.Sound("ItemPurchased", 0.5f);
		director.itemPurchasedWithEmeraldsSfx = SceneParts.Sound("ItemPurchasedWithEmeralds", 0.5f);
		director.equipPerkSfx = SceneParts.Sound("EquipPerk", 0.3f);
		director.unequipPerkSfx = SceneParts.Sound("UnequipPerk", 0.3f);

		// Atlases: every sprite name the scripts set, each a blank 64x64.
		GameObject atlasesObject = new GameObject("Atlases");
		// The switcher's array is filled only once all four atlases exist, in the order menu,
		// perks, weapons, slot awards.
		AtlasResolutionSwitcher switcher = atlasesObject.AddComponent<AtlasResolutionSwitcher>();
		// The menu atlas lists fixed names used by the helpers and scripts. The perks and weapons
		// atlases take their names from those scripts' own static arrays, so a name added to
		// either array gets a sprite here on the next build.
		menuAtlas = SceneParts.Atlas(atlasesObject, "MenuAtlas", new string[] { "submenu_shop_item_bg_unlocked", "submenu_shop_item_bg_locked", "submenu_settings_controls_btn_touch", "submenu_settings_controls_btn_tilt", "submenu_settings_controls_btn_stick", "submenu_equip_perk_btn", "submenu_equip_perk_btn_empty", "submenu_settings_btn_on", "submenu_settings_btn_off", "submenu_tab_active", "submenu_tab_inactive", "submenu_goals_unlock_price", "submenu_goals_completed", "currency_emerald", "currency_key" });
		perksAtlas = SceneParts.Atlas(atlasesObject, "PerksAtlas", PerkSystemManagerScript.perkTypeImageNames);
		UIAtlas weaponsAtlas = SceneParts.Atlas(atlasesObject, "ShopWeaponsAtlas", WeaponParentScript.weaponSpriteNames);
		// These are the names for the goals panel's next-award sprite, which is given this atlas
		// further down.
		UIAtlas slotAwardsAtlas = SceneParts.Atlas(atlasesObject, "PerkSlotAwardsAtlas", new string[] { "PERK SLOT 0", "PERK SLOT 1", "submenu_perks_icon_slot2", "submenu_perks_icon_slot3", "submenu_shop_misc_icon_key" });
		switcher.atlases = new UIAtlas[] { menuAtlas, perksAtlas, weaponsAtlas, slotAwardsAtlas };

		// The UI root: scaled at the end (children keep their world scale when parented), NGUI's
		// way, so its height of 720 units fills the camera's 2.
		GameObject uiRootObject = new GameObject("UIRoot2D");
		UIRoot uiRoot = uiRootObject.AddComponent<UIRoot>();
		// The camera is a child of the root. With orthographicSize 1 it sees 2 world units from
		// top to bottom, and the final root scale maps the UI height onto those 2 units.
		Camera nguiCamera = Make(uiRootObject, "NGUICamera").AddComponent<Camera>();
		nguiCamera.orthographic = true;
		nguiCamera.orthographicSize = 1f;
		director.nguiCamera = nguiCamera;
		director.UIRoot2D = uiRoot;

		// A flying gem, copied by the emerald counters' pools.
		GameObject emeraldPrefab = new GameObject("Emerald");
		EmeraldScript emeraldScript = emeraldPrefab.AddComponent<EmeraldScript>();
		emeraldScript.tr = emeraldPrefab.AddComponent<TrailRenderer>();
		emeraldScript.EmeraldTrailTime = 0.3f;
		emeraldScript.initialAngularVelocity = new Vector3(0f, 0f, 5f);
		emeraldScript.MoveSpeed = 2f;
		Host.MakePrefab(emeraldPrefab);

		// Emerald and key counters in the top right corner.
		GameObject currencyDisplay = Make(uiRootObject, "CurrencyDisplay");
		// The dropdown's items list the emerald panel first and the key panel second. The key
		// panel sits 60 units below in the display's local space.
		DropdownDisplayPanelScript dropdown = currencyDisplay.AddComponent<DropdownDisplayPanelScript>();
		dropdown.rightOffset = 150f;
		// MakeEmeraldPanel names its child "EmeraldPanel" and gives it a UIPanel. The dropdown's
		// items array later reads that UIPanel back with GetComponent.
		director.emeraldPanelScript = MakeEmeraldPanel(currencyDisplay, "Emerald", emeraldPrefab, nguiCamera);
		GameObject keyPanelObject = Make(currencyDisplay, "KeyPanel");
		// The key panel is built inline rather than through MakeEmeraldPanel. It gets a UIPanel
		// and a KeyPanelScript but no prefab or camera, and MakeCurrencyIndicator adds its
		// "currency_key" icon and count label.
		keyPanelObject.AddComponent<UIPanel>();
		director.keyPanelScript = keyPanelObject.AddComponent<KeyPanelScript>();
		director.keyPanelScript.label = MakeCurrencyIndicator(keyPanelObject, "Key", "currency_key");
		keyPanelObject.transform.localPosition = new Vector3(0f, -60f, 0f);
		dropdown.items = new UIPanel[] { director.emeraldPanelScript.GetComponent<UIPanel>(), keyPanelObject.GetComponent<UIPanel>() };

		// All six menu panels come from MakeMenuPanel, so each starts inactive with fadeTime 0.3.
		// Nothing in this method activates any of them, the main panel included.
		MainMenuMainMenuPanelScript mainPanel = MakeMenuPanel<MainMenuMainMenuPanelScript>(uiRootObject, "MainPanel");
		MainMenuPanelScript settingsPanel = MakeMenuPanel<MainMenuPanelScript>(uiRootObject, "SettingsPanel");
		CreditsPanelScript creditsPanel = MakeMenuPanel<CreditsPanelScript>(uiRootObject, "CreditsPanel");
		MainMenuShopPanelScript shopPanel = MakeMenuPanel<MainMenuShopPanelScript>(uiRootObject, "ShopPanel");
		MainMenuPlayPanelScript playPanel = MakeMenuPanel<MainMenuPlayPanelScript>(uiRootObject, "PlayPanel");
		MainMenuGameOverPanelScript gameOverPanel = MakeMenuPanel<MainMenuGameOverPanelScript>(uiRootObject, "GameOverPanel");
		// Only the main and game-over panels are stored on the director. The other panels are
		// reached through the buttons that show them.
		director.mainMenuPanelScript = mainPanel;
		director.mainMenuGameOverPanelScript = gameOverPanel;

		// Main panel.
		GameObject main = mainPanel.gameObject;
		MakeLabel(main, "MainTitle", "MAIN MENU");
		// The play button is kept in a variable because its targets do not exist yet. These are
		// the play panel, the perk system, the equip tab and the goals button, all assigned in the
		// play-panel section.
		MainMenuShowPlayPanelButtonScript playButton = MakeButton<MainMenuShowPlayPanelButtonScript>(main, "PlayButton", "PLAY");
		director.mainMenuShowPlayPanelButtonScript = playButton;
		// Each nav button hides the main panel and shows its target. The way back is the BACK
		// button that MakeBackButton gives each target panel.
		MakeNavButton(main, "ShopButton", "SHOP", mainPanel, shopPanel);
		MakeNavButton(main, "SettingsButton", "SETTINGS", mainPanel, settingsPanel);
		MakeNavButton(main, "CreditsButton", "CREDITS", mainPanel, creditsPanel);
		GameObject social = Make(main, "SocialButtons");
		MainMenuUIPositionAtScreenPosScript socialPosition = social.AddComponent<MainMenuUIPositionAtScreenPosScript>();
		socialPosition.targetScreenPos = new Vector3(0f, 0f, 0.5f);
		socialPosition.localPosOffset = new Vector3(60f, 60f, 0f);
		MakeButton<FacebookButtonScript>(social, "FacebookButton", "FACEBOOK");
		// Of the social buttons, only the Twitter button sets isMainMenuTwitterButton. Of the two
		// GameCenter buttons, only the achievements one sets showAchievements; the leaderboards
		// one keeps the field's default.
		MakeButton<TwitterButtonScript>(social, "TwitterButton", "TWITTER").isMainMenuTwitterButton = true;
		MakeButton<MainMenuMoreGamesButtonScript>(social, "MoreGamesButton", "MORE GAMES");
		MakeButton<GameCenterButtonScript>(social, "AchievementsButton", "ACHIEVEMENTS").showAchievements = true;
		MakeButton<GameCenterButtonScript>(social, "LeaderboardsButton", "LEADERBOARDS");
		GameObject longestRun = Make(main, "LongestRunDisplay");
		LongestRunDisplayScript longestRunScript = longestRun.AddComponent<LongestRunDisplayScript>();
		// Both longest-run labels start with empty text, and the script is given fadeTime 0.5 and
		// stayTime 2.
		longestRunScript.titleLabel = MakeLabel(longestRun, "LongestRunTitle", "");
		longestRunScript.numericDisplay = MakeLabel(longestRun, "LongestRunValue", "");
		longestRunScript.fadeTime = 0.5f;
		longestRunScript.stayTime = 2f;

		// Settings panel.
		GameObject settings = settingsPanel.gameObject;
		MakeLabel(settings, "SettingsTitle", "SETTINGS");
		// BACK buttons receive the camera and UI root along with the two panels to swap; the nav
		// buttons get only the panels.
		MakeBackButton(settings, "SettingsBackButton", settingsPanel, mainPanel, nguiCamera, uiRoot);
		// The label text doubles as the setting's name: "SFX" becomes playerPrefName "SFX", with
		// texts "SFX ON" and "SFX OFF".
		MakeToggle(settings, "SfxToggle", "SFX");
		MakeToggle(settings, "MusicToggle", "MUSIC");
		// Each checkbox carries one control scheme as its playerPrefName.
		ControlCheckboxScript touch = MakeCheckbox(settings, "TouchControlCheckbox", "TOUCH", ControlCheckboxScript.CONTROL_SCHEME.TOUCH_CONTROL);
		ControlCheckboxScript tilt = MakeCheckbox(settings, "TiltControlCheckbox", "TILT", ControlCheckboxScript.CONTROL_SCHEME.TILT_CONTROL);
		ControlCheckboxScript stick = MakeCheckbox(settings, "StickControlCheckbox", "STICK", ControlCheckboxScript.CONTROL_SCHEME.STICK_CONTROL);
		// Once all three checkboxes exist, each gets the other two. Touch lists tilt and stick,
		// tilt lists touch and stick, and stick lists touch and tilt.
		touch.otherControls = new ControlCheckboxScript[] { tilt, stick };
		tilt.otherControls = new ControlCheckboxScript[] { touch, stick };
		stick.otherControls = new ControlCheckboxScript[] { touch, tilt };
		// The selector's image is a sibling sprite under the settings panel, not a child of the
		// selector, and it starts with an empty sprite name.
		ControlSelectionScript selector = MakeButton<ControlSelectionScript>(settings, "ControlSelector", "CONTROLS");
		selector.image = MakeSprite(settings, "ControlSelectorImage", menuAtlas, "");
		MakeButton<ResetTutorialScript>(settings, "ResetTutorialButton", "RESET TUTORIAL");
		MakeButton<ResetAllPlayerPrefsScript>(settings, "DeleteAllDataButton", "DELETE ALL DATA");

		// Credits panel: one label pair per entry, copied from the prefab.
		GameObject credits = creditsPanel.gameObject;
		MakeBackButton(credits, "CreditsBackButton", creditsPanel, mainPanel, nguiCamera, uiRoot);
		// The credit label is a root object, not under the credits panel, so its local position of
		// -30 is also its world position. Its two labels are its children, and it is passed to
		// Host.MakePrefab before the panel stores it.
		GameObject creditLabel = new GameObject("CreditsLabel");
		CreditsLabelScript creditLabelScript = creditLabel.AddComponent<CreditsLabelScript>();
		creditLabelScript.Label = MakeLabel(creditLabel, "CreditsLabelName", "");
		creditLabelScript.Text = MakeLabel(creditLabel, "CreditsLabelText", "");
		creditLabel.transform.localPosition = new Vector3(0f, -30f, 0f);
		Host.MakePrefab(creditLabel);
		creditsPanel.creditLabelPrefab = creditLabel;
		// Four entries in order. Only ART sets addedSpacingAfter (40); the others pass 0, and the
		// last passes an empty info string.
		creditsPanel.creditInfos = new CreditsPanelScript.CreditInfo[] { Credit("GAME DESIGN", "The Studio Team", 0f), Credit("PROGRAMMING", "The Studio Team", 0f), Credit("ART", "The Studio Team", 40f), Credit("THANKS FOR PLAYING", "", 0f) };
		creditsPanel.creditLabelSpacing = 100f;
		creditsPanel.CreditMoveSpeed = 60f;
		creditsPanel.FadeStartPercentage = 0.3f;
		creditsPanel.FadeEndPercentage = 0.5f;

		// Shop panel: section toggles on the bar, a section of rows each.
		GameObject shopPanelObject = shopPanel.gameObject;
		MakeBackButton(shopPanelObject, "ShopBackButton", shopPanel, mainPanel, nguiCamera, uiRoot);
		// The shop's working script sits on a child "Shop", separate from the panel's
		// MainMenuShopPanelScript, which points to it through shopPanelScript.
		GameObject shopObject = Make(shopPanelObject, "Shop");
		ShopPanelScript shop = shopObject.AddComponent<ShopPanelScript>();
		shopPanel.shopPanelScript = shop;
		shop.director = director;
		// This background has no component at all; it is only an object scaled to 1280 by 720.
		Make(shopObject, "ShopBackground").transform.localScale = new Vector3(1280f, 720f, 1f);
		// The bar carries the shop's backgroundPanel UIPanel and is the parent of the four section
		// toggles.
		shop.bar = Make(shopObject, "ShopBar");
		shop.backgroundPanel = shop.bar.AddComponent<UIPanel>();
		// The four sections are children of this scroll panel, which also carries a SpringPanel.
		shop.scrollPanel = Make(shopObject, "ShopScrollPanel").AddComponent<UIPanel>();
		shop.scrollPanelSp = shop.scrollPanel.gameObject.AddComponent<SpringPanel>();
		// An empty array, not null, so the field holds zero columns.
		shop.settingsPanelColumnScripts = new SettingsPanelColumScript[0];
		shop.perkPanelHorizontalSpacing = 200f;
		GameObject weaponsSection = Make(shop.scrollPanel.gameObject, "WeaponsSection");
		GameObject perksSection = Make(shop.scrollPanel.gameObject, "PerksSection");
		GameObject keysSection = Make(shop.scrollPanel.gameObject, "KeysSection");
		GameObject emeraldsSection = Make(shop.scrollPanel.gameObject, "EmeraldsSection");
		// The shop sections have no UIPanel yet, so MakeSectionToggle adds one to each and points
		// the toggle at it.
		MainMenuShopSectionToggleButtonScript weaponsToggle = MakeSectionToggle(shop.bar, "WeaponsButton", "WEAPONS", weaponsSection, shop);
		MainMenuShopSectionToggleButtonScript perksToggle = MakeSectionToggle(shop.bar, "PerksButton", "PERKS", perksSection, shop);
		MainMenuShopSectionToggleButtonScript keysToggle = MakeSectionToggle(shop.bar, "KeysButton", "KEYS", keysSection, shop);
		MainMenuShopSectionToggleButtonScript emeraldsToggle = MakeSectionToggle(shop.bar, "EmeraldsButton", "EMERALDS", emeraldsSection, shop);
		// SetOthers gives each of the four toggles the other three.
		SetOthers(new MainMenuShopSectionToggleButtonScript[] { weaponsToggle, perksToggle, keysToggle, emeraldsToggle });
		// MakeSectionToggle starts every tab on the inactive sprite. The weapons tab is switched
		// to its active sprite by hand so it matches the only section left active; the three lines
		// below hide the rest.
		weaponsToggle.sprite.spriteName = weaponsToggle.activeSpriteName;
		perksSection.SetActive(false);
		keysSection.SetActive(false);
		emeraldsSection.SetActive(false);

		// The contacting panel is a child of the UI root, with its UIPanel on its own object. It
		// is handed to the shop here and to every row through MakeRow.
		ContactingAppStorePanelScript contacting = Make(uiRootObject, "ContactingAppStorePanel").AddComponent<ContactingAppStorePanelScript>();
		contacting.panel = contacting.gameObject.AddComponent<UIPanel>();
		contacting.appearTime = 0.5f;
		MakeLabel(contacting.gameObject, "ContactingAppStoreLabel", "CONTACTING APP STORE...");
		shop.contactingAppStorePanelScript = contacting;

		// MakeRow appends every row to this list in creation order. The order is five weapons,
		// unlock-all, one row per perk, two key packs, three emerald packs and the free-emeralds
		// row.
		List<ShopPanelRowScript> rows = new List<ShopPanelRowScript>();
		WeaponParentScript.Weapons[] shopWeapons = { WeaponParentScript.Weapons.DualRevolvers, WeaponParentScript.Weapons.Rifle, WeaponParentScript.Weapons.Shotgun, WeaponParentScript.Weapons.Crossbow, WeaponParentScript.Weapons.MachineGun };
		int[] weaponCosts = { 1500, 2000, 3000, 4000, 5000 };
		// shopWeapons and weaponCosts are parallel arrays of length 5. For example, i = 2 gives
		// row "BuyShotgun" at cost 3000, with its display name and sprite name looked up by
		// casting Shotgun to int.
		for (int i = 0; i < shopWeapons.Length; i++)
		{
			ShopPanelPurchaseUpgradeScript row = MakeRow<ShopPanelPurchaseUpgradeScript>(weaponsSection, "Buy" + shopWeapons[i], WeaponParentScript.weaponDisplayNames[(int)shopWeapons[i]], "A new weapon for your runs", weaponCosts[i], director, shop, contacting, rows);
			row.weaponUpgrade = shopWeapons[i];
			row.productSprite.atlas = weaponsAtlas;
			row.productSprite.spriteName = WeaponParentScript.weaponSpriteNames[(int)shopWeapons[i]];
			// Each weapon row gets a child stats panel with its own UIPanel and a single label.
			row.weaponStatsPanel = Make(row.gameObject, "Buy" + shopWeapons[i] + "Stats").AddComponent<UIPanel>();
			MakeLabel(row.weaponStatsPanel.gameObject, "Buy" + shopWeapons[i] + "StatsLabel", "DAMAGE / RATE / CLIP");
		}
		// The unlock-all row costs 12000. Its product sprite keeps the menu atlas and the empty
		// sprite name that MakeRow gave it.
		UnlockAllShopPanelScript unlockAll = MakeRow<UnlockAllShopPanelScript>(weaponsSection, "BuyAllWeapons", "UNLOCK ALL WEAPONS", "Every weapon at once", 12000, director, shop, contacting, rows);
		unlockAll.notAvailableAlpha = 0.5f;
		List<PurchasePerkPanelScript> perkRows = new List<PurchasePerkPanelScript>();
		// The loop treats PerkType values 0 to GetNumPerks()-1 as the perks. It indexes the name,
		// description and image arrays with the same i, so each array needs at least that many
		// entries.
		for (int i = 0; i < PerkSystemManagerScript.GetNumPerks(); i++)
		{
			PerkSystemManagerScript.PerkType perk = (PerkSystemManagerScript.PerkType)i;
			// Perk rows pass cost 0, so MakeRow sets priceString to "0". They also go into
			// perkRows, which becomes the shop's perkPanelScripts.
			PurchasePerkPanelScript row = MakeRow<PurchasePerkPanelScript>(perksSection, "Buy" + perk, PerkSystemManagerScript.perkTypeNameStrings[i], PerkSystemManagerScript.perkTypeDescriptionStrings[i], 0, director, shop, contacting, rows);
			row.perkType = perk;
			row.productSprite.atlas = perksAtlas;
			row.productSprite.spriteName = PerkSystemManagerScript.perkTypeImageNames[i];
			row.unlockLevelNumberLabel = MakeLabel(row.gameObject, "Buy" + perk + "Level", "");
			perkRows.Add(row);
		}
		shop.perkPanelScripts = perkRows.ToArray();
		// Three keys cost 300 and ten cost 900; both add keys with a 0.2 delay.
		ShopPanelPurchaseKeysScript keys3 = MakeRow<ShopPanelPurchaseKeysScript>(keysSection, "Buy3Keys", "3 KEYS", "Open treasure chests", 300, director, shop, contacting, rows);
		keys3.numKeys = 3;
		keys3.keyAddDelay = 0.2f;
		ShopPanelPurchaseKeysScript keys10 = MakeRow<ShopPanelPurchaseKeysScript>(keysSection, "Buy10Keys", "10 KEYS", "Open treasure chests", 900, director, shop, contacting, rows);
		keys10.numKeys = 10;
		keys10.keyAddDelay = 0.2f;
		int[] packSizes = { 1000, 5500, 12000 };
		string[] packPrices = { "$0.99", "$4.99", "$9.99" };
		// packSizes and packPrices are parallel. For example, i = 1 gives "Buy5500Emeralds" titled
		// "5500 EMERALDS", with priceString "$4.99" replacing MakeRow's "0", and both product ids
		// "emeralds_5500".
		for (int i = 0; i < packSizes.Length; i++)
		{
			PurchaseEmeraldsShopScript pack = MakeRow<PurchaseEmeraldsShopScript>(emeraldsSection, "Buy" + packSizes[i] + "Emeralds", packSizes[i] + " EMERALDS", "An emerald pack", 0, director, shop, contacting, rows);
			pack.numEmeralds = packSizes[i];
			pack.priceString = packPrices[i];
			pack.googleProductId = "emeralds_" + packSizes[i];
			pack.storeKitProductId = "emeralds_" + packSizes[i];
			// Packs are never owned: no panel hides their price.
			pack.pricePanel = null;
		}
		// MakeRow creates the price label with empty text and sets only priceString. The free row
		// therefore writes "FREE" into the label itself. Its pricePanel field is cleared, but the
		// panel object MakeRow made stays in the row.
		FreeEmeraldsTapJoyButtonScript freeEmeralds = MakeRow<FreeEmeraldsTapJoyButtonScript>(emeraldsSection, "FreeEmeraldsButton", "FREE EMERALDS", "Earn emeralds with offers", 0, director, shop, contacting, rows);
		freeEmeralds.priceString = "FREE";
		freeEmeralds.pricePanel = null;
		freeEmeralds.priceLabel.text = freeEmeralds.priceString;
		// The array is taken after the last MakeRow call; a row made later would not be in it.
		shop.shopPanelRowScripts = rows.ToArray();
		// The listener sits on its own child of the UI root and is given the director.
		Make(uiRootObject, "AdColonyEventListener").AddComponent<AdColonyEventListener>().director = director;

		// Play panel: equip perks and goals, then go.
		GameObject play = playPanel.gameObject;
		MakeBackButton(play, "PlayBackButton", playPanel, mainPanel, nguiCamera, uiRoot);
		// The GO button hides the play panel and gets the camera, the root and offset 0.2. The
		// perk system and loading panel are given to it further down.
		MainMenuFinalPlayButtonScript goButton = MakeButton<MainMenuFinalPlayButtonScript>(play, "GoButton", "GO!");
		goButton.menuToHide = playPanel;
		goButton.nguiCamera = nguiCamera;
		goButton.nguiRoot2d = uiRoot;
		goButton.offset = 0.2f;
		playPanel.mainMenuFinalPlayButtonScript = goButton;
		// This one perk system is shared by the GO button, the play button, every perk slot and
		// every perk source.
		PerkSystemManagerScript perkSystem = Make(play, "PerkSystemManager").AddComponent<PerkSystemManagerScript>();
		perkSystem.director = director;
		goButton.perkSystemManagerScript = perkSystem;
		GameObject playTabs = Make(play, "PlayTabs");
		GameObject equipPanel = Make(play, "EquipPanel");
		// The equip and goals panels get their UIPanel before MakeSectionToggle runs. It then
		// reuses that UIPanel instead of adding a second one.
		equipPanel.AddComponent<UIPanel>();
		equipPanel.AddComponent<EquipPanelScript>();
		GameObject goalsPanel = Make(play, "GoalsPanel");
		goalsPanel.AddComponent<UIPanel>();
		goalsPanel.AddComponent<GoalsPanelScript>();
		// Passing null for the shop leaves these two tabs with no ShopPanelScript.
		MainMenuShopSectionToggleButtonScript equipTab = MakeSectionToggle(playTabs, "EquipTabButton", "EQUIP", equipPanel, null);
		MainMenuShopSectionToggleButtonScript goalsTab = MakeSectionToggle(playTabs, "GoalsTabButton", "GOALS", goalsPanel, null);
		SetOthers(new MainMenuShopSectionToggleButtonScript[] { equipTab, goalsTab });
		// Unlike the shop, both play sections start hidden and neither tab is set active here. The
		// play button instead is given equipTab.
		equipPanel.SetActive(false);
		goalsPanel.SetActive(false);
		playButton.menuToHide = mainPanel;
		playButton.menuToShow = playPanel;
		playButton.perkSystemManager = perkSystem;
		playButton.equipPanelButtonScript = equipTab;

		// Four costs give four slots; slot i costs slotCosts[i]. For example, PerkSlot0 costs 0
		// and PerkSlot3 costs 6000.
		int[] slotCosts = { 0, 1500, 3000, 6000 };
		perkSystem.perkSlots = new PerkSlotScript[slotCosts.Length];
		for (int i = 0; i < slotCosts.Length; i++)
		{
			string name = "PerkSlot" + i;
			// Passing null text means the slot object gets no label of its own. Its name and
			// description are child labels.
			PerkSlotScript slot = MakeButton<PerkSlotScript>(equipPanel, name, null);
			slot.perkSlotNumber = i;
			slot.emeraldCost = slotCosts[i];
			slot.perkType = PerkSystemManagerScript.PerkType.NONE;
			slot.perkSystemManagerScript = perkSystem;
			slot.label = MakeLabel(slot.gameObject, name + "Name", "");
			slot.descriptionLabel = MakeLabel(slot.gameObject, name + "Description", "");
			// The background is scaled 100 by 100, and the icon starts on "Question_mark" from the
			// perks atlas. The EMPTY label starts hidden, and the locked panel holds both the
			// LOCKED label and the price label.
			slot.background = MakeSprite(slot.gameObject, name + "Background", menuAtlas, "submenu_equip_perk_btn");
			slot.background.transform.localScale = new Vector3(100f, 100f, 1f);
			slot.sprite = MakeSprite(slot.gameObject, name + "Icon", perksAtlas, "Question_mark");
			slot.emptyLabel = MakeLabel(slot.gameObject, name + "Empty", "EMPTY");
			slot.emptyLabel.gameObject.SetActive(false);
			slot.lockedPanel = Make(slot.gameObject, name + "Locked").AddComponent<UIPanel>();
			MakeLabel(slot.lockedPanel.gameObject, name + "LockedLabel", "LOCKED");
			slot.slotPriceLabel = MakeLabel(slot.lockedPanel.gameObject, name + "Price", "");
			perkSystem.perkSlots[i] = slot;
		}
		// One source per perk: the array is sized by GetNumPerks, and element i uses name entry i.
		// Each source's background is scaled 80 by 80.
		perkSystem.perkSources = new PerkSourceScript[PerkSystemManagerScript.GetNumPerks()];
		for (int i = 0; i < perkSystem.perkSources.Length; i++)
		{
			PerkSystemManagerScript.PerkType perk = (PerkSystemManagerScript.PerkType)i;
			PerkSourceScript source = MakeButton<PerkSourceScript>(equipPanel, "PerkSource" + perk, PerkSystemManagerScript.perkTypeNameStrings[i]);
			source.slotPerkType = perk;
			source.perkSystemManagerScript = perkSystem;
			source.background = MakeSprite(source.gameObject, "PerkSource" + perk + "Background", menuAtlas, "submenu_equip_perk_btn_empty");
			source.background.transform.localScale = new Vector3(80f, 80f, 1f);
			source.perkSprite = MakeSprite(source.gameObject, "PerkSource" + perk + "Icon", perksAtlas, "");
			perkSystem.perkSources[i] = source;
		}

		// The goals button script is added to the goals tab's own object, so the tab toggle and
		// this script share one GameObject.
		GoalsPanelButtonScript goalsButton = goalsTab.gameObject.AddComponent<GoalsPanelButtonScript>();
		playButton.goalsPanelButtonScript = goalsButton;
		GameObject goalsDisplay;
		// MakeGoalLevelLabel returns the level label and, through out, the object that the
		// next-award display and the three cards are parented to.
		goalsButton.goalStatusLevelLabelScript = MakeGoalLevelLabel(goalsPanel, "GoalsLevelLabel", out goalsDisplay);
		goalsButton.goalStatusLevelLabelScript.isMainMenu = true;
		GameObject nextAward = Make(goalsDisplay, "NextAward");
		GoalLevelUnlockNextSpriteScript nextAwardScript = nextAward.AddComponent<GoalLevelUnlockNextSpriteScript>();
		// The next-award sprite draws from the slot-awards atlas, starting with an empty name and
		// a target height of 80.
		nextAwardScript.sprite = MakeSprite(nextAward, "NextAwardSprite", slotAwardsAtlas, "");
		nextAwardScript.AwardName = MakeLabel(nextAward, "NextAwardName", "");
		nextAwardScript.targetSpriteHeight = 80f;
		goalsButton.goalLevelUnlockNextSpriteScript = nextAwardScript;
		goalsButton.goalStatusPopupScripts = MakeGoalCards(goalsDisplay, "Goal");

		// Game-over panel: the tally's displays, the goal cards and the way on.
		GameObject gameOver = gameOverPanel.gameObject;
		gameOverPanel.director = director;
		GameObject stats = Make(gameOver, "GameOverStats");
		stats.AddComponent<UIPanel>();
		// Each MakeDisplay also writes its value label into the named gameOverPanel field through
		// out. So displayScripts[i].numericLabel and that field are the same label. The order is
		// distance, emeralds, mummies, total, and only the total is built with isTotal.
		gameOverPanel.displayScripts = new GameOverDisplayPanelScript[] {
			MakeDisplay(stats, "DistanceDisplay", "DISTANCE", "gameover_icon_distance", false, out gameOverPanel.distanceNumLabel),
			MakeDisplay(stats, "EmeraldsDisplay", "EMERALDS", "gameover_icon_emeralds", false, out gameOverPanel.emeraldsCollectedNumLabel),
			MakeDisplay(stats, "MummiesDisplay", "MUMMIES", "gameover_icon_mummies", false, out gameOverPanel.mummiesKilledNumLabel),
			MakeDisplay(stats, "TotalDisplay", "TOTAL", "gameover_icon_total", true, out gameOverPanel.totalLabel) };
		// The game-over goals sit inside the stats object, beside the four displays.
		GameObject gameOverGoals = Make(stats, "GameOverGoals");
		GameOverGoalPanelScript gameOverGoalPanel = gameOverGoals.AddComponent<GameOverGoalPanelScript>();
		gameOverPanel.goalPanelScript = gameOverGoalPanel;
		GameObject gameOverGoalsDisplay;
		gameOverGoalPanel.goalStatusLevelLabelScript = MakeGoalLevelLabel(gameOverGoals, "GameOverGoalsLevelLabel", out gameOverGoalsDisplay);
		gameOverGoalPanel.goalStatusLevelLabelScript.isGameOverPanel = true;
		gameOverGoalPanel.goalLabels = MakeGoalCards(gameOverGoalsDisplay, "GameOverGoal");
		// The two card sets are cross-wired differently. Game-over cards get the game-over panel,
		// while the goals-tab cards get the goals button and the game-over goal panel.
		foreach (GoalStatusScript card in gameOverGoalPanel.goalLabels)
		{
			card.mainMenuGameOverPanelScript = gameOverPanel;
		}
		foreach (GoalStatusScript card in goalsButton.goalStatusPopupScripts)
		{
			card.goalsPanelButtonScript = goalsButton;
			card.gameOverGoalPanelScript = gameOverGoalPanel;
		}
		// The NEXT button is a child of stats and is stored on the game-over goal panel. It is set
		// to hide the stats panel and show the level-unlocked panel.
		GameOverStatsNextLabelScript next = MakeButton<GameOverStatsNextLabelScript>(stats, "GameOverNextButton", "NEXT");
		next.sprite = MakeSprite(next.gameObject, "GameOverNextButtonSprite", menuAtlas, "submenu_tab_active");
		next.alpha = 1f;
		next.spriteWidth = 200f;
		next.spriteHeight = 60f;
		next.gameOverGoalPanelScript = gameOverGoalPanel;
		next.panelToHide = stats.GetComponent<UIPanel>();
		// With no events this is a bare 0.5 clip. Being the object's first clip, it becomes its
		// Animation's default clip.
		MakeClip(next.gameObject, "GameOverNextButtonAppear", 0.5f);
		// NEXT starts inactive.
		next.gameObject.SetActive(false);
		gameOverGoalPanel.nextButton = next;
		// The level-unlocked object is a child of the game-over panel, not of stats. Its UIPanel
		// is made in the same statement that assigns next.panelToShow.
		GameObject levelUnlocked = Make(gameOver, "GameOverLevelUnlocked");
		next.panelToShow = levelUnlocked.AddComponent<UIPanel>();
		levelUnlocked.AddComponent<GameOverLevelUnlockedPanelScript>().levelLabel = MakeLabel(levelUnlocked, "GameOverLevelUnlockedLabel", "");
		// CONTINUE hides the game-over panel and shows the main panel, with the camera and root as
		// BACK buttons have, but it leaves isBackButton at its default.
		MainMenuGameOverContinueLabelScript continueLabel = MakeButton<MainMenuGameOverContinueLabelScript>(levelUnlocked, "GameOverContinueButton", "CONTINUE");
		continueLabel.menuToHide = gameOverPanel;
		continueLabel.menuToShow = mainPanel;
		continueLabel.nguiCamera = nguiCamera;
		continueLabel.nguiRoot2d = uiRoot;
		next.continueButton = continueLabel;
		// The level-unlocked panel and its CONTINUE button start hidden.
		levelUnlocked.SetActive(false);
		// A second emerald counter, "GameOverEmeraldPanel", under the game-over panel, sharing the
		// same emerald prefab and camera.
		director.emeraldGameOverPanelScript = MakeEmeraldPanel(gameOver, "GameOverEmerald", emeraldPrefab, nguiCamera);

		// Popups over everything.
		director.popupPanelScript = MakePopup(uiRootObject, "Popup");
		director.levelUnlockedPopupPanelScript = MakePopup(uiRootObject, "LevelUnlockedPopup");

		// The loading panel has a root of its own, kept through the load of the game scene.
		GameObject loadingRoot = new GameObject("LoadingUIRoot");
		// MakeMenuPanel needs only a GameObject parent, so the panel can be made before
		// loadingRoot gets its UIRoot.
		MainMenuLoadingPanelScript loadingPanel = MakeMenuPanel<MainMenuLoadingPanelScript>(loadingRoot, "LoadingPanel");
		loadingPanel.uiRoot = loadingRoot.AddComponent<UIRoot>();
		MakeLabel(loadingPanel.gameObject, "LoadingTitle", "LOADING");
		loadingPanel.tipEntry = MakeLabel(loadingPanel.gameObject, "LoadingTip", "");
		loadingPanel.tips = new string[] { "Break urns for emeralds", "Keys open treasure chests" };
		// The loader background, its "..." indicator, the continue parent and the level loader
		// below all start inactive.
		loadingPanel.loaderBackground = Make(loadingPanel.gameObject, "LoaderBackground").AddComponent<UIPanel>();
		GameObject loadingIndicator = Make(loadingPanel.loaderBackground.gameObject, "LoadingIndicator");
		loadingIndicator.AddComponent<UILabel>().text = "...";
		loadingIndicator.SetActive(false);
		loadingPanel.loaderBackground.gameObject.SetActive(false);
		GameObject continueParent = Make(loadingPanel.gameObject, "LoadingContinue");
		// The continue button is linked back to the loading panel it belongs to.
		loadingPanel.continueButton = MakeButton<LoadingContinueButtonScript>(continueParent, "LoadingContinueButton", "CONTINUE");
		loadingPanel.continueButton.mainMenuLoadingPanelScript = loadingPanel;
		continueParent.SetActive(false);
		// LevelLoader is an inactive root object. The loading panel and the LevelLoadingScript
		// reference each other, and the GO button gets the loading panel.
		GameObject levelLoader = new GameObject("LevelLoader");
		LevelLoadingScript levelLoading = levelLoader.AddComponent<LevelLoadingScript>();
		levelLoading.mainMenuLoadingPanel = loadingPanel;
		levelLoading.UIRoot = loadingRoot;
		levelLoading.loadingIndicator = loadingIndicator;
		levelLoader.SetActive(false);
		loadingPanel.levelLoadingScript = levelLoading;
		goButton.mainMenuLoadingPanelScript = loadingPanel;

		// With the root's activeHeight of 720, the scale is 2/720, about 0.00278, on every axis.
		// Setting transform.parent keeps world scale, so this must come last; a new object
		// parented under an already-scaled root would get a local scale of 360 to compensate.
		uiRootObject.transform.localScale = Vector3.one * (2f / uiRoot.activeHeight);
		// The loading root copies this value rather than reading its own UIRoot, so both roots
		// match.
		loadingRoot.transform.localScale = uiRootObject.transform.localScale;
	}

	static GameObject Make(GameObject parent, string name)
	{
		// Every object in both scenes comes through here. A null parent yields a root-level
		// object.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	static UILabel MakeLabel(GameObject parent, string name, string text)
	{
		// The label goes on a new child, never on the parent itself. An empty text is allowed and
		// is used for labels filled elsewhere.
		UILabel label = Make(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite MakeSprite(GameObject parent, string name, UIAtlas atlas, string spriteName)
	{
		// A null atlas (as in MakePopup) or an empty sprite name is passed through unchanged.
		UISprite sprite = Make(parent, name).AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A clickable object, its text (if any) on its own label.
	static T MakeButton<T>(GameObject parent, string name, string text) where T : Component
	{
		// A null text adds no UILabel at all, while "" adds one with empty text. MakePopup depends
		// on that difference to fetch its OK and Cancel labels with GetComponent. The method
		// returns the added component so callers can fill its fields.
		GameObject go = Make(parent, name);
		if (text != null)
		{
			go.AddComponent<UILabel>().text = text;
		}
		return go.AddComponent<T>();
	}

	static T MakeMenuPanel<T>(GameObject parent, string name) where T : MainMenuPanelScript
	{
		// The constraint guarantees every panel type has fadeTime. Deactivation comes after
		// AddComponent, so Unity runs the component's Awake while the object is still active.
		T panel = Make(parent, name).AddComponent<T>();
		panel.fadeTime = 0.3f;
		panel.gameObject.SetActive(false);
		return panel;
	}

	static void MakeNavButton(GameObject parent, string name, string text, MainMenuPanelScript from, MainMenuPanelScript to)
	{
		// Nav buttons carry only the two panels, with no camera or root.
		MainMenuButtonScript button = MakeButton<MainMenuButtonScript>(parent, name, text);
		button.menuToHide = from;
		button.menuToShow = to;
	}

	static void MakeBackButton(GameObject parent, string name, MainMenuPanelScript from, MainMenuPanelScript to, Camera nguiCamera, UIRoot uiRoot)
	{
		// Every back button reads "BACK" and sets isBackButton.
		MainMenuBackLabelScript button = MakeButton<MainMenuBackLabelScript>(parent, name, "BACK");
		button.menuToHide = from;
		button.menuToShow = to;
		button.isBackButton = true;
		button.nguiCamera = nguiCamera;
		button.nguiRoot2d = uiRoot;
	}

	static void MakeToggle(GameObject parent, string name, string prefName)
	{
		// Null text keeps MakeButton from adding a label. The toggle then adds its own UILabel to
		// the same object and stores it in toggle.text without setting its text.
		SettingsToggleButtonScript toggle = MakeButton<SettingsToggleButtonScript>(parent, name, null);
		toggle.playerPrefName = prefName;
		toggle.text = toggle.gameObject.AddComponent<UILabel>();
		toggle.enabledText = prefName + " ON";
		toggle.disabledText = prefName + " OFF";
		toggle.sprite = MakeSprite(toggle.gameObject, name + "Icon", menuAtlas, "");
		toggle.enabledSpriteName = "submenu_settings_btn_on";
		toggle.disabledSpriteName = "submenu_settings_btn_off";
	}

	static ControlCheckboxScript MakeCheckbox(GameObject parent, string name, string text, ControlCheckboxScript.CONTROL_SCHEME scheme)
	{
		// The checkbox's background is a child sprite in the menu atlas with an empty name.
		ControlCheckboxScript checkbox = MakeButton<ControlCheckboxScript>(parent, name, text);
		checkbox.playerPrefName = scheme;
		checkbox.background = MakeSprite(checkbox.gameObject, name + "Background", menuAtlas, "");
		return checkbox;
	}

	static CreditsPanelScript.CreditInfo Credit(string name, string info, float spacingAfter)
	{
		CreditsPanelScript.CreditInfo credit = new CreditsPanelScript.CreditInfo();
		credit.name = name;
		credit.info = info;
		credit.addedSpacingAfter = spacingAfter;
		return credit;
	}

	static MainMenuShopSectionToggleButtonScript MakeSectionToggle(GameObject bar, string name, string text, GameObject section, ShopPanelScript shop)
	{
		MainMenuShopSectionToggleButtonScript toggle = MakeButton<MainMenuShopSectionToggleButtonScript>(bar, name, text);
		// A UIPanel already on the section is reused. Only a section without one gets a new panel,
		// which avoids two UIPanels on one object.
		toggle.panel = section.GetComponent<UIPanel>() != null ? section.GetComponent<UIPanel>() : section.AddComponent<UIPanel>();
		toggle.sprite = MakeSprite(toggle.gameObject, name + "Tab", menuAtlas, "submenu_tab_inactive");
		toggle.activeSpriteName = "submenu_tab_active";
		toggle.inactiveSpriteName = "submenu_tab_inactive";
		// The shop may be null, as for the play tabs.
		toggle.shopPanelScript = shop;
		return toggle;
	}

	static void SetOthers(MainMenuShopSectionToggleButtonScript[] toggles)
	{
		// Each toggle gets its own copy of the array with itself removed: four toggles give three
		// others each, two give one. List.Remove drops only the first match, so a toggle listed
		// twice would keep one copy of itself.
		foreach (MainMenuShopSectionToggleButtonScript toggle in toggles)
		{
			List<MainMenuShopSectionToggleButtonScript> others = new List<MainMenuShopSectionToggleButtonScript>(toggles);
			others.Remove(toggle);
			toggle.otherSections = others.ToArray();
		}
	}

	// A shop row: the row is the button, over its background, with its texts and price.
	static T MakeRow<T>(GameObject section, string name, string title, string description, int cost, MainMenuDirectorScript director, ShopPanelScript shop, ContactingAppStorePanelScript contacting, List<ShopPanelRowScript> rows) where T : ShopPanelRowScript
	{
		// Every row gets the same defaults here, and callers overwrite them afterwards. The
		// background is on the row object itself, in the menu atlas with no sprite name.
		T row = MakeButton<T>(section, name, null);
		row.background = row.gameObject.AddComponent<UISprite>();
		row.background.atlas = menuAtlas;
		row.titleLabel = MakeLabel(row.gameObject, name + "Title", title);
		row.descriptionLabel = MakeLabel(row.gameObject, name + "Description", description);
		row.productSprite = MakeSprite(row.gameObject, name + "Icon", menuAtlas, "");
		row.pricePanel = Make(row.gameObject, name + "PricePanel").AddComponent<UIPanel>();
		row.priceLabel = MakeLabel(row.pricePanel.gameObject, name + "Price", "");
		row.titleString = title;
		row.descriptionString = description;
		row.cost = cost;
		// The price text is the cost in digits, so 1500 gives "1500" and a cost of 0 gives "0".
		row.priceString = cost.ToString();
		// Every row starts with Weapons.None and empty product ids. Only the weapon rows and
		// emerald packs set these afterwards.
		row.weaponUpgrade = WeaponParentScript.Weapons.None;
		row.googleProductId = string.Empty;
		row.storeKitProductId = string.Empty;
		row.director = director;
		row.shopPanelScript = shop;
		row.contactingAppStorePanelScript = contacting;
		// Appending here fixes the order of shop.shopPanelRowScripts.
		rows.Add(row);
		return row;
	}

	static EmeraldPanelScript MakeEmeraldPanel(GameObject parent, string name, GameObject emeraldPrefab, Camera nguiCamera)
	{
		// Takes a base name and makes the child name+"Panel". "Emerald" gives "EmeraldPanel", with
		// children "EmeraldIcon" and "EmeraldCount".
		GameObject go = Make(parent, name + "Panel");
		go.AddComponent<UIPanel>();
		EmeraldPanelScript panel = go.AddComponent<EmeraldPanelScript>();
		panel.label = MakeCurrencyIndicator(go, name, "currency_emerald");
		panel.nguiCamera = nguiCamera;
		panel.emeraldPrefab = emeraldPrefab;
		return panel;
	}

	// An icon and a count, laid out side by side.
	static UILabel MakeCurrencyIndicator(GameObject parent, string name, string spriteName)
	{
		// The positioning script goes on the parent itself, not on a new child. The icon is scaled
		// 40 and the count 30, with spacing 10, and the count starts at "0". The count label is
		// what callers store.
		CurrencyIndicatorPositioningScript indicator = parent.AddComponent<CurrencyIndicatorPositioningScript>();
		indicator.sprite = MakeSprite(parent, name + "Icon", menuAtlas, spriteName);
		indicator.sprite.transform.localScale = new Vector3(40f, 40f, 1f);
		indicator.label = MakeLabel(parent, name + "Count", "0");
		indicator.label.transform.localScale = new Vector3(30f, 30f, 1f);
		indicator.spacing = 10f;
		return indicator.label;
	}

	static GoalStatusLevelLabelScript MakeGoalLevelLabel(GameObject parent, string name, out GameObject display)
	{
		// The level label carries its own UILabel. The hidden NoGoals label and the returned
		// display object are its siblings under the parent, not its children.
		GoalStatusLevelLabelScript levelLabel = Make(parent, name).AddComponent<GoalStatusLevelLabelScript>();
		levelLabel.label = levelLabel.gameObject.AddComponent<UILabel>();
		levelLabel.noGoalsCurrentlyAvailableLabel = MakeLabel(parent, name + "NoGoals", "NO GOALS CURRENTLY AVAILABLE");
		levelLabel.noGoalsCurrentlyAvailableLabel.gameObject.SetActive(false);
		display = Make(parent, name + "Goals");
		levelLabel.GoalsDisplayParent = display;
		return levelLabel;
	}

	// Three goal cards; a tap unlocks an unfinished goal for emeralds. On the game-over panel they
	// play their completed clip, and flip to the next level's goals halfway through the flip.
	static GoalStatusScript[] MakeGoalCards(GameObject parent, string name)
	{
		// The three cards get levelGoalNumber 0, 1 and 2. On each card the completed clip is added
		// first, so it becomes the default clip. The flip clip's two events land at 0.25 (Init)
		// and 0.5 (SetFlipAnimComplete).
		GoalStatusScript[] cards = new GoalStatusScript[3];
		for (int i = 0; i < cards.Length; i++)
		{
			GoalStatusScript card = MakeButton<GoalStatusScript>(parent, name + i, null);
			card.levelGoalNumber = i;
			card.title = MakeLabel(card.gameObject, name + i + "Title", "");
			card.description = MakeLabel(card.gameObject, name + i + "Description", "");
			card.progressSlider = Make(card.gameObject, name + i + "Progress").AddComponent<UISlider>();
			card.progressLabel = MakeLabel(card.gameObject, name + i + "ToGo", "");
			card.unlockPriceIcon = MakeSprite(card.gameObject, name + i + "UnlockPrice", menuAtlas, "submenu_goals_unlock_price");
			card.completedSprite = MakeSprite(card.gameObject, name + i + "Completed", menuAtlas, "submenu_goals_completed");
			card.NotCompletedDelay = 0.3f;
			card.progressIncreaseSpeed = 1f;
			MakeClip(card.gameObject, "GoalDisplayCompletedAnim", 0.75f);
			MakeClip(card.gameObject, "GoalDisplayFlipAnim", 0.5f, "Init", "SetFlipAnimComplete");
			cards[i] = card;
		}
		return cards;
	}

	// One counter of the tally: its clip shows it and bursts its particles; the total's clip also
	// swaps its icon for the TOTAL label.
	static GameOverDisplayPanelScript MakeDisplay(GameObject parent, string name, string title, string spriteName, bool isTotal, out UILabel numericLabel)
	{
		// The total display hides its title label. Its Appear clip calls ChangeSprite at 0.25 and
		// PlayParticleSystem at 0.5; the others call only PlayParticleSystem at 0.5. Appear is
		// added first, so it is the default clip, and the change-title clip fires ChangeSprite at
		// its end. The display starts inactive.
		GameOverDisplayPanelScript display = Make(parent, name).AddComponent<GameOverDisplayPanelScript>();
		display.particleSys = display.gameObject.AddComponent<ParticleSystem>();
		display.alpha = 1f;
		display.panelScale = 1f;
		display.sprite = MakeSprite(display.gameObject, name + "Icon", menuAtlas, spriteName);
		display.totalLabel = MakeLabel(display.gameObject, name + "Title", title);
		display.totalLabel.gameObject.SetActive(!isTotal);
		display.numericLabel = MakeLabel(display.gameObject, name + "Value", "0");
		numericLabel = display.numericLabel;
		display.newBestLabel = MakeLabel(display.gameObject, name + "NewBest", "NEW BEST!").gameObject;
		display.newBestLabel.SetActive(false);
		if (isTotal)
		{
			MakeClip(display.gameObject, name + "Appear", 0.5f, "ChangeSprite", "PlayParticleSystem");
		}
		else
		{
			MakeClip(display.gameObject, name + "Appear", 0.5f, "PlayParticleSystem");
		}
		MakeClip(display.gameObject, "GameOverDisplayChangeTitle", 0.5f, "ChangeSprite");
		display.gameObject.SetActive(false);
		return display;
	}

	static PopupPanelScript MakePopup(GameObject parent, string name)
	{
		// Popups come from MakeMenuPanel, so they start inactive; their fade is then shortened
		// from 0.3 to 0.2. The OK and Cancel buttons pass "" rather than null so each gets the
		// UILabel read back below.
		PopupPanelScript popup = MakeMenuPanel<PopupPanelScript>(parent, name + "Panel");
		popup.fadeTime = 0.2f;
		popup.titleLabel = MakeLabel(popup.gameObject, name + "Title", "");
		popup.messageLabel = MakeLabel(popup.gameObject, name + "Message", "");
		popup.sprite = MakeSprite(popup.gameObject, name + "Sprite", null, "");
		PopupOkButtonScript ok = MakeButton<PopupOkButtonScript>(popup.gameObject, name + "OkButton", "");
		ok.popupPanelScript = popup;
		popup.okLabel = ok.GetComponent<UILabel>();
		PopupCancelButtonScript cancel = MakeButton<PopupCancelButtonScript>(popup.gameObject, name + "CancelButton", "");
		cancel.popupPanelScript = popup;
		popup.cancelLabel = cancel.GetComponent<UILabel>();
		popup.cancelButton = cancel.gameObject;
		return popup;
	}

	// A clip with a length; its events are spread evenly over it, the last at its end.
	public static AnimationClip MakeClip(GameObject go, string name, float length, params string[] events)
	{
		// An Animation already on the object is reused. playAutomatically is cleared only on one
		// created here.
		Animation anim = go.GetComponent<Animation>();
		if (anim == null)
		{
			anim = go.AddComponent<Animation>();
			anim.playAutomatically = false;
		}
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = WrapMode.Once;
		// Event i fires at length*(i+1)/count, so three events on a 0.6 clip land at 0.2, 0.4 and
		// 0.6. The multiplication by the float length comes first, so the division is not integer
		// division. With no events, the clip has none.
		for (int i = 0; i < events.Length; i++)
		{
			AnimationEvent animationEvent = new AnimationEvent();
			animationEvent.functionName = events[i];
			animationEvent.time = length * (i + 1) / events.Length;
			clip.AddEvent(animationEvent);
		}
		anim.AddClip(clip, name);
		// Only the first clip added to an object becomes its default clip; later clips leave it
		// unchanged.
		if (anim.clip == null)
		{
			anim.clip = clip;
		}
		return clip;
	}
}
