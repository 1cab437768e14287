/*
 * Manages the player's weapons: which guns are unlocked, which one is in hand, a queue of
 * holstered guns plus one holstered sword, the ammo in each, and the HUD panels that show them.
 * Unlocks live in PlayerPrefs and are gathered into the static availableWeapons list.
 * AddRandomGunAmmo and AddGunAmmo add a weapon to the holster, ShowNextGun moves the next one into
 * hand with a full clip, and FireGun spends ammo and drops the weapon's panel when it runs dry.
 * Every frame, Update bobs the weapon and springs each HUD panel toward its slot.
 */
using UnityEngine;
using System.Collections;


public class WeaponParentScript : MonoBehaviour
{
    /// <summary>
    /// Values 0 to 7 double as indices into weaponScripts, amountsOfAmmoHeld and the name and
    /// capacity arrays, so their order must match; None stays outside that range.
    /// </summary>
    public enum Weapons
    {
        Crossbow = 0,
        DualRevolvers = 1,
        MachineGun = 2,
        Pistol = 3,
        Rifle = 4,
        Shotgun = 5,
        LightningRod = 6,
        Sword = 7,
        None = 1000
    }

    public float xMagnitude;
    public float yMagnitude;
    public float zMagnitude;
    public float xPeriod;
    public float yPeriod;
    public float zPeriod;
    public WeaponScript[] weaponScripts;
    /// <summary>
    /// Rounds left per weapon, indexed by enum value and sized in Start.
    /// </summary>
    int[] amountsOfAmmoHeld;
    public int MaxHolsterQueueSize;
    public static string[] weaponSpriteNames = { "submenu_shop_armory_icon_crossbow", "submenu_shop_armory_icon_smith&wesson", "submenu_shop_armory_icon_lanchestermk", "submenu_shop_armory_icon_waltherp38", "submenu_shop_armory_icon_m1garand", "submenu_shop_armory_icon_winchestermodel1887", "submenu_shop_armory_icon_lightning_rod", "submenu_shop_armory_icon_sword"};
    public static string[] weaponHudSpriteNames = { "hud_weapon_crossbow", "hud_weapon_dualrevolver", "hud_weapon_machinegun", "hud_weapon_pistol", "hud_weapon_rifle", "hud_weapon_shotgun", "hud_weapon_lightning_rod", "hud_weapon_sword"};
    public static string[] weaponDisplayNames = { "CROSSBOW", "DUAL REVOLVERS", "MACHINE GUN", "PISTOL", "RIFLE", "SHOTGUN", "Lightning Rod", "SWORD", "NONE" };
    public GameObject holsteredWeaponParentPanel;
    public GameObject holsteredWeaponPanelPrefab;
    public float holsteredWeaponVertOffset;
    public float panelSpringDeltaScale;
    DirectorScript director;
    float leanAmt;
    /// <summary>
    /// Clip sizes by enum value, before the AMMO_BOOST doubling in GetClipSizeForWeapon.
    /// </summary>
    private int[] weaponMagazineCapacities = { 5, 12, 50, 8, 8, 5, 5, 99999 };
    /// <summary>
    /// Static and shared by all instances; it is null until RefreshAvailableWeapons first runs.
    /// </summary>
    public static ArrayList availableWeapons;

    public HolsteredWeaponContainer currentWeaponContainer;
    public Vector3 WeaponIndicatorsSpawnPosition;
    /// <summary>
    /// The sword waits here rather than in holsteredWeapons, and at most one is kept.
    /// </summary>
    HolsteredWeaponContainer holsteredSword;

    public static int GetNumWeapons()
    {
        // Counts the enum values minus None, giving 8.
        return System.Enum.GetValues(typeof(WeaponParentScript.Weapons)).Length - 1;
    }

    public Vector3 origPos;
    void Start()
    {
        director = GameObject.Find("Director").GetComponent<DirectorScript>();
        amountsOfAmmoHeld = new int[GetNumWeapons()];
        RefreshAvailableWeapons();
        origPos = transform.localPosition;
    }

    public static void UnlockWeapon(WeaponParentScript.Weapons weapon)
    {
        PlayerPrefs.SetInt(weapon.ToString(), 1);
        int weaponsAvail = WeaponParentScript.GetNumWeaponsAvaliable(true);
        GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet(GameCenterManagerScript.AchievementIDCatagory.weapons, weaponsAvail);
    }

    public static int GetNumWeaponsAvaliable(bool refreshWeapons=false)
    {
        if (refreshWeapons)
        {
            RefreshAvailableWeapons();
        }
        return availableWeapons.Count;
    }

