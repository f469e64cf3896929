/*
 * Keeps the player's lifetime counters, best scores, balances, unlocked characters and skill
 * levels on one component, and moves them to and from a file through a UserData snapshot. Awake
 * picks the save folder. Start then loads the file once and, on success, asks GameSystem to sync
 * skills. During play the add methods bump counters in memory, while unlocking and charging
 * rewrite the file at once through SaveGameStats. LoadSaveData and SaveGameStats mirror each
 * other, so a field copied one way must also be copied the other way, or it lasts only for the
 * session.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;


public class GameData : MonoBehaviour {
    /// <summary>
    /// Read only in Awake, and only outside the editor, to choose persistentDataPath as the save
    /// folder.
    /// </summary>
    public bool isMobile;
    private string _data;
    [Header("Activity Counters")]
    public float playDuration;
    public KillList totalKills;
    public EatList totalEaten;
    public DestroyList totalDestroyed;
    public int starCollected;
    public int maxThreatLevelReached;

    [Header("Highscores")]
    public float bestPlaytime;
    public int bestKillcount;
    public int bestEatcount;
    public int bestCoinscount;

    [Header("Money & Diamonds")]
    public int moneyBalance;
    public int diamondBalance;
    public int moneySpent;
    public int diamondSpent;

    [Header("Gameplay Counters")]
    public int hasDied;
    public int hasContinued;
    public int hasRestarted;

    [Header("Purchase Counters")]
    public int itemsBought;
    public int skillsUpgraded;

    [Header("Character Counters")]
    public Transform characterGrid;
    /// <summary>
    /// Filled from characterGrid's children. LoadSaveData hides the button whose targetCharacter
    /// matches each unlocked type.
    /// </summary>
    public UnlockCharacterButton[] unlockCharacterButtons;
    /// <summary>
    /// Appended to by addCharacterType and LoadSaveData with no duplicate check; this order is the
    /// order written to the save.
    /// </summary>
    public List<People.PeopleType> unlockedCharacters;

    [Header("Skill Counter")]
    public UpgradeItem healthDecay;
    public UpgradeItem staminaDecay;
    public UpgradeItem staminaRegen;
    public UpgradeItem eatSpeed;
    public UpgradeItem sprintSpeed;
    public UpgradeItem roar;

    private UserData _gameData;

    /// <summary>
    /// When false, Start skips loading and SaveGameStats returns before writing, so every value
    /// lives only in memory for the session.
    /// </summary>
    public bool saveData = true;
    [Header("General Settings")]
	public string _FileLocation = "SaveData";
	private string _FileName = "GameData.txt";

    void Awake() {
        // Awake runs before any Start, so characterGrid must be assigned in the scene.
        // GetComponentsInChildren without arguments returns only active buttons, which is why
        // Start and LoadSaveData fetch again when the array is empty.
        unlockCharacterButtons = characterGrid.GetComponentsInChildren<UnlockCharacterButton>();
        
        // The editor check comes first, so isMobile is ignored in the editor and saves go under
        // the project's Assets/SaveData folder.
        if (Application.isEditor) {
            _FileLocation = Application.dataPath + "/SaveData";
        }
        else if (isMobile) {
            _FileLocation = Application.persistentDataPath;
        }
    }

	// Use this for initialization
	void Start () {
        // Second attempt in case the grid's buttons were inactive during Awake.
        if (unlockCharacterButtons.Length < 1) {
            unlockCharacterButtons = characterGrid.GetComponentsInChildren<UnlockCharacterButton>();
        }

        //Load GameData
        if (saveData) {
            // Skills are synced only after a file was read; on a first play with no save they keep
            // their inspector levels.
            if (LoadSaveData()) {
                GameSystem.instance.SyncPlayerSkills();
            }
        }

    }

    /// <summary>
    /// Clears every PlayerPrefs key; the save file is separate and is removed only by
    /// DeleteSaveGames.
    /// </summary>
    public void ResetPlayerPrefs() {
        PlayerPrefs.DeleteAll();
    }

    public void DeleteSaveGames() {
        // Uses the folder chosen in Awake, so it targets the same file that LoadSaveData and
        // SaveGameStats use.
        FileFunctions.deleteSaveGames(_FileLocation, _FileName);
    }

    /// <summary>
    /// Multiplying by 100f first makes the division floating point; integer division would give 0
    /// for most partial progress. Example: levels 2+1+0+3+1+1 = 8 against caps of 5 each = 30 gives
    /// 800/30 ≈ 26.67. If every cap is 0, the result is NaN.
    /// </summary>
    public float GetSkillCompletionProgress {
        get {
            int completeCurLevel = healthDecay.itemLevel + staminaDecay.itemLevel + staminaRegen.itemLevel + eatSpeed.itemLevel + sprintSpeed.itemLevel + roar.itemLevel;
            int completeTopLevel = healthDecay.itemLevelCap + staminaDecay.itemLevelCap + staminaRegen.itemLevelCap + eatSpeed.itemLevelCap + sprintSpeed.itemLevelCap + roar.itemLevelCap;

            return (100f * completeCurLevel) / completeTopLevel;
        }
    }

    /// <summary>
    /// Only Chinaman, Hipster, Army and Exterminator check achievements, each when its counter
    /// equals exactly 100. That happens at most once per count, so a loaded count already past 100
    /// never triggers the check here. Types without a case change nothing, and nothing is saved
    /// until the next SaveGameStats.
    /// </summary>
    public void addKill(People.PeopleType killType) {
        switch (killType) {
            case People.PeopleType.Chinaman:
                totalKills.chinaman++;
                if (totalKills.chinaman == 100) {
                    GameCenterController.instance.CheckAchievement("chinaman");
                }
                break;
            case People.PeopleType.Civilian:
                totalKills.civilian++;
                break;
            case People.PeopleType.Tourist:
                totalKills.tourist++;
                break;
            case People.PeopleType.Hipster:
                totalKills.hipster++;
                if (totalKills.hipster == 100) {
                    GameCenterController.instance.CheckAchievement("citycleaner");
                }
                break;
            case People.PeopleType.Molester:
                totalKills.molester++;
                break;
            case People.PeopleType.Ninja:
                totalKills.ninja++;
                break;
            case People.PeopleType.Cowboy:
                totalKills.cowboy++;
                break;
            case People.PeopleType.Peta:
                totalKills.peta++;
                break;
            case People.PeopleType.Supporter:
                totalKills.supporter++;
                break;
            case People.PeopleType.Stormtrooper:
                totalKills.stormtrooper++;
                break;
            case People.PeopleType.Redneck:
                totalKills.redneck++;
                break;
            case People.PeopleType.Cop:
                totalKills.cop++;
                break;
            case People.PeopleType.Swat:
                totalKills.swat++;
                break;
            case People.PeopleType.Army:
                totalKills.army++;
                if (totalKills.army == 100) {
                    GameCenterController.instance.CheckAchievement("freedomfighter");
                }
                break;
            case People.PeopleType.Commando:
                totalKills.commando++;
                break;
            case People.PeopleType.RedGuard:
                totalKills.redGuard++;
                break;
            case People.PeopleType.Exterminator:
                totalKills.exterminator++;
                if (totalKills.exterminator == 100) {
                    GameCenterController.instance.CheckAchievement("determinator");
                }
                break;

            case People.PeopleType.Chicken:
                totalKills.chicken++;
                break;

            case People.PeopleType.Rooster:
                totalKills.rooster++;
                break;

            case People.PeopleType.Cow:
                totalKills.cow++;
                break;
            
            case People.PeopleType.Bull:
                totalKills.bull++;
                break;

            case People.PeopleType.Wolf:
                totalKills.wolf++;
                break;

            case People.PeopleType.Fox:
                totalKills.fox++;
                break;

            case People.PeopleType.Pig:
                totalKills.pig++;
                break;
        }
    }

    /// <summary>
    /// Same layout as addKill but with no achievement checks; a PeopleType missing from the switch
    /// is silently ignored.
    /// </summary>
    public void addEaten(People.PeopleType eatenType) {

        switch (eatenType) {
            case People.PeopleType.Chinaman:
                totalEaten.chinaman++;
                break;
            case People.PeopleType.Civilian:
                totalEaten.civilian++;
                break;
            case People.PeopleType.Tourist:
                totalEaten.tourist++;
                break;
            case People.PeopleType.Hipster:
                totalEaten.hipster++;
                break;
            case People.PeopleType.Molester:
                totalEaten.molester++;
                break;
            case People.PeopleType.Ninja:
                totalEaten.ninja++;
                break;
            case People.PeopleType.Cowboy:
                totalEaten.cowboy++;
                break;
            case People.PeopleType.Peta:
                totalEaten.peta++;
                break;
            case People.PeopleType.Supporter:
                totalEaten.supporter++;
                break;
            case People.PeopleType.Stormtrooper:
                totalEaten.stormtrooper++;
                break;
            case People.PeopleType.Redneck:
                totalEaten.redneck++;
                break;
            case People.PeopleType.Cop:
                totalEaten.cop++;
                break;
            case People.PeopleType.Army:
                totalEaten.army++;
                break;
            case People.PeopleType.Swat:
                totalEaten.swat++;
                break;
            case People.PeopleType.Commando:
                totalEaten.commando++;
                break;
            case People.PeopleType.RedGuard:
                totalEaten.redGuard++;
                break;
            case People.PeopleType.Exterminator:
                totalEaten.exterminator++;
                break;

            case People.PeopleType.Chicken:
                totalEaten.chicken++;
                break;

            case People.PeopleType.Rooster:
                totalEaten.rooster++;
                break;

            case People.PeopleType.Cow:
                totalEaten.cow++;
                break;
            
            case People.PeopleType.Bull:
                totalEaten.bull++;
                break;

            case People.PeopleType.Wolf:
                totalEaten.wolf++;
                break;

            case People.PeopleType.Fox:
                totalEaten.fox++;
                break;

            case People.PeopleType.Pig:
                totalEaten.pig++;
                break;
        }
    }

    /// <summary>
    /// Counts one destroyed object by type in memory only; values without a case are ignored.
    /// </summary>
    public void addDestroyed(InteractiveItem.destructableType destryedObjType) {

        switch (destryedObjType) {
            case InteractiveItem.destructableType.Car:
                totalDestroyed.car++;
                break;
            case InteractiveItem.destructableType.Fusebox:
                totalDestroyed.fusebox++;
                break;
            case InteractiveItem.destructableType.Hydrant:
                totalDestroyed.hydrant++;
                break;
            case InteractiveItem.destructableType.Mailbox:
                totalDestroyed.mailbox++;
                break;
            case InteractiveItem.destructableType.Trashcan:
                totalDestroyed.trashcan++;
                break;
        }
    }
    
    /// <summary>
    /// Saves at once so an unlock survives a crash; calling it twice for one type stores the type
    /// twice.
    /// </summary>
    public void addCharacterType(People.PeopleType newCharacterType) {
        unlockedCharacters.Add(newCharacterType);

        SaveGameStats();
    }

    /// <summary>
    /// Equal amounts succeed: balance 50, amount 50 leaves 0 and returns true. Balance 40, amount
    /// 50 returns false with no change and no save.
    /// </summary>
    public bool chargeDiamonds(int amount) {
        
        if (diamondBalance < amount) {
            //insufficient diamonds
            return false;
        }
        else {
            diamondBalance = diamondBalance - amount;
            diamondSpent = diamondSpent + amount;
            SaveGameStats();
            return true;
        }
    }

    /// <summary>
    /// Same rules as chargeDiamonds, applied to money: the spent total grows by what the balance
    /// loses, and the file is rewritten only on success.
    /// </summary>
    public bool chargeMoney(int amount) {

        if (moneyBalance < amount) {
            //insufficient money
            return false;
        }
        else {
            moneyBalance = moneyBalance - amount;
            moneySpent = moneySpent + amount;
            SaveGameStats();
            return true;
        }
    }
    
	/// <summary>
	/// Returns false with all fields left at their inspector values when FileFunctions.Load gives
	/// null, which Start treats as a first play.
	/// </summary>
	private bool LoadSaveData () {
		_gameData = FileFunctions.Load<UserData>(_FileLocation + "/" + _FileName);
		
		if(_gameData == null) {
			Debug.Log("No savedata found");
			return false;
		}
		
		// KillList, EatList and DestroyList are classes, so these fields now refer to the loaded
		// objects, and SaveGameStats later stores those same instances back.
		totalKills = _gameData.GameStats.totalKills;
		totalEaten = _gameData.GameStats.totalEaten;
		totalDestroyed = _gameData.GameStats.totalDestroyed;
        maxThreatLevelReached = _gameData.GameStats.maxThreatLevelReached;
        playDuration = _gameData.GameStats.playDuration;
        moneyBalance = _gameData.GameStats.moneyBalance;
        diamondBalance = _gameData.GameStats.diamondBalance;
        moneySpent = _gameData.GameStats.moneySpent;
        diamondSpent = _gameData.GameStats.diamondSpent;
        starCollected = _gameData.GameStats.starCollected;
        hasDied = _gameData.GameStats.hasDied;
        hasContinued = _gameData.GameStats.hasContinued;
        hasRestarted = _gameData.GameStats.hasRestarted;
        itemsBought = _gameData.GameStats.itemsBought;
        skillsUpgraded = _gameData.GameStats.skillsUpgraded;

        // Session* fields in the file hold the all-time bests that fill the best* fields here.
        bestPlaytime = _gameData.ScoreStats.SessionTime;
        bestKillcount = _gameData.ScoreStats.SessionKills;
        bestEatcount = _gameData.ScoreStats.SessionEaten;
        bestCoinscount = _gameData.ScoreStats.SessionCoins;

        // Looked up on this same GameObject; UnlockCharacter is called on it for each saved type,
        // so the component must be present whenever the save lists a character.
        PopulationController thePop = GetComponent<PopulationController>();

        if (unlockCharacterButtons.Length < 1) {
            unlockCharacterButtons = characterGrid.GetComponentsInChildren<UnlockCharacterButton>();
        }

        // For each saved type, this adds it to the list, unlocks it in the population and hides
        // its purchase button. The list is appended to, not replaced, and this runs once from
        // Start.
        for (int i = 0; i < _gameData.GameStats.unlockedCharacters.Length; i++) {
            People.PeopleType newUnlockType = _gameData.GameStats.unlockedCharacters[i];

            unlockedCharacters.Add(newUnlockType);
            thePop.UnlockCharacter(newUnlockType);
            // Set on every pass, so any save with at least one unlocked character leaves the flag
            // true.
            GameSystem.instance.unlockedNewCharacter = true;

            // Stops at the first matching button; any later button with the same targetCharacter
            // stays visible.
            for (int k = 0; k < unlockCharacterButtons.Length; k++) {
                if (unlockCharacterButtons[k].targetCharacter == newUnlockType) {
                    NGUITools.SetActive(unlockCharacterButtons[k].gameObject, false);
                    break;
                }
            }
        }

        // Each UpgradeItem receives its stored level; Start's SyncPlayerSkills runs only after
        // these calls finish.
        healthDecay.LoadItemLevel(_gameData.SkillStats.healthDecay);
        staminaDecay.LoadItemLevel(_gameData.SkillStats.staminaDecay);
        staminaRegen.LoadItemLevel(_gameData.SkillStats.staminaRegen);
        eatSpeed.LoadItemLevel(_gameData.SkillStats.eatSpeed);
        sprintSpeed.LoadItemLevel(_gameData.SkillStats.sprintSpeed);
        roar.LoadItemLevel(_gameData.SkillStats.roar);
       
        //System Settings
        GameSystem.instance.SystemSettings = _gameData.SystemSettings;  

        // true tells Start to call SyncPlayerSkills.
        return true;
    }

    /// <summary>
    /// Writes the whole state from scratch into a new UserData each time, so a field that is not
    /// copied here is lost from the file on the next save.
    /// </summary>
    public void SaveGameStats() {
        // The log comes before the saveData check, so the path is printed even when nothing is
        // written.
        Debug.Log("Save game location: " + _FileLocation + "/" + _FileName);

        if (!saveData) {
            return;
        }
        
		// GameStats and the other members are struct fields, not properties, so their members can
		// be assigned in place on this new object.
		_gameData = new UserData();
        _gameData.GameStats.diamondBalance = diamondBalance;
        _gameData.GameStats.moneyBalance = moneyBalance;
        _gameData.GameStats.moneySpent = moneySpent;
        _gameData.GameStats.diamondSpent = diamondSpent;
        _gameData.GameStats.hasDied = hasDied;
        _gameData.GameStats.hasRestarted = hasRestarted;
        _gameData.GameStats.hasContinued = hasContinued;
        _gameData.GameStats.itemsBought = itemsBought;
        _gameData.GameStats.maxThreatLevelReached = maxThreatLevelReached;
        _gameData.GameStats.playDuration = playDuration;
        _gameData.GameStats.skillsUpgraded = skillsUpgraded;
        _gameData.GameStats.totalEaten = totalEaten;
        _gameData.GameStats.totalKills = totalKills;
        _gameData.GameStats.totalDestroyed = totalDestroyed;
        _gameData.GameStats.starCollected = starCollected;
        // ToArray copies the list, so later unlocks do not change the snapshot until the next
        // save.
        _gameData.GameStats.unlockedCharacters = unlockedCharacters.ToArray();

        _gameData.SkillStats.healthDecay = healthDecay.getItemLevel();
        _gameData.SkillStats.staminaDecay = staminaDecay.getItemLevel();
        _gameData.SkillStats.staminaRegen = staminaRegen.getItemLevel();
        _gameData.SkillStats.eatSpeed = eatSpeed.getItemLevel();
        _gameData.SkillStats.sprintSpeed = sprintSpeed.getItemLevel();
        _gameData.SkillStats.roar = roar.getItemLevel();

        // Bests go into the Session* fields that LoadSaveData reads back into the best* fields.
        _gameData.ScoreStats.SessionTime = bestPlaytime;
        _gameData.ScoreStats.SessionKills = bestKillcount;
        _gameData.ScoreStats.SessionEaten = bestEatcount;
        _gameData.ScoreStats.SessionCoins = bestCoinscount;
        
        //System Settings
        _gameData.SystemSettings = GameSystem.instance.SystemSettings;    
		// The path is built the same way as in LoadSaveData, so both read and write one file.
		FileFunctions.Save<UserData>(_FileLocation + "/" + _FileName, _gameData);
    }
}

/// <summary>
/// One counter per PeopleType that addKill handles. A new type needs a field here, a case in
/// addKill and a term in totalKill.
/// </summary>
[System.Serializable]
public class KillList {
    public int civilian;
    public int tourist;
    public int hipster;
    public int cowboy;
    public int ninja;
    public int molester;
    public int stormtrooper;
    public int supporter;
    public int peta;
    public int chinaman;
    public int redneck;

    public int cop;
    public int swat;
    public int army;
    public int commando;
    public int redGuard;
    public int exterminator;

    public int chicken;
    public int rooster;
    public int cow;
    public int bull;
    public int wolf;
    public int pig;
    public int fox;

    /// <summary>
    /// Sums all 24 counters with plain int addition.
    /// </summary>
    public int totalKill() {
        return civilian + tourist + hipster + cowboy + ninja + molester + stormtrooper + supporter + peta + chinaman + redneck + cop + swat + army + commando + redGuard + exterminator + chicken + rooster + cow + bull + wolf + pig + fox;
    }
}

/// <summary>
/// Same fields as KillList, updated by addEaten; the two classes are kept separate.
/// </summary>
[System.Serializable]
public class EatList {
    public int civilian;
    public int tourist;
    public int hipster;
    public int cowboy;
    public int ninja;
    public int molester;
    public int stormtrooper;
    public int supporter;
    public int peta;
    public int chinaman;
    public int redneck;

    public int cop;
    public int swat;
    public int army;
    public int commando;
    public int redGuard;
    public int exterminator;

    public int chicken;
    public int rooster;
    public int cow;
    public int bull;
    public int wolf;
    public int pig;
    public int fox;

    /// <summary>
    /// Sums the same 24 fields as totalKill, over eaten counts.
    /// </summary>
    public int totalEaten() {
        return civilian + tourist + hipster + cowboy + ninja + molester + stormtrooper + supporter + peta + chinaman + redneck + cop + swat + army + commando + redGuard + exterminator + chicken + rooster + cow + bull + wolf + pig + fox;
    }
}

/// <summary>
/// Serializable like the kill and eat lists, so Unity creates it for a first play with no save.
/// </summary>
[System.Serializable]
public class DestroyList{
    public int car;
    public int fusebox;
    public int hydrant;
    public int trashcan;
    public int mailbox;

    /// <summary>
    /// Sum of the five counters that addDestroyed updates.
    /// </summary>
    public int totalDestroyed() {
        return car + fusebox + hydrant + trashcan + mailbox;
    }
}

/// <summary>
/// Snapshot written and read as a whole file. A new UserData holds its four structs with zeroed
/// numbers and null references until SaveGameStats fills them.
/// </summary>
public class UserData {
	public struct GameInfo {

        public int maxThreatLevelReached;
        public float starDecayRate;
        public float healthDecayRate;
        public float energyDecayRate;
        public float lastKillTime;

        public KillList totalKills;
        public EatList totalEaten;
        public DestroyList totalDestroyed;
        /// <summary>
        /// LoadSaveData reads this array's Length, so a loaded snapshot needs it set; SaveGameStats
        /// always writes one, empty when nothing is unlocked.
        /// </summary>
        public People.PeopleType[] unlockedCharacters;

        public int car;
        public int fusebox;
        public int hydrant;
        public int trashcan;
        public int mailbox;

        public float playDuration;
        public int moneyBalance;
        public int diamondBalance;
        public int moneySpent;
        public int diamondSpent;
        public int starCollected;
        public int preyEaten;
        public int hasDied;
        public int hasContinued;
        public int hasRestarted;
        public int itemsBought;
        public int skillsUpgraded;
    }

    /// <summary>
    /// One level per UpgradeItem, written from getItemLevel and restored through LoadItemLevel.
    /// </summary>
    public struct SkillInfo {
        public int healthDecay;
        public int staminaDecay;
        public int staminaRegen;
        public int eatSpeed;
        public int sprintSpeed;
        public int roar;
    }

    /// <summary>
    /// Copied as one value to and from GameSystem.instance.SystemSettings in load and save.
    /// </summary>
    public struct SystemInfo {
        public bool blood_gore;
        public bool shadows;
        public float aimSensitivity;
        public bool showTutorials;
    }

    /// <summary>
    /// Holds the best* fields of GameData under different names.
    /// </summary>
    public struct Highscores {
        public float SessionTime;
        public int SessionKills;
        public int SessionEaten;
        public int SessionCoins;
    }

	/// <summary>
	/// Only these four members are saved.
	/// </summary>
	public GameInfo GameStats;
    public SkillInfo SkillStats;
    public SystemInfo SystemSettings;
    public Highscores ScoreStats;	
}
