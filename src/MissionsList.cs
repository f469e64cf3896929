/*
 * Tracks the player's missions. Each Mission holds its kind, a prey type, per-type target counts,
 * a running progressCount and its rewards, while MissionsList owns the active ones. Game events
 * reach MissionsList through its add methods, which raise or set progressCount on matching
 * missions and then call syncMissionData. That method turns the count into a ratio against the
 * stored target. At 1 or more it marks the mission Completed, pays coins and diamonds through
 * GameSystem, shows the completion window and plays a sound. GenerateRandomMissions drops
 * completed missions and adds one random mission, but adds none once two are active, binding the
 * new mission to a free UI row and notification slide.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Debug=UnityEngine.Debug;

/// <summary>
/// Serializable mission record. The target for Kill, Eat and Collect lives in the one field that
/// matches preyType, so setMissionTargetAmount, getMissionTargetAmount and calculateMissionProgress
/// must stay in step when a prey type is added.
/// </summary>
[Serializable]
public class Mission {
	public enum MissionStatus { Active, Locked, Completed, Skipped }
	public enum MissionType { Kill, Eat, Collect,	Destroy, Survival, ThreatLevel }
	public MissionType missionType;
	public People.PeopleType preyType;
	public MissionStatus status = MissionStatus.Locked;
	public string description;
	public int rewardCoins;
	public int rewardDiamonds;
	/// <summary>
	/// Count toward the target. MissionsList increments it for Kill, Eat and Survival, and
	/// overwrites it with an absolute value for Collect and ThreatLevel.
	/// </summary>
	public float progressCount;
	public int skipDiamonds = 1;
	public int surviveForMinutes;
	public int threatLevelTarget;
	/// <summary>
	/// Per-prey-type targets; only the field matching preyType is used by a given mission, and
	/// stars holds the Collect target.
	/// </summary>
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
	public int car;
	public int fusebox;
	public int hydrant;
	public int trashcan;
	public int mailbox;
	public int stars;
	/// <summary>
	/// Row that shows this mission. It stays unset when no row was free, and syncMissionData then
	/// skips the UI update.
	/// </summary>
	[System.NonSerialized]
	MissionItem uiItem;

	public MissionItem _uiItem {
		set {
			uiItem = value;
		}
	}

	/// <summary>
	/// Owning list, used on completion for the timestamp, the resync and the sound clips, so it
	/// must be set before progress can reach 1.
	/// </summary>
	[System.NonSerialized]
	MissionsList missionList;

	public MissionsList _missionList {
		set {
			missionList = value;
		}
	}

	/// <summary>
	/// Read once when the Mission is constructed, so it holds whatever
	/// MissionCompleteWindow.instance was at that moment.
	/// </summary>
	MissionCompleteWindow _missionCompleteWindow = MissionCompleteWindow.instance;
	/// <summary>
	/// Fetched from GameSystem.instance on the first completion that finds it unset.
	/// </summary>
	[System.NonSerialized]
	GameSystem _gameSystem ;


	/// <summary>
	/// Recomputes progress from progressCount and the target, handles completion, and refreshes the
	/// bound row. Example: a Kill mission on Cop with cop = 5 and progressCount 3 gives 0.6 and
	/// stays Active; the fifth kill gives 1.0 and completes it.
	/// </summary>
	public void syncMissionData() {
		float progress=0;

		if (status == MissionStatus.Active) {

			if (missionType == MissionType.Kill || missionType == MissionType.Eat) {
				calculateMissionProgress(preyType, out progress);
			}

			if (missionType == MissionType.Collect) {
				progress = (progressCount / stars);
			}

			// Destroy has no progress rule, so its progress stays 0 and it never completes through
			// this method.
			if (missionType == MissionType.Destroy) {
			}

			if (missionType == MissionType.Survival) {
				progress = (progressCount / surviveForMinutes);
			}

			if (missionType == MissionType.ThreatLevel) {
				progress = (progressCount / threatLevelTarget);
			}

			// Status becomes Completed before missionList.syncMissionList runs, and that method
			// only resyncs Active missions, so this mission is not processed again and its reward
			// is paid once.
			if (progress >= 1) {
				status = MissionStatus.Completed;
				Debug.Log("'" + description + "' is completed. Progress: " + progress);

				// Stamps the completion time, so GenerateRandomMissions waits
				// missionGeneratorDelay seconds before it adds a replacement.
				missionList.MissionCompleteEvent();
				_missionCompleteWindow.missionDesc.text = description;
				_missionCompleteWindow.coinLabel.text = rewardCoins.ToString ();
				_missionCompleteWindow.diamondLabel.text = rewardDiamonds.ToString ();
				if (!_gameSystem) {
					_gameSystem = GameSystem.instance;
				}
				_gameSystem.increaseMoney (rewardCoins);
				_gameSystem.increaseDiamond (rewardDiamonds);

				missionList.syncMissionList();
				_missionCompleteWindow.GetComponent<Animation>().Play();
				// Kill missions play the first clip; every other kind plays the second.
				if (missionType == MissionType.Kill) {
					_gameSystem.PlaySystemSound(missionList.missionCompleteSound1, true);	
				} else {
					_gameSystem.PlaySystemSound(missionList.missionCompleteSound2, true);
				}

			}
		}
		else {
			// Completed missions show a full bar; Locked and Skipped ones show 0.
			if (status == MissionStatus.Completed) {
				progress = 1;
			}
		}

		if (uiItem) {
			uiItem.descLabel.text = description;
			uiItem.coinLabel.text = rewardCoins.ToString();
			uiItem.diamondLabel.text = rewardDiamonds.ToString();
			// Clamped because progressCount may pass the target, e.g. 7 of 5 gives 1.4.
			uiItem.progressBar.value = Mathf.Clamp01(progress);
			uiItem.skipCostLabel.text = skipDiamonds.ToString();
		}
	}

	/// <summary>
	/// Writes tAmount into the target field chosen by preyType, so preyType must be set first.
	/// Survival stores minutes instead. Destroy, ThreatLevel and prey types with no case leave
	/// every field unchanged.
	/// </summary>
	public void setMissionTargetAmount(int tAmount) {

		if (missionType == MissionType.Kill || missionType == MissionType.Eat || missionType == MissionType.Collect) {
			switch (preyType) {
			case People.PeopleType.Civilian:
			    civilian = tAmount;
				break;
			case People.PeopleType.Tourist:
			    tourist = tAmount;
				break;
			case People.PeopleType.Hipster:
			    hipster = tAmount;
				break;
			case People.PeopleType.Cowboy:
			    cowboy = tAmount;
				break;
			case People.PeopleType.Molester:
			    molester = tAmount;
				break;
			case People.PeopleType.Ninja:
			    ninja = tAmount;
				break;
			case People.PeopleType.Stormtrooper:
			    stormtrooper = tAmount;
				break;
			case People.PeopleType.Supporter:
			    supporter = tAmount;
				break;
			case People.PeopleType.Peta:
			    peta = tAmount;
				break;
			case People.PeopleType.Chinaman:
			    chinaman = tAmount;
				break;
			case People.PeopleType.Redneck:
			    redneck = tAmount;
				break;
			case People.PeopleType.Cop:
			    cop = tAmount;
				break;
			case People.PeopleType.Swat:
			    swat = tAmount;
				break;
			case People.PeopleType.Army:
			    army = tAmount;
				break;
			case People.PeopleType.Commando:
			    commando = tAmount;
				break;
			case People.PeopleType.RedGuard:
			    redGuard = tAmount;
				break;
			case People.PeopleType.Exterminator:
			    exterminator = tAmount;
				break;

			case People.PeopleType.Chicken:
			    chicken = tAmount;
				break;
			case People.PeopleType.Rooster:
			    rooster = tAmount;
				break;
			case People.PeopleType.Cow:
			    cow = tAmount;
				break;
			case People.PeopleType.Bull:
			    bull = tAmount;
				break;
			case People.PeopleType.Wolf:
			    wolf = tAmount;
				break;
			case People.PeopleType.Fox:
			    fox = tAmount;
				break;
			case People.PeopleType.Pig:
			    pig = tAmount;
				break;
			case People.PeopleType.Star :
					stars = tAmount;
				break;
		}

		} else if (missionType == MissionType.Survival) {
			surviveForMinutes = tAmount;
		}
	}

	/// <summary>
	/// Mirror of setMissionTargetAmount: returns the field that method would write, or 0 for the
	/// kinds and prey types it ignores.
	/// </summary>
	public int getMissionTargetAmount() {

		if (missionType == MissionType.Kill || missionType == MissionType.Eat || missionType == MissionType.Collect) {
			switch (preyType) {
			case People.PeopleType.Civilian:
				return civilian;
			case People.PeopleType.Tourist:
				return tourist;
			case People.PeopleType.Hipster:
				return hipster;
			case People.PeopleType.Molester:
				return molester;
			case People.PeopleType.Cowboy:
				return cowboy;
			case People.PeopleType.Ninja:
				return ninja;
			case People.PeopleType.Stormtrooper:
				return stormtrooper;
			case People.PeopleType.Supporter:
				return supporter;
			case People.PeopleType.Peta:
				return peta;
			case People.PeopleType.Chinaman:
				return chinaman;
			case People.PeopleType.Redneck:
				return redneck;
			case People.PeopleType.Cop:
				return cop;
			case People.PeopleType.Swat:
				return swat;
			case People.PeopleType.Army:
				return army;
			case People.PeopleType.Commando:
				return commando;
			case People.PeopleType.RedGuard:
				return redGuard;
			case People.PeopleType.Exterminator:
				return exterminator;
				
			case People.PeopleType.Chicken:
				return chicken;
			case People.PeopleType.Rooster:
				return rooster;
			case People.PeopleType.Cow:
				return cow;
			case People.PeopleType.Bull:
				return bull;
			case People.PeopleType.Wolf:
				return wolf;
			case People.PeopleType.Fox:
				return fox;
			case People.PeopleType.Pig:
				return pig;
			case People.PeopleType.Star :
				return stars;
			default :
				return 0;
			}
		} else if (missionType == MissionType.Survival) {
			return surviveForMinutes;
		}else
			return 0;
	}

	/// <summary>
	/// Divides progressCount by the target field for the prey type. Star has no case here and would
	/// yield 0, which is why syncMissionData computes Collect progress from stars itself.
	/// </summary>
	void calculateMissionProgress(People.PeopleType _preyType, out float progress) {
		switch (_preyType) {
			case People.PeopleType.Civilian:
					progress = (progressCount / civilian);
					break;
			case People.PeopleType.Tourist:
				progress = (progressCount / tourist);
				break;
			case People.PeopleType.Hipster:
				progress = (progressCount / hipster);
				break;
			case People.PeopleType.Cowboy:
				progress = (progressCount / cowboy);
				break;
			case People.PeopleType.Peta:
				progress = (progressCount / peta);
				break;
			case People.PeopleType.Molester:
				progress = (progressCount / molester);
				break;
			case People.PeopleType.Ninja:
				progress = (progressCount / ninja);
				break;
			case People.PeopleType.Supporter:
				progress = (progressCount / supporter);
				break;
			case People.PeopleType.Stormtrooper:
				progress = (progressCount / stormtrooper);
				break;
			case People.PeopleType.Chinaman:
				progress = (progressCount / chinaman);
				break;
			case People.PeopleType.Redneck:
				progress = (progressCount / redneck);
				break;
			case People.PeopleType.Cop:
				progress = (progressCount / cop);
				break;
			case People.PeopleType.Army:
				progress = (progressCount / army);
				break;
			case People.PeopleType.Swat :
				progress = (progressCount / swat);
				break;
			case People.PeopleType.Commando:
				progress = (progressCount / commando);
				break;
			case People.PeopleType.RedGuard:
				progress = (progressCount / redGuard);
				break;
			case People.PeopleType.Exterminator:
				progress = (progressCount / exterminator);
				break;
				
			case People.PeopleType.Chicken:
				progress = (progressCount / chicken);
				break;
			case People.PeopleType.Rooster:
				progress = (progressCount / rooster);
				break;
			case People.PeopleType.Cow:
				progress = (progressCount / cow);
				break;
			case People.PeopleType.Bull:
				progress = (progressCount / bull);
				break;
			case People.PeopleType.Wolf:
				progress = (progressCount / wolf);
				break;
			case People.PeopleType.Fox:
				progress = (progressCount / fox);
				break;
			case People.PeopleType.Pig:
				progress = (progressCount / pig);
				break;
		default:
			progress = 0;
			break;
	}
	}


}

/// <summary>
/// Scene singleton that owns the active Mission list, the reusable UI rows and the completion
/// sounds, and creates new missions.
/// </summary>
public class MissionsList : MonoBehaviour {
	public static MissionsList instance;
	public AudioClip missionCompleteSound1;
	public AudioClip missionCompleteSound2;
	/// <summary>
	/// Prey type of the last Kill or Eat pick. It joins the exclusion list, so the next Kill or Eat
	/// mission picks a different prey.
	/// </summary>
	People.PeopleType lastPreyType=People.PeopleType.None;
	public List<Mission> activeMissions;
	public List<MissionItem> missionRows;
	/// <summary>
	/// Time of the last completion or generation; GenerateRandomMissions waits on it.
	/// </summary>
	float lastMissionCompletedTime;
	public float missionGeneratorDelay = 3f;
	public int maxMissionTarget = 10;
	public bool isGeneratingMission = false;

	public void MissionCompleteEvent() {
		lastMissionCompletedTime = Time.time;
	}

	void Awake() {
		instance = this;
	}

	void Start () {
	}
	
	/// <summary>
	/// Replaces the list and clears the notification slides; lastPreyType and
	/// lastMissionCompletedTime keep their values.
	/// </summary>
	public void ResetMissions() {
		activeMissions = new List<Mission>();
		MissionNotifications.instance.clearSlides ();
	}


	/// <summary>
	/// Works on a copy, so the caller's list is left unchanged. It picks uniformly over the
	/// remaining prefabs, so a prey type with several prefabs is likelier. It returns None for an
	/// empty list or when every type is excluded.
	/// </summary>
	People.PeopleType getRandomPreyType(List<GameObject> pList, List<People.PeopleType> last_pType) {

		if (pList == null || pList.Count == 0)
		   return People.PeopleType.None;

		List<GameObject> availablePrey = new List<GameObject> (pList);
		for (int lp=0;lp<last_pType.Count; lp++) {
			availablePrey.RemoveAll (pr=>pr.GetComponent<People>().preyType == last_pType[lp]);
		}
		if (availablePrey.Count < 1)
			return People.PeopleType.None;
		return availablePrey[UnityEngine.Random.Range (0, availablePrey.Count)].GetComponent<People>().preyType;

	}

	/// <summary>
	/// Adds at most one mission per call. It returns early within missionGeneratorDelay seconds of
	/// the last completion or generation (with 3, a completion at t=10 blocks calls until t=13), on
	/// a null or empty preyList, when two missions are still active after completed ones are
	/// dropped, or when no notification slide is free.
	/// </summary>
	public void GenerateRandomMissions(int amount, int threatLevel, List<GameObject> preyList) {
		if (Time.time-lastMissionCompletedTime < missionGeneratorDelay)
			return;

		if (preyList == null)
			return;

		if (preyList.Count < 1)
			return;

		removeCompletedMissions();

		if (activeMissions.Count >= 2)
			return;

		MissionNotificationSlide _slide = MissionNotifications.instance.GetFreeSlide();
		if (_slide == null)
			return;

		isGeneratingMission = true;
		// The roll range grows with threat: up to 2 allows Kill and Eat, 3 to 5 adds Collect, and
		// above 5 adds Survival. Integer Random.Range excludes its upper bound.
		int missionMaxType = 0;
		int normalTTLevel = 2;
		int highTTLevel = 5;
		if (threatLevel <= normalTTLevel)
			missionMaxType = 2;
		else if (threatLevel > normalTTLevel && threatLevel <= highTTLevel)
			missionMaxType =3;
		else if (threatLevel > highTTLevel) {
			missionMaxType = 4;
		}

		int rnd =0;
		// Rerolls a second Collect or Survival mission. Rolls 0 and 1 are always accepted, so the
		// loop ends.
		while (true) {
			rnd = UnityEngine.Random.Range (0, missionMaxType);
			if ((activeMissions.Find (cm => cm.missionType ==  Mission.MissionType.Collect) != null && rnd == 2)	|| (activeMissions.Find (cm => cm.missionType ==  Mission.MissionType.Survival) != null && rnd == 3))
				continue;
			break;
		}
		Mission newMission = new Mission();
		int amountCalc = 0;

		// Prey types to avoid: those of the active missions plus the previous pick.
		List<People.PeopleType> currentMissionPreyTypes = new List<People.PeopleType>(); //activeMission Prey Types
		for (int h=0; h<activeMissions.Count; h++)
			currentMissionPreyTypes.Add(activeMissions[h].preyType);

		if (lastPreyType != People.PeopleType.None)
			currentMissionPreyTypes.Add (lastPreyType);


		switch (rnd) {
		case 0: //kill NPC type A
			{
				newMission.missionType = Mission.MissionType.Kill;
				// Only the very first prey pick is unrestricted. Later picks go through the
				// exclusion list and can yield None when every prey type is excluded; no mission
				// is made then, and the next pick is unrestricted again.
				if (lastPreyType == People.PeopleType.None)
				    lastPreyType =  preyList[UnityEngine.Random.Range(0, preyList.Count)].GetComponent<People>().preyType;
				else
					lastPreyType = getRandomPreyType(preyList, currentMissionPreyTypes);
				newMission.preyType = lastPreyType;
				newMission.status = Mission.MissionStatus.Active;
				int mmin = 3;
				// Example at threat 2: Clamp(6, 3, 10) = 6, so the target is 3 to 5. Coins are
				// Range(3, 5) × 1000, giving 3000 or 4000, and diamonds are Range(5, 15), giving 5
				// to 14.
				amountCalc = UnityEngine.Random.Range (mmin, Mathf.Clamp(threatLevel*mmin, mmin, maxMissionTarget));
				// preyType is assigned above first because setMissionTargetAmount picks its field
				// from it.
				newMission.setMissionTargetAmount(amountCalc);
				newMission.description = "Kill " + amountCalc.ToString() +  " " + newMission.preyType.ToString() + "(s)";
				newMission.rewardCoins = UnityEngine.Random.Range(threatLevel+1 , mmin+threatLevel) * 1000;
				newMission.rewardDiamonds = UnityEngine.Random.Range((mmin+threatLevel), (mmin+threatLevel)*mmin);
			}
			break;
		case 1: //eat NPC type A
			{
				newMission.missionType = Mission.MissionType.Eat;
				if (lastPreyType == People.PeopleType.None) {
					lastPreyType = preyList[UnityEngine.Random.Range(0, preyList.Count)].GetComponent<People>().preyType;
				} else
					lastPreyType = getRandomPreyType(preyList, currentMissionPreyTypes);

				newMission.preyType = lastPreyType;

				newMission.status = Mission.MissionStatus.Active;
				int mmin = 2;
				// Same formulas with a minimum of 2: at threat 2 the target is Range(2, 4), so 2
				// or 3.
				amountCalc = UnityEngine.Random.Range (mmin, Mathf.Clamp(threatLevel*mmin, mmin, maxMissionTarget));
				newMission.setMissionTargetAmount(amountCalc);
				newMission.description = "Eat " + amountCalc.ToString() + " " + newMission.preyType.ToString() + "(s)";
				newMission.rewardCoins = UnityEngine.Random.Range(threatLevel+1 , mmin+threatLevel) * 1000;
				newMission.rewardDiamonds = UnityEngine.Random.Range((mmin+threatLevel), (mmin+threatLevel)*mmin);
			}
			break;
		case 2:	// Collect star NPC
			{
				newMission.missionType = Mission.MissionType.Collect;
				newMission.preyType = People.PeopleType.Star;
				newMission.status = Mission.MissionStatus.Active;
				int mmin = 2;
				// Target of 2 or 3 stars, stored in stars through the Star case.
				amountCalc = UnityEngine.Random.Range(mmin, mmin*2);
				newMission.setMissionTargetAmount(amountCalc);
				newMission.description = "Find " + amountCalc.ToString() + " " + "Stars";
				newMission.rewardCoins = UnityEngine.Random.Range(threatLevel+1 , mmin+threatLevel) * 1000;
				newMission.rewardDiamonds = UnityEngine.Random.Range((mmin+threatLevel), (mmin+threatLevel)*mmin);
			}
			break;
		case 3:	// survive a number of minutes
			{
				newMission.missionType = Mission.MissionType.Survival;
				newMission.status = Mission.MissionStatus.Active;
				int mmin = 3;
				amountCalc = UnityEngine.Random.Range(mmin, maxMissionTarget);
				newMission.setMissionTargetAmount(amountCalc);
				newMission.description = "Survive " + amountCalc.ToString() + " minutes";
				newMission.rewardCoins = UnityEngine.Random.Range(threatLevel+1 , mmin+threatLevel) * 1000;
				// amountCalc/2 is integer division done before rounding, so 7 minutes gives 3
				// diamonds.
				newMission.rewardDiamonds = Mathf.RoundToInt(amountCalc/2);
			}
			break;
		}

		// Every prey type was excluded, so no Kill or Eat mission is made this time.
		if (newMission.preyType == People.PeopleType.None) {
			isGeneratingMission = false;
			return;
		}

		activeMissions.Add(newMission);
		// The owner is set right after the mission is added, so its completion can call back into
		// this list.
		newMission._missionList = this;
		// A row is free when the mission it shows is no longer active.
		MissionItem freeRow = missionRows.Find(row => !activeMissions.Contains(row.skipButton.targetMission));
		// With no free row the mission still counts, but no row shows it.
		if (freeRow) {
			newMission._uiItem = freeRow;
			freeRow.skipButton.targetMission = newMission;
		}
		// Fills the new row at once, then resyncs every active mission.
		newMission.syncMissionData();
		syncMissionList();
		MissionNotifications.instance.AddNotification (newMission, 5);

		// Restarting the delay here also spaces out generation when nothing completes.
		lastMissionCompletedTime = Time.time;
		isGeneratingMission = false;
	}

	// add kill stats
	public void addKill(People.PeopleType kill_type) {

		// Each active Kill mission on this prey type gets one more kill, so a single kill can
		// advance, and complete, several missions in this loop.
		for (int i=0; i<activeMissions.Count; i++ ) {
			if (activeMissions[i].missionType == Mission.MissionType.Kill  && activeMissions[i].preyType == kill_type) {
				activeMissions[i].progressCount++;
				activeMissions[i].syncMissionData();
			}
		}

		// Slides are refreshed once, after all missions are updated.
		MissionNotifications.instance.syncMissionSlides();
	}

	/// <summary>
	/// Same as addKill, for Eat missions.
	/// </summary>
	public  void addEatenPrey(People.PeopleType eaten_prey_type) {
		
		for (int i=0; i<activeMissions.Count; i++ ) {
			if (activeMissions[i].missionType == Mission.MissionType.Eat  && activeMissions[i].preyType == eaten_prey_type) {
				activeMissions[i].progressCount++;
				activeMissions[i].syncMissionData();
			}
		}
		
		MissionNotifications.instance.syncMissionSlides();
	}

	/// <summary>
	/// Adds one to every Survival mission's count, which is compared against surviveForMinutes.
	/// </summary>
	public void addSurvivedMinute() {
		for (int i=0; i<activeMissions.Count; i++ ) {
			if (activeMissions[i].missionType == Mission.MissionType.Survival) {
				activeMissions[i].progressCount++;
				activeMissions[i].syncMissionData();
			}
		}
		MissionNotifications.instance.syncMissionSlides();
	}

	/// <summary>
	/// Sets the current threat level as progress instead of adding it, so a drop in level lowers
	/// progress again.
	/// </summary>
	public void addThreatLevel(int threatLevelCount) {
		for (int i=0; i<activeMissions.Count; i++ ) {
			if (activeMissions[i].missionType == Mission.MissionType.ThreatLevel) {
				activeMissions[i].progressCount = threatLevelCount;
				activeMissions[i].syncMissionData();
			}
		}
		MissionNotifications.instance.syncMissionSlides();
	}

	/// <summary>
	/// Sets the collected total as progress on each Collect mission; it is compared with stars,
	/// e.g. 2 of 3 gives about 0.67.
	/// </summary>
	public void addCollectable(int collectableCount) {
		for (int i=0; i<activeMissions.Count; i++ ) {
			if (activeMissions[i].missionType == Mission.MissionType.Collect) {
				activeMissions[i].progressCount = collectableCount;
				activeMissions[i].syncMissionData();
			}
		}
		MissionNotifications.instance.syncMissionSlides();	
	}

	public void removeCompletedMissions() {
		if (activeMissions.Count < 1)
			return;

		// Walks backward so RemoveAt does not shift entries that are still unvisited.
		for (int i=activeMissions.Count-1; i>=0; i--) {
			if (activeMissions[i].status == Mission.MissionStatus.Completed)
				activeMissions.RemoveAt (i);
		}
	}

	/// <summary>
	/// Only Active missions are resynced, which keeps completed ones from paying out again.
	/// </summary>
	public void syncMissionList() {
		if (activeMissions.Count < 1)
			return;

		for (int i=0; i<activeMissions.Count; i++) {
			if (activeMissions[i].status == Mission.MissionStatus.Active) {
				activeMissions[i].syncMissionData();
			}
		}
	}
}