    /// <summary>
    /// Rebuilds the list from PlayerPrefs flags keyed by enum name. The sword is always appended
    /// last and only there; None is left out (unlocking all weapons sets both their flags).
    /// </summary>
    public static void RefreshAvailableWeapons()
    {
        availableWeapons = new ArrayList();
        // Enum.GetValues returns values in ascending order, so the list follows enum order.
        foreach (int enu in System.Enum.GetValues(typeof(WeaponParentScript.Weapons)))
        {
            WeaponParentScript.Weapons weaponNum = (WeaponParentScript.Weapons)enu;
            if (weaponNum != Weapons.Sword && weaponNum != Weapons.None && PlayerPrefs.GetInt(weaponNum.ToString(), 0) > 0)
            {
                availableWeapons.Add(weaponNum);
            }
        }
        availableWeapons.Add(WeaponParentScript.Weapons.Sword);
    }

    public Weapons GetCurrentWeapon()
    {
        // The first active script by index wins, and its index is read as the enum value.
        for (int i = 0; i < weaponScripts.Length; ++i)
        {
            if (weaponScripts[i].gameObject.activeSelf)
            {
                return (WeaponParentScript.Weapons)i;
            }
        }
        return Weapons.None;
    }

    public class HolsteredWeaponContainer
    {
        public WeaponParentScript.Weapons weapon;
        public HolsteredWeaponPanelScript holsteredWeaponPanelScript;
    }

    /// <summary>
    /// Guns waiting to be drawn, oldest first; ShowNextGun takes from the front.
    /// </summary>
    public Queue holsteredWeapons = new Queue();


    public bool HasWeapon(WeaponParentScript.Weapons weapon)
    {
        return (amountsOfAmmoHeld[(int)weapon] != 0);
    }
    public void HitGunsDown()
    {
    }

    public void HolsterCurrentWeapon(System.Action holsterCompleteAction)
    {
        WeaponParentScript.Weapons weapon = GetCurrentWeapon();
        if (weapon != Weapons.None)
        {
            // With nothing in hand the callback is not invoked here.
            weaponScripts[(int)weapon].Holster(holsterCompleteAction);
        }
    }

    public void EmptyWeapon(WeaponParentScript.Weapons weapon)
    {
        amountsOfAmmoHeld[(int)weapon] = 0;
    }
    // Update is called once per frame
    void Update()
    {
        if (director.runnerSpeed > 0)
        {
            // Sin(t * p * PI) completes a cycle every 2/p seconds, e.g. 2 seconds for xPeriod 1;
            // the vertical sway sums two such waves.
            Vector3 vec = new Vector3(Mathf.Sin(Time.time * xPeriod * Mathf.PI) * xMagnitude, Mathf.Sin(Time.time * yPeriod * Mathf.PI) * yMagnitude + Mathf.Sin(Time.time * zPeriod * Mathf.PI) * zMagnitude, 0);
            transform.localPosition = origPos + vec;
        }

        if (currentWeaponContainer != null)
        {
            UpdateWeaponContianer(currentWeaponContainer, 0, true);
        }
        // Slot 0 is the weapon in hand, queued guns take slots 1 onward in queue order, and the
        // holstered sword comes last.
        int i = 1;
        foreach (HolsteredWeaponContainer container in holsteredWeapons)
        {
            UpdateWeaponContianer(container, i++, false);
        }
        if (holsteredSword != null)
        {
            UpdateWeaponContianer(holsteredSword, i, false);
        }
    }

    void UpdateWeaponContianer(HolsteredWeaponContainer container, int posIdx, bool showAmmoCt)
    {
        string txt;

        container.holsteredWeaponPanelScript.sprite.alpha = 1;
        if (showAmmoCt)
        {
            if (container.weapon == Weapons.Sword)
            {
                txt = string.Empty;
                SwordWeaponScript weapon = (SwordWeaponScript)weaponScripts[(int)Weapons.Sword];
                // For the sword in hand, the panel fades with hits left; e.g. 3 of 5 gives alpha
                // 0.6.
                container.holsteredWeaponPanelScript.sprite.alpha = weapon.GetSwordHitsLeft() / (float)weapon.numMummiesSwordCanHit;
            }
            else
            {
                txt = amountsOfAmmoHeld[(int)container.weapon] + string.Empty;
            }
        }
        else
        {
            txt = string.Empty;
        }
        container.holsteredWeaponPanelScript.label.text = txt;
        Vector3 desiredOffset = new Vector3(0, holsteredWeaponVertOffset * posIdx, 0);
        Vector3 delta = desiredOffset - container.holsteredWeaponPanelScript.transform.localPosition;
        // Each frame the panel covers a fraction of the remaining gap; e.g. panelSpringDeltaScale
        // 10 at 0.02 s covers 0.2. The clamp makes long frames snap straight to the slot.
        Vector3 deltaLerped = delta * Mathf.Clamp01(panelSpringDeltaScale * Time.deltaTime);
        container.holsteredWeaponPanelScript.transform.localPosition += deltaLerped;
    }

