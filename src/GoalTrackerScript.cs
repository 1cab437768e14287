/*
 * Tracks each level's goals and a set of lifetime player stats, saving both through PlayerPrefs.
 * GetInstance lazily creates one persistent instance, and its Init loads saved stat values, parses
 * a bundled CSV into a goal dictionary and an award for each level, then overlays saved goal
 * progress. During a round the Update methods add progress to goals of the current level only, and
 * a goal is flagged achieved with a popup the first time its target is reached.
 * UpdateOverallPlayerStatValue saves each stat and reports it to the achievement manager. Between
 * rounds ResetForGameplayStart carries achievement flags forward and clears progress on
 * non-cumulative goals, while CheckAndUpdateLevelCompleted moves the saved level up once every
 * goal of the current level is achieved.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GoalTrackerScript : MonoBehaviour {
    /// <summary>
    /// Singleton created on first GetInstance call; the other members are reached through it.
    /// </summary>
    private static GoalTrackerScript instance;
    /// <summary>
    /// Cached copy of the saved level and the index into levelGoals used by every update method;
    /// GetCurrentLevel reloads it from PlayerPrefs, so a call there overwrites any value set
    /// directly.
    /// </summary>
    private static int currentLevel;

    public enum OveralPlayerStatType
    {
        ACCUMULATION,
        LARGEST_VALUE,
    }

    /// <summary>
    /// Value type: callers get copies, so a change takes effect only after the struct is written
    /// back into overallPlayerStats.
    /// </summary>
    public struct OverallPlayerStat
    {
        public string name;
        public OveralPlayerStatType type;
        
        public GameCenterManagerScript.AchievementIDCatagory achievementIDCatagory;
        
        /// <summary>
        /// Lifetime value: a running sum for ACCUMULATION stats, the highest single report for
        /// LARGEST_VALUE stats; this is the number sent to the achievement manager.
        /// </summary>
        public float val;

        //least difference between type (ACCUMULATION vs LARGEST_VALUE) is in the updating, the ACCUMULATION will always add to the val in the case of the best round score
        public float bestRoundVal;  

        public float thisRoundVal;  //used to keep track of the values for the ACCUMULATION type so we can compare to the LARGEST_VALUE type
    }

    public enum OverallPlayerStatID
    {
        LONGEST_RUN,
        MUMMIES_SLAIN,
        TOTAL_DISTANCE,
        EMERALDS_COLLECTED,
        ROUNDS_COMPLETED,
    }

    /// <summary>
    /// ParseCSV matches an award cell against this enum's names, so a cell reading KeyAward marks a
    /// key award whose count comes from the next column.
    /// </summary>
    public enum KeyAwardEnum
    {
        KeyAward = 1,
    }

#region Stat & Goal Stuff
    /// <summary>
    /// Value type like OverallPlayerStat; every method reads a copy from levelGoals, edits it, and
    /// assigns it back.
    /// </summary>
    public struct GoalTarget
    {
        public int target;
        public int lastRoundProgress;
        public int currentProgress;
        public float FloatAccum; //this accumulates leftover stuffs so we can eventually convert it to a whole number for the currentProgress
        /// <summary>
        /// Set in ParseCSV to the inverse of the CSV's flag; when true, ResetForGameplayStart keeps
        /// currentProgress across rounds instead of zeroing it.
        /// </summary>
        public bool currentProgressIsCumulative;
        public bool achieved;
        public bool previouslyAchieved;
        public string title;
        public string description;
        public string tip;

        public bool ShouldUpdateProgressBar() {
            return achieved || currentProgressIsCumulative;
        }
    }

    public enum Goal {
        DISTANCE,
        DISTANCE_RAN_WITHOUT_DAMAGE,
        DISTANCE_RUN_UNARMED,
        TEMPLES_ENTERED,
        TEMPLES_SURVIVED,
        SANDSTORMS_SURVIVED,
        TEMPLES_ENTERED_WITHOUT_DAMAGE,
        COMPLETE_N_ROUNDS,
        NUM_TIMES_STUNNED_BY_MUMMY,
        NUM_TIMES_STUNNED_BY_OBSTACLES,
        TUTORIAL_READ,
        NUM_MUMMIES_KILLED_IN_TEMPLE,
        NUM_MUMMIES_KILLED_IN_SANDSTORM,
        NUM_MUMMIES_KILLED,
        NUM_MUMMIES_MULTIKILLED,
        NUM_MUMMIES_MULTIKILLED_WITH_CROSSBOW,
        NUM_MUMMIES_DOUBLE_KILLED,
        NUM_MUMMIES_KILLED_WITH_CROSSBOW,
        NUM_MUMMIES_KILLED_WITH_DUAL_REVOLVER,
        NUM_MUMMIES_KILLED_WITH_MACHINE_GUN,
        NUM_MUMMIES_KILLED_WITH_PISTOL,
        NUM_MUMMIES_KILLED_WITH_RIFLE,
        NUM_MUMMIES_KILLED_WITH_SHOTGUN,
        NUM_MUMMIES_KILLED_WITH_SWORD,
        TOTAL_SHOTS_FIRED,
        WEAPONS_HOLSTERED,
        KEYS_COLLECTED,
        EMERALDS_COLLECTED,
        URNS_BROKEN,
        TREASURE_CHESTS_OPENED,
        EMERALDS_DROPPED,
        /// <summary>
        /// Returned by GetGoal when the requested level or position is out of range.
        /// </summary>
        NONE = 40

    }

    /// <summary>
    /// Cleared by ResetForGameplayStart at the start of each round.
    /// </summary>
    public bool takenDamageThisRound = false;

    /// <summary>
    /// One dictionary per level index, allocated in Init with NUM_LEVELS entries and filled from
    /// the CSV rows whose level column names that index.
    /// </summary>
    public Dictionary<Goal, GoalTarget>[] levelGoals;    //Dictionary that connects goal types to target numbers
    private Dictionary<OverallPlayerStatID, OverallPlayerStat> overallPlayerStats;
    static public string playerLevelPlayerPrefString = "PlayerLevel";
    /// <summary>
    /// Sizes both levelGoals and levelAwards in Init and is the level count passed to
    /// ReadLevelGoals.
    /// </summary>
    static public int NUM_LEVELS = 21;

    public void ReadLevelGoals(int numLevels) {
        for (int i = 0; i < numLevels; i++) {
            string strForThisLevelsGoals = PlayerPrefs.GetString("LevelGoals_" + i);
            string[] ArrOfGoalsForThisLevel = strForThisLevelsGoals.Split(':');
            foreach (string strGoal in ArrOfGoalsForThisLevel) {
                string[] arrGoalProperties = strGoal.Split('@');
                // The trailing ':' after the last entry, or a level with nothing saved, yields
                // pieces with fewer than six fields, which this check skips.
                if (arrGoalProperties.Length >= 6) {
                    GoalTrackerScript.Goal goalType = (GoalTrackerScript.Goal)System.Enum.Parse(typeof(GoalTrackerScript.Goal), arrGoalProperties[5]);
                    // The dictionary indexer throws KeyNotFoundException if the saved goal name is
                    // not a goal of this level in the parsed CSV.
                    GoalTrackerScript.GoalTarget goalStruct = levelGoals[i][goalType];
                    goalStruct.lastRoundProgress = int.Parse(arrGoalProperties[0]);
                    goalStruct.currentProgress = int.Parse(arrGoalProperties[1]);
                    goalStruct.FloatAccum = float.Parse(arrGoalProperties[2]);
                    goalStruct.achieved = bool.Parse(arrGoalProperties[3]);
                    goalStruct.previouslyAchieved = bool.Parse(arrGoalProperties[4]);
                    levelGoals[i][goalType] = goalStruct;
                }
            }
        }
    }

    /// <summary>
    /// Serialises every level's goals into one string per level; the NumLevels key it sets is what
    /// Init checks before calling ReadLevelGoals.
    /// </summary>
    public void WriteLevelGoals() {
        PlayerPrefs.SetInt("NumLevels", levelGoals.Length);
        int levelCounter = 0;
        foreach (Dictionary<Goal, GoalTrackerScript.GoalTarget> allGoalsForALevel in levelGoals) {
            string strForAllGoalsForALevel = string.Empty;  //the string for each each level will have a bunch of goal properties seperated by ':'
            foreach (KeyValuePair<Goal, GoalTrackerScript.GoalTarget> goalDictEntry in allGoalsForALevel) {
                GoalTrackerScript.GoalTarget goalTarget = goalDictEntry.Value;
                // Booleans are written as "True"/"False", which bool.Parse in ReadLevelGoals
                // accepts; each entry ends with ':' so entries can be concatenated directly.
                string strForAGoal = goalTarget.lastRoundProgress + "@" + goalTarget.currentProgress
                                     + "@" + goalTarget.FloatAccum + "@" + goalTarget.achieved + "@" + goalTarget.previouslyAchieved + "@" + goalDictEntry.Key.ToString() + ":";

                strForAllGoalsForALevel += strForAGoal;
            }
            PlayerPrefs.SetString("LevelGoals_" + levelCounter, strForAllGoalsForALevel);
            levelCounter++;
        }
    }

    /// <summary>
    /// Returns a copy; an unknown id gives a zeroed struct whose type is ACCUMULATION, the enum's
    /// first member.
    /// </summary>
    public GoalTrackerScript.OverallPlayerStat GetOverallPlayerStatValue(OverallPlayerStatID statId)
    {
        if(overallPlayerStats.ContainsKey(statId))
        {
            return overallPlayerStats[statId];
        }

        return new GoalTrackerScript.OverallPlayerStat();
    }

    /// <summary>
    /// Folds one report into a stat. For ACCUMULATION with val 100, thisRoundVal 10, bestRoundVal
    /// 25 and newValue 20, the result is val 120, thisRoundVal 30, bestRoundVal 30. For
    /// LARGEST_VALUE each of the three fields is only raised to newValue when newValue is larger.
    /// </summary>
    public void UpdateOverallPlayerStatValue(OverallPlayerStatID statId, float newValue)
    {
        // Zero and negative reports change nothing and are not saved or sent to the achievement
        // manager.
        if(newValue <= 0.0f)
        {
            return;
        }

        GoalTrackerScript.OverallPlayerStat statStruct = GetOverallPlayerStatValue(statId);

        if (statStruct.type == OveralPlayerStatType.ACCUMULATION)
        {
            statStruct.val += newValue;
            statStruct.thisRoundVal += newValue;

            if(statStruct.thisRoundVal > statStruct.bestRoundVal)
            {
                statStruct.bestRoundVal = statStruct.thisRoundVal;
            }
        }
        else if(statStruct.type == OveralPlayerStatType.LARGEST_VALUE)
        {
            if(newValue > statStruct.val)
            {
                statStruct.val = newValue;
            }
            if (newValue > statStruct.thisRoundVal)
            {
                statStruct.thisRoundVal = newValue;
            }
            if (newValue > statStruct.bestRoundVal)
            {
                statStruct.bestRoundVal = newValue;
            }
        }

        // Saved under "OverallPlayerStat_<id>_<field>"; Init reads back the _val and _bestRoundVal
        // keys.
        PlayerPrefs.SetFloat("OverallPlayerStat_" + statId.ToString() + "_val", statStruct.val);
        PlayerPrefs.SetFloat("OverallPlayerStat_" + statId.ToString() + "_thisRoundVal", statStruct.thisRoundVal);
        PlayerPrefs.SetFloat("OverallPlayerStat_" + statId.ToString() + "_bestRoundVal", statStruct.bestRoundVal);
        
        // Write the modified copy back; without this the dictionary keeps the old values even
        // though PlayerPrefs was updated.
        overallPlayerStats[statId] = statStruct;

        GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet(statStruct.achievementIDCatagory, statStruct.val);
    }

    /// <summary>
    /// Starts a new round for every stat by zeroing thisRoundVal, leaving val and bestRoundVal
    /// untouched.
    /// </summary>
    public void ResetOverallPlayerStatValuesForNextRound()
    {
        // Keys are copied to an array first because assigning through the indexer while
        // enumerating Keys can throw InvalidOperationException.
        GoalTrackerScript.OverallPlayerStatID[] arrayForEnumList = new OverallPlayerStatID[overallPlayerStats.Keys.Count];
        overallPlayerStats.Keys.CopyTo(arrayForEnumList, 0);

        foreach(GoalTrackerScript.OverallPlayerStatID aKey in arrayForEnumList)
        {
            GoalTrackerScript.OverallPlayerStat statStruct = overallPlayerStats[aKey];
            statStruct.thisRoundVal = 0;
            overallPlayerStats[aKey] = statStruct;
        }
    }

    /// <summary>
    /// Updates both the cached level and the saved PlayerPrefs value.
    /// </summary>
    public void SetCurrentLevel(int level) {
        currentLevel = level;
        PlayerPrefs.SetInt(playerLevelPlayerPrefString, level);
    }

    /// <summary>
    /// Always reloads from PlayerPrefs (default 0) and refreshes the cached static as a side
    /// effect.
    /// </summary>
    public static int GetCurrentLevel() {
        currentLevel = PlayerPrefs.GetInt(playerLevelPlayerPrefString, 0);
        return currentLevel;
    }

    public GoalTrackerScript.GoalTarget GetGoalInfo(int level, Goal goal) {
        // Throws if level is outside levelGoals or the goal is not one of that level's goals.
        return levelGoals[level][goal];
    }

    //gets the total number of trackable goals in ALL the levels combined (and callable outside this class)
    public int GetNumGoals() {
        int numGoals = 0;
        for (int i = 0; i < levelGoals.Length; i++) {
            numGoals += levelGoals[i].Keys.Count;
        }
        return numGoals;
    }

    //gets the total number of completed goals in ALL the levels combined (and callable outside this class)
    public int GetNumGoalsCompleted() {
        int numGoalsCompleted = 0;
        foreach (Dictionary<Goal, GoalTarget> aLevel in levelGoals) {
            foreach(GoalTarget aGoal in aLevel.Values) {
                if(aGoal.achieved) {
                    numGoalsCompleted++;
                }
            }
        }
        return numGoalsCompleted;
    }

    /// <summary>
    /// Turns a position into a Goal by copying the level's keys into an array, so positions follow
    /// the dictionary's key enumeration order; out-of-range indices yield Goal.NONE.
    /// </summary>
    public GoalTrackerScript.Goal GetGoal(int levelNum, int goalNumber) {
        if (levelNum < levelGoals.Length
            && goalNumber < levelGoals[levelNum].Keys.Count) {
            Goal[] tempGoalsList = new Goal[levelGoals[levelNum].Keys.Count];
            levelGoals[levelNum].Keys.CopyTo(tempGoalsList, 0);
            return tempGoalsList[goalNumber];
        }
        else
            return GoalTrackerScript.Goal.NONE;
    }

    //if the selected goal has an award associated with it, this function will fill in some structures and return them to the caller
    //so this script doesn't need to have access to perk panel manager, and weapon panel manager scripts just to see what needs to get updated
    public struct LevelAwardDescriptionStruct
    {
        public string title;
        public string description;

        public UIAtlas atlas;
        public string spriteName;
    }

    /// <summary>
    /// Indexed by level; an entry stays null when no CSV award row names that level.
    /// </summary>
    public LevelAward[] levelAwards;
    /// <summary>
    /// Several fields can be set, but GiveAwardForLevel grants only the first non-empty one in the
    /// order perk, weapon, perk slot, keys.
    /// </summary>
    public class LevelAward
    {
        public PerkSystemManagerScript.PerkType perkType = PerkSystemManagerScript.PerkType.NONE;
        public WeaponParentScript.Weapons weaponType = WeaponParentScript.Weapons.None;
        public PerkSlotScript.NumPerkSlots perkSlot = PerkSlotScript.NumPerkSlots.NONE;
        public int numKeysAwarded;
        public string AwardTitle;
        public string AwardDescription;	
    };

    /// <summary>
    /// Grants the level's award and returns what the UI needs to show it; a level past the table or
    /// without an award gets an empty struct with null fields.
    /// </summary>
    public LevelAwardDescriptionStruct GiveAwardForLevel(int levelNum)
    {
        if(levelNum >= levelAwards.Length || levelAwards[levelNum] == null)
        {
            return new LevelAwardDescriptionStruct();
        }else
        {
            PerkSystemManagerScript.PerkType perkAwarded = levelAwards[levelNum].perkType;
            WeaponParentScript.Weapons weaponAwarded = levelAwards[levelNum].weaponType;
            PerkSlotScript.NumPerkSlots slotsAwarded = levelAwards[levelNum].perkSlot;
            int keysAwarded = levelAwards[levelNum].numKeysAwarded;

            LevelAwardDescriptionStruct ret = new LevelAwardDescriptionStruct();
            ret.title = levelAwards[levelNum].AwardTitle;
            ret.description = levelAwards[levelNum].AwardDescription;

            if(perkAwarded != PerkSystemManagerScript.PerkType.NONE)
            {
                Debug.Log("giving perk award: " + perkAwarded.ToString());
                // The perk is marked unlocked by a PlayerPrefs int of 1 under the perk's enum
                // name.
                PlayerPrefs.SetInt(perkAwarded.ToString(), 1);

                ret.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerksAtlas");
                // Sprite name arrays are indexed by the enum's numeric value.
                ret.spriteName = PerkSystemManagerScript.perkTypeImageNames[(int)perkAwarded];

            }else if(weaponAwarded != WeaponParentScript.Weapons.None)
            {
                Debug.Log("giving weapon award: " + weaponAwarded);
                PlayerPrefs.SetInt(weaponAwarded.ToString(), 1);

                ret.atlas = AtlasResolutionSwitcher.instance.GetAtlas("ShopWeaponsAtlas");
                ret.spriteName = WeaponParentScript.weaponSpriteNames[(int)weaponAwarded];
            }else if(slotsAwarded != PerkSlotScript.NumPerkSlots.NONE)
            {
                // Stores the slot enum's numeric value as the unlocked slot count, replacing
                // whatever count was saved.
                PlayerPrefs.SetInt(PerkSlotScript.NumSlotsUnlockedString, (int)slotsAwarded);

                ret.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerkSlotAwardsAtlas");
                ret.spriteName = PerkSlotScript.perkSlotSpriteNames[(int)slotsAwarded];
            }else if(keysAwarded > 0) {
                KeyPanelScript.UpdateNumKeys(keysAwarded);

                ret.atlas = AtlasResolutionSwitcher.instance.GetAtlas("PerkSlotAwardsAtlas");
                ret.spriteName = "submenu_shop_misc_icon_key";
            }
            
            
            return ret;
        }
    }

    /// <summary>
    /// Advances the saved level when all goals of the current level are achieved and returns true
    /// only then. With level 3 holding 4 goals all achieved, the saved level becomes 4 and 4 is
    /// reported to the level achievements. A level with no goals counts as complete, since 0 &gt;=
    /// 0.
    /// </summary>
    public bool CheckAndUpdateLevelCompleted() {
        bool updated = false;
        int numGoalsAchieved = 0;

        // GetCurrentLevel here also refreshes currentLevel from PlayerPrefs before it is used as
        // an index below.
        if(GoalTrackerScript.GetCurrentLevel() >= levelGoals.Length)
        {
            return false;
        }

        foreach (GoalTrackerScript.GoalTarget goalStruct in levelGoals[currentLevel].Values)
        {
            numGoalsAchieved += goalStruct.achieved ? 1 : 0;
        }

        if (currentLevel < levelGoals.Length 
            && numGoalsAchieved >= levelGoals[currentLevel].Count)
        {
            SetCurrentLevel(GetCurrentLevel() + 1);
            // currentLevel already holds the new level because SetCurrentLevel updated it.
            GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet(GameCenterManagerScript.AchievementIDCatagory.level, currentLevel);
            GameCenterManagerScript.GetInstance().CheckIfAchievementsInCategoryAreMet(GameCenterManagerScript.AchievementIDCatagory.goals, GetNumGoalsCompleted());
            
            updated = true;
        }
        return updated;
    }

    /// <summary>
    /// Resolves the position through GetGoal, so it uses the same key order as the UI listing.
    /// </summary>
    public bool GoalIsCompleted(int levelNum, int goalNumber) {
        if (levelNum < levelGoals.Length
           && goalNumber < levelGoals[levelNum].Keys.Count) {
             Goal goal = GetGoal(levelNum, goalNumber);
             if (levelGoals[levelNum][goal].achieved)
                 return true;
        }
        return false;
    }

    /// <summary>
    /// Fills progress to the target and sets both flags, so ResetForGameplayStart will keep the
    /// goal achieved; no popup is shown.
    /// </summary>
    public void SetGoalAsAchieved(int levelNum, Goal goal) {
        GoalTrackerScript.GoalTarget goalStruct = levelGoals[levelNum][goal];
        goalStruct.lastRoundProgress = goalStruct.currentProgress = goalStruct.target;
        goalStruct.previouslyAchieved = goalStruct.achieved = true;
        levelGoals[levelNum][goal] = goalStruct;
    }
#endregion

#region Setup and Required Methods
    /// <summary>
    /// The created GameObject is kept across scene loads by DontDestroyOnLoad, and Init runs once,
    /// including the CSV parse, on the first call.
    /// </summary>
    public static GoalTrackerScript GetInstance() {
        if (instance == null) {
            GameObject go = new GameObject("GoalTracker");
            instance = go.AddComponent<GoalTrackerScript>();
            instance.Init();
            DontDestroyOnLoad(go);
        }
        return instance;
    }
#endregion
    
    /// <summary>
    /// Picks a tip uniformly among goals not yet achieved; levels past the end are clamped to the
    /// last one, and an empty string is returned when every goal is achieved.
    /// </summary>
    public string GetRandomTipForLevel(int level) {
        ArrayList tips = new ArrayList(); 
        if (level >= levelGoals.Length)
            level = levelGoals.Length-1;
        foreach(GoalTrackerScript.GoalTarget goalData in levelGoals[level].Values) {
            if(!goalData.achieved)
                tips.Add(goalData.tip);
        }
        if (tips.Count < 1)
            return string.Empty;
        // The int overload of Random.Range excludes its upper bound, so the index is always within
        // tips.
        return (string)tips[UnityEngine.Random.Range(0,tips.Count)];
    }
    
    #region Goal CSV

    /// <summary>
    /// Loads the goals CSV from the app's packaged assets through a jar URL, waiting in a loop
    /// until the read finishes. Columns used: 0 description, 1 level, 2 goal name, 3 target, 4
    /// cumulative flag, 5 "GOAL" marker, 6 award name, 7 price or key count, 8 tip or
    /// "title!description".
    /// </summary>
    public void ParseCSV(bool readInGoals, bool readInAwards) {
        WWW reader = new WWW("jar:file://" + Application.dataPath + "!/assets/EFD GOALS.csv");
        while (!reader.isDone) { }
        string rawData = reader.text;  //get the whole string
        string[] lines = rawData.Split('\n');   //split it at the newlines, giving an array where each element is one row of the .csv
        
        foreach (string line in lines) {
            // Commas inside double quotes are swapped for '#' and the quotes dropped so the split
            // below keeps quoted cells whole, e.g. a,"b,c",d becomes cells a, b,c and d; any
            // literal '#' in a cell also comes out as a comma.
            bool isMarkedRange = false;     //does this text have a set of double quotes in it
            char[] copyChars = new char[line.Length];
            int numCopied = 0;
            for (int i = 0; i < line.Length; i++)    //iterate through each char
            {
                char curChar = line[i];
                if (curChar == '"') // if char is the marker we use to mark long commented out strings, seem to be '"'
                    isMarkedRange = !isMarkedRange;     //we are in a range of marked commas, and we will have to change this char
                else {
                    if (curChar == ',' && isMarkedRange)
                        curChar = '#';
                    copyChars[numCopied++] = curChar;
                }
            }
            string copiedLine = new string(copyChars, 0, numCopied);
            string[] values = copiedLine.Split(',');
            for (int i = 0; i<values.Length; i++)        //restore the cell data to the original string
                values[i] = values[i].Replace('#', ',');
            // Blank lines, such as the one after a trailing newline, split into a single cell and
            // are skipped.
            if (values.Length < 2)
                continue;

            // The level column indexes both levelGoals and levelAwards, so it must lie below
            // NUM_LEVELS.
            int level = int.Parse(values[1]);
            if (values[5].CompareTo("GOAL") == 0 && readInGoals) {
                Goal goal = (Goal)System.Enum.Parse(typeof(Goal), values[2]);   //a string version of the enum converted to the actual enum value
                int target = int.Parse(values[3]);
                bool updatesCumulatively = bool.Parse(values[4]);  //doesn't report progress until the goal has been achieved
                // Dictionary.Add throws if a level lists the same goal twice; title is left empty,
                // so the popup and UI rely on description and tip.
                levelGoals[level].Add(goal, new GoalTrackerScript.GoalTarget() { target = target, title = string.Empty, description = values[0],
                                                                     currentProgressIsCumulative = !updatesCumulatively, tip = values[8]}); 
            }
            else if (values[6].CompareTo(string.Empty) != 0 && readInAwards) {
                // The award cell is matched by name against four enums; any index of -1 means the
                // name is not in that enum.
                int perkIndex = Array.IndexOf<string>(GetEnumValuesAsStrings(typeof(PerkSystemManagerScript.PerkType)), values[6]);
                int weaponIndex = Array.IndexOf<string>(GetEnumValuesAsStrings(typeof(WeaponParentScript.Weapons)), values[6]);
                int perkSlotIndex = Array.IndexOf<string>(GetEnumValuesAsStrings(typeof(PerkSlotScript.NumPerkSlots)), values[6]);
                int keyAwardIndex = Array.IndexOf<string>(GetEnumValuesAsStrings(typeof(GoalTrackerScript.KeyAwardEnum)), values[6]);	//if not -1 then is key award

                LevelAward levelAward = new LevelAward();
                if (perkIndex >= 0) {
                    levelAward.perkType = (PerkSystemManagerScript.PerkType)System.Enum.Parse(typeof(PerkSystemManagerScript.PerkType), values[6]);
                    // Perk rows also set the perk's shop price and its level into static tables.
                    PerkSystemManagerScript.perkPrices[(int)levelAward.perkType] = int.Parse(values[7]);
                    PerkSystemManagerScript.perkLevels[(int)levelAward.perkType] = level;
                }
                if (weaponIndex >= 0) {
                    levelAward.weaponType = (WeaponParentScript.Weapons)System.Enum.Parse(typeof(WeaponParentScript.Weapons), values[6]);
                }
                if (perkSlotIndex >= 0) {
                    levelAward.perkSlot = (PerkSlotScript.NumPerkSlots)System.Enum.Parse(typeof(PerkSlotScript.NumPerkSlots), values[6]);
                }
                if (keyAwardIndex >= 0) {
                    levelAward.numKeysAwarded = int.Parse(values[7]);
                }

                // Column 8 holds "title!description"; text before the first '!' is the title, and
                // the trimmed text after it is the description.
                string titleNDescription = values[8];
                string[] titleNDescriptionArr = titleNDescription.Split('!');
                levelAward.AwardTitle = titleNDescriptionArr[0];
                levelAward.AwardDescription = titleNDescriptionArr[1].Trim();

                // One award per level: a later award row for the same level replaces the earlier
                // one.
                levelAwards[level] = levelAward;
            }
        }
    }

    /// <summary>
    /// Returns the enum's names in the order of its underlying values, used for the name lookups in
    /// ParseCSV.
    /// </summary>
    private string[] GetEnumValuesAsStrings(Type type) {
        Array values = System.Enum.GetValues(type);
        string[] valAsStrings = new string[values.Length];
        for (int i = 0; i < values.Length; i++) {
            Enum currentValue = (Enum)values.GetValue(i);
            valAsStrings[i] = System.Enum.GetName(type, currentValue);
        }
        return valAsStrings;
    }
    #endregion

    #region Accumulation & Updating Methods
    /// <summary>
    /// Builds the five lifetime stats from saved values, with thisRoundVal starting at 0; only
    /// LONGEST_RUN is LARGEST_VALUE, the rest default to ACCUMULATION. It then allocates the level
    /// tables, parses the CSV, and only after that overlays saved progress, because ReadLevelGoals
    /// indexes goals the CSV created.
    /// </summary>
    public void Init() {
        overallPlayerStats = new Dictionary<OverallPlayerStatID, OverallPlayerStat>();
        overallPlayerStats.Add(OverallPlayerStatID.EMERALDS_COLLECTED, new GoalTrackerScript.OverallPlayerStat() {
            name = "EMERALDS COLLECTED", val = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.EMERALDS_COLLECTED.ToString() + "_val", 0),
            bestRoundVal = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.EMERALDS_COLLECTED.ToString() + "_bestRoundVal", 0),
            achievementIDCatagory = GameCenterManagerScript.AchievementIDCatagory.emeralds});

        overallPlayerStats.Add(OverallPlayerStatID.LONGEST_RUN, new GoalTrackerScript.OverallPlayerStat() {
            name = "LONGEST RUN", type = OveralPlayerStatType.LARGEST_VALUE,
            val = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.LONGEST_RUN.ToString() + "_val", 0),
            bestRoundVal = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.LONGEST_RUN.ToString() + "_bestRoundVal", 0),
            achievementIDCatagory = GameCenterManagerScript.AchievementIDCatagory.none});

        overallPlayerStats.Add(OverallPlayerStatID.MUMMIES_SLAIN, new GoalTrackerScript.OverallPlayerStat() {
            name = "MUMMIES SLAIN", val = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.MUMMIES_SLAIN.ToString() + "_val", 0),
            bestRoundVal = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.MUMMIES_SLAIN.ToString() + "_bestRoundVal", 0),
            achievementIDCatagory = GameCenterManagerScript.AchievementIDCatagory.kill});

        overallPlayerStats.Add(OverallPlayerStatID.TOTAL_DISTANCE, new GoalTrackerScript.OverallPlayerStat() {
            name = "TOTAL DISTANCE", val = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.TOTAL_DISTANCE.ToString() + "_val", 0), 
            bestRoundVal = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.TOTAL_DISTANCE.ToString() + "_bestRoundVal", 0), 
            achievementIDCatagory = GameCenterManagerScript.AchievementIDCatagory.run});

        overallPlayerStats.Add(OverallPlayerStatID.ROUNDS_COMPLETED, new GoalTrackerScript.OverallPlayerStat() {
            name = "ROUNDS COMPLETED", val = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.ROUNDS_COMPLETED.ToString() + "_val", 0),
            bestRoundVal = PlayerPrefs.GetFloat("OverallPlayerStat_" + OverallPlayerStatID.ROUNDS_COMPLETED.ToString() + "_bestRoundVal", 0),
            achievementIDCatagory = GameCenterManagerScript.AchievementIDCatagory.rounds});
        
        currentLevel = PlayerPrefs.GetInt(playerLevelPlayerPrefString, 0);

        levelAwards = new GoalTrackerScript.LevelAward[NUM_LEVELS];
        levelGoals = new Dictionary<Goal, GoalTrackerScript.GoalTarget>[NUM_LEVELS];
        for (int i = 0; i < levelGoals.Length; i++) {
            levelGoals[i] = new Dictionary<Goal, GoalTrackerScript.GoalTarget>();
        }
        ParseCSV(true, true);
        // NumLevels is written only by WriteLevelGoals, so a fresh install skips reading saved
        // progress.
        if (PlayerPrefs.GetInt("NumLevels",0) > 0)
            ReadLevelGoals(NUM_LEVELS);
    }
    
    /// <summary>
    /// Prepares the current level's goals for a new round. A goal achieved in any earlier round
    /// stays achieved; one achieved last round gets previouslyAchieved set so it becomes permanent;
    /// an unachieved non-cumulative goal drops to 0. Example: a non-cumulative goal left at 40 of
    /// 100 starts the round at 0, while a cumulative one keeps 40.
    /// </summary>
    public void ResetForGameplayStart() {
        GoalTrackerScript.GetCurrentLevel();
        
        ResetOverallPlayerStatValuesForNextRound();

        if(levelGoals.Length > currentLevel)
        {
            for (int i = 0; i < levelGoals[currentLevel].Keys.Count; i++)
            {
                GoalTrackerScript.Goal goalEnum = GetGoal(currentLevel, i);
                GoalTrackerScript.GoalTarget goalStruct = levelGoals[currentLevel][goalEnum];
                if (goalStruct.previouslyAchieved)
                    goalStruct.achieved = goalStruct.previouslyAchieved;
                else {
                    goalStruct.previouslyAchieved = goalStruct.achieved;
                    if (!goalStruct.currentProgressIsCumulative && !goalStruct.previouslyAchieved) {
                        goalStruct.currentProgress = 0;
                        goalStruct.achieved = false;
                    }
                }
                // Snapshot of progress at round start, and any fractional carry from the float
                // updates is discarded.
                goalStruct.lastRoundProgress = goalStruct.currentProgress;
                goalStruct.FloatAccum = 0;

                //set it back into the structure
                levelGoals[currentLevel][goalEnum] = goalStruct;
            }
        }
        
        takenDamageThisRound = false;
    }

    //doesn't require you to check the currenProgress number against the target before you call this
    private void CheckIfGoalAchieved(int currentVal, Goal goal, DirectorScript director) {
        // Flags a goal of the current level once currentVal reaches its target; goals already
        // achieved or not in this level are ignored, so the popup shows only on the first
        // crossing.
        if(currentLevel >= levelGoals.Length)
        {
            return;
        }

        if (levelGoals == null) {
            Init();
        }
        //every time we check if the goal has been achieved
        if (currentLevel < levelGoals.Length
            && levelGoals[currentLevel].ContainsKey(goal)) {
            GoalTrackerScript.GoalTarget goalStruct = levelGoals[currentLevel][goal];
            if (currentVal >= goalStruct.target && !goalStruct.achieved) {
                director.goalAchievementPopupScript.Show(goalStruct.title, goalStruct.description);    //this is when the ui screen should pop up
                goalStruct.achieved = true;
                levelGoals[currentLevel][goal] = goalStruct;
			}    
        }
    }
    
    public void UpdateAccumulationTypeGoal(int amtToAdd, Goal goal, DirectorScript director) {
        // Goals that are not part of the current level are ignored, so callers can report every
        // event without checking the level's goal list.
        if(currentLevel >= levelGoals.Length)
        {
            return;
        }
        if (levelGoals[currentLevel].ContainsKey(goal)) {
            GoalTrackerScript.GoalTarget goalStruct = levelGoals[currentLevel][goal];
            goalStruct.currentProgress += amtToAdd;
            levelGoals[currentLevel][goal] = goalStruct;
            CheckIfGoalAchieved(goalStruct.currentProgress, goal, director);
        }
    }
    
    //this function gets a height that can be fractionary and accumulate over frames and will only update the progress once an int amount has been reached
    public void UpdateFloatAccumulationTypeGoal(float newDistance, Goal goal, DirectorScript director) {
        if(currentLevel >= levelGoals.Length)
        {
            return;
        }
        if (levelGoals[currentLevel].ContainsKey(goal)) {
            GoalTrackerScript.GoalTarget goalStruct = levelGoals[currentLevel][goal];
            // Fractions carry over between calls: with FloatAccum 0.7 and newDistance 1.6 the sum
            // is 2.3, so 2 is added to currentProgress and 0.3 is kept.
            goalStruct.FloatAccum += newDistance;
            int amtToAdd = Mathf.FloorToInt(goalStruct.FloatAccum);
            goalStruct.FloatAccum -= amtToAdd;
            goalStruct.currentProgress += amtToAdd;
            levelGoals[currentLevel][goal] = goalStruct;
            CheckIfGoalAchieved(goalStruct.currentProgress, goal, director);
        }
    }

    /// <summary>
    /// Keeps the highest value reported so far and checks for achievement only when that value goes
    /// up.
    /// </summary>
    public void UpdateMaxValueTypeGoal(int newMaxValue, Goal goal, DirectorScript director) {
        if(currentLevel >= levelGoals.Length)
        {
            return;
        }
        if (levelGoals[currentLevel].ContainsKey(goal)) {
            GoalTrackerScript.GoalTarget goalStruct = levelGoals[currentLevel][goal];
            if (newMaxValue > goalStruct.currentProgress) {
                goalStruct.currentProgress = newMaxValue;
                levelGoals[currentLevel][goal] = goalStruct;
                CheckIfGoalAchieved(goalStruct.currentProgress, goal, director);
            }
        }
    }
    #endregion
}