    public void FireGun()
    {
        if (director.runnerSpeed <= 0)
        {
            return;
        }
        int wepIdx = (int)GetCurrentWeapon();
        // The None check must come first, since its value 1000 is not a valid index into
        // amountsOfAmmoHeld.
        if (wepIdx != (int)WeaponParentScript.Weapons.None
            && amountsOfAmmoHeld[wepIdx] > 0
            && weaponScripts[wepIdx].CoolDownFinished())
        {
            int ammoLeft = --amountsOfAmmoHeld[wepIdx];
            director.ammoPanelScript.UpdateLabel(ammoLeft);
            GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.TOTAL_SHOTS_FIRED, director);
            bool hasAmmoLeft = (ammoLeft > 0);
            // Fire receives true on the last round.
            weaponScripts[wepIdx].Fire(!hasAmmoLeft);
            if (!hasAmmoLeft)
            {
                // The emptied weapon's HUD panel is destroyed and currentWeaponContainer is
                // cleared.
                Destroy(currentWeaponContainer.holsteredWeaponPanelScript.gameObject);
                currentWeaponContainer = null;
            }//end if no ammo left

        }//end if cur weapon is valid
    }//end FireGun


    public bool AddRandomGunAmmo()
    {
        if (director.tutorialScript.InTutorialMode())
        {
            // In the tutorial a pistol is added and the weapon step is marked met; the method then
            // carries on to the random pick below.
            AddGunAmmo(Weapons.Pistol);
            director.tutorialScript.SetTutorialStateMet(TutorialScript.TutorialState.OBTAIN_WEAPON, 1);
        }

        if (availableWeapons.Count < 1)
        {
            return false;
        }
        int numWeaponsToChoseFrom = availableWeapons.Count;
        if (!weaponOtherThanSwordIsAvaiable())
        { 
            return false;
        }
        // When present, the sword is always last, so dropping one from the count keeps
        // Random.Range (whose integer maximum is exclusive) on guns only; e.g. Pistol, Rifle,
        // Sword picks index 0 or 1.
        if ((Weapons)availableWeapons[availableWeapons.Count - 1] == Weapons.Sword)
        {
            --numWeaponsToChoseFrom;
        }
        if (GetCurrentWeapon() == Weapons.Sword)
        {
            // A sword in hand is holstered before the new gun is added.
            HolsterCurrentWeapon(null);
        }

        Weapons chosenWeapon = (Weapons)availableWeapons[Random.Range(0, numWeaponsToChoseFrom)];
        
        return AddGunAmmo(chosenWeapon);
    }//end AddRandomGunAmmo

    bool weaponOtherThanSwordIsAvaiable()
    {
        // Reads the last element before checking Count, so callers must rule out an empty list
        // first, as AddRandomGunAmmo does.
        return (((Weapons)availableWeapons[availableWeapons.Count - 1] != Weapons.Sword && availableWeapons.Count > 0) || availableWeapons.Count > 1);
    }

    public HolsteredWeaponContainer CreateNewHolsteredWeaponContainer(WeaponParentScript.Weapons weapon)
    {
        HolsteredWeaponContainer cont = new HolsteredWeaponContainer();
        cont.weapon = weapon;
        GameObject panel = (GameObject)Instantiate(holsteredWeaponPanelPrefab);
        Vector3 scl = panel.transform.localScale;
        // Assigning transform.parent keeps the world transform, which changes the local scale, so
        // the prefab's local scale is saved and restored.
        panel.transform.parent = holsteredWeaponParentPanel.transform;
        panel.transform.localScale = scl;
        panel.transform.localPosition = WeaponIndicatorsSpawnPosition;
        cont.holsteredWeaponPanelScript = panel.GetComponent<HolsteredWeaponPanelScript>();
        cont.holsteredWeaponPanelScript.sprite.spriteName = weaponHudSpriteNames[(int)weapon];

        
        return cont;
    }
    public HolsteredWeaponContainer RemoveWeaponFromQueue()
    {
        // Queue.Dequeue throws on an empty queue; ShowNextGun checks Count before calling.
        return (HolsteredWeaponContainer)holsteredWeapons.Dequeue();
    }

    public bool AddGunAmmo(WeaponParentScript.Weapons weapon)
    {
        WeaponParentScript.Weapons currWeapon = GetCurrentWeapon();
        
		
        if (weapon != WeaponParentScript.Weapons.None)
        {
            if (weapon != WeaponParentScript.Weapons.Sword)
            {
                // Without the HOLSTER perk the queue capacity is 0, so a gun is only taken when
                // the queue is empty and the hand holds nothing or the sword. E.g. with the perk
                // and MaxHolsterQueueSize 2, one queued gun still leaves room for a second.
                int maxHolsterQueueSize = PerkSystemManagerScript.IsPerkEnabled(PerkSystemManagerScript.PerkType.HOLSTER) ? MaxHolsterQueueSize : 0;
                if ((holsteredWeapons.Count < 1 && (currWeapon == Weapons.None || currWeapon == Weapons.Sword))
                    || holsteredWeapons.Count + 1 <= maxHolsterQueueSize)
                {
                    HolsteredWeaponContainer cont = CreateNewHolsteredWeaponContainer(weapon);
                    holsteredWeapons.Enqueue(cont);
                    // Counts toward the holstered-weapons goal only when something is already in
                    // hand.
                    if (currWeapon != Weapons.None)
                    {
                        GoalTrackerScript.GetInstance().UpdateAccumulationTypeGoal(1, GoalTrackerScript.Goal.WEAPONS_HOLSTERED, director);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (holsteredSword == null)
                {
                    holsteredSword = CreateNewHolsteredWeaponContainer(Weapons.Sword);
                }
                else
                {
                    // A second sword is refused while one is already holstered.
                    return false;
                }
            }
            // With an empty hand, the new weapon is drawn at once.
            if (currWeapon == Weapons.None)
            {
                ShowNextGun();
            }
            return true;
        }
        return false;
    }//end AddGunAmmo
    public int GetClipSizeForWeapon(WeaponParentScript.Weapons weapon)
    {
        float multiplier = 1;
        if (PerkSystemManagerScript.IsPerkEnabled(PerkSystemManagerScript.PerkType.AMMO_BOOST))
        {
            multiplier = 2f;
        }
        // E.g. the pistol's 8 becomes 16 with AMMO_BOOST.
        return Mathf.CeilToInt(weaponMagazineCapacities[(int)weapon] * multiplier);
    }
    public void ShowNextGun()
    {
        if (currentWeaponContainer != null
            && currentWeaponContainer.weapon == Weapons.Sword
            && amountsOfAmmoHeld[(int)Weapons.Sword] > 0)
        {
            // A sword in hand that still has ammo goes back to the sword slot with its panel, so
            // the panel is not destroyed below.
            holsteredSword = currentWeaponContainer;
            currentWeaponContainer = null;
        }
        if (currentWeaponContainer != null && currentWeaponContainer.holsteredWeaponPanelScript != null)
        {
            Destroy(currentWeaponContainer.holsteredWeaponPanelScript.gameObject);
            currentWeaponContainer = null;
        }
        // A new weapon is drawn only when no weapon script is active, taking queued guns before
        // the sword.
        WeaponParentScript.Weapons currentWeapon = GetCurrentWeapon();
        if (currentWeapon == WeaponParentScript.Weapons.None)
        {
            HolsteredWeaponContainer cont;
            if (holsteredWeapons.Count > 0)
            {
                cont = RemoveWeaponFromQueue();
            }
            else
            {
                cont = holsteredSword;
                holsteredSword = null;
            }
            if (cont != null)
            {
                WeaponParentScript.Weapons newWeapon = cont.weapon;
                currentWeaponContainer = cont;
                if (newWeapon != WeaponParentScript.Weapons.None)
                {
                    // Each draw refills the weapon to a full clip, so ammo does not carry over
                    // between draws.
                    amountsOfAmmoHeld[(int)newWeapon] = GetClipSizeForWeapon(newWeapon);
                    director.ammoPanelScript.UpdateLabel(amountsOfAmmoHeld[(int)newWeapon]);
                    weaponScripts[(int)newWeapon].ShowSelf();
                }
            }
        }

    }//end ShowNextGun
}//end WeaponParentScript
