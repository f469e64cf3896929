/*
 * Queues mission notifications and hands them to a fixed set of slide slots. AddNotification
 * builds a MissionNotificationObject with the mission's text and an icon picked from its type and
 * prey type, copies that icon to the mission's row, queues it and runs a check. Each check syncs
 * every slide, which closes slides whose missions are done, and then moves the queue head into the
 * first Closed slide, colouring it and playing the sound. clearSlides resets all slides before
 * signalling a completed mission.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionNotifications : MonoBehaviour {
	public static MissionNotifications instance;

	public List<MissionNotificationSlide> missionSlides;
	public List<MissionNotificationObject> NotificationsList;

	AudioSource _audio;

	void Awake(){
		instance = this;
		_audio = GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
		NotificationsList = new List<MissionNotificationObject>();
	}

	void OnEnable(){
		checkNotifications();
	}

	public void RefreshNotifications(){
		// Skipped while the object is inactive; OnEnable performs the same check when it comes
		// back.
		if(isActiveAndEnabled){
			checkNotifications();
		}
	}

	//Returns a free slide if one is available, returns null if none is present
	public MissionNotificationSlide GetFreeSlide(){
		MissionNotificationSlide freeSlide = null;

		for(int i = 0; i < missionSlides.Count; i ++){
			// The first Closed slide in list order wins, so earlier entries fill first.
			if(missionSlides[i].currentSlideState == MissionNotificationSlide.SlideState.Closed){
				freeSlide = missionSlides[i];
				break;
			}
		}

		return freeSlide;
	}

	private void checkNotifications(){
		// Syncing first closes slides whose missions are done, freeing them for the queue head.
		syncMissionSlides();

		// Only the first queued item is tried per call; if no slide is free it stays queued until
		// the next check.
		if(NotificationsList.Count > 0){
			ShowNotification(0);
		}
	}

	public static char GetRandomCharacter(string text)
	{
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
		// picked, e.g. "ABC" gives A, B or C.
		return text[Random.Range(0, text.Length)];
	}

	public void AddNotification(Mission linkedMission, float duration = 5){
		MissionNotificationObject item = new MissionNotificationObject();
		item.message = linkedMission.description;

		// Only Kill, Eat and Collect missions pick an icon from the prey type; Survival gets the
		// clock icon, and any other mission type leaves iconName null.
		if(linkedMission.missionType == Mission.MissionType.Kill || 
		   linkedMission.missionType == Mission.MissionType.Eat || 
		   linkedMission.missionType == Mission.MissionType.Collect){
			switch(linkedMission.preyType){
				case People.PeopleType.Civilian:
					// Above threat level 1, civilians use the Elf icon.
					item.iconName = GameSystem.instance.currentThreatLevel > 1 ? "Elf" : "Civilian";
					break;
				case People.PeopleType.Tourist:
					item.iconName = "Explorer";
					break;
				case People.PeopleType.Hipster:
					// Random.Range(0,2) yields 0 or 1, so each of the two icons is picked half the
					// time; Hipster names get a suffix of A, B or C.
					item.iconName = Random.Range(0,2) > 0 ? "Hipster" + GetRandomCharacter("ABC") : "Hipgirl";
					break;
				case People.PeopleType.Cowboy:
					item.iconName = "Cowboy";
					break;
				case People.PeopleType.Molester:
					item.iconName = "Molester";
					break;
				case People.PeopleType.Ninja:
					item.iconName = "Ninja";
					break;
				case People.PeopleType.Stormtrooper:
					item.iconName = "StormTrooper";
					break;
                case People.PeopleType.Supporter:
                    item.iconName = "Supporter";
 					break;
				case People.PeopleType.Peta:
					item.iconName = "Peta";
					break;
				case People.PeopleType.Chinaman:
					item.iconName = "Chinaman";
					break;
                case People.PeopleType.Redneck:
                    // The integer range 1 to 5 excludes 5, giving Redneck1 through Redneck4.
                    item.iconName = "Redneck" + Random.Range(1,5).ToString();
                    break;
                case People.PeopleType.Cop:
                    item.iconName = "Police";
                    break;
                case People.PeopleType.Army:
					item.iconName = Random.Range(0,2) > 0 ? "MaleArmy" : "FemaleArmy";
                    break;
                case People.PeopleType.Commando:
                    item.iconName = Random.Range(0,2) > 0 ? "MaleCommando" : "FemaleCommando";
                    break;
                case People.PeopleType.RedGuard:
					item.iconName = Random.Range(0,2) > 0 ? "MaleRedguard" : "FemaleRedguard";
                    break;
                case People.PeopleType.Exterminator:
                    item.iconName = "Exterminator";
                    break;

				case People.PeopleType.Chicken:
					item.iconName = "Chicken";
					break;
				case People.PeopleType.Rooster:
					item.iconName = "Rooster";
					break;
				case People.PeopleType.Cow:
					item.iconName = "Cow";
					break;
				case People.PeopleType.Bull:
					item.iconName = "Bull";
					break;
				case People.PeopleType.Wolf:
					item.iconName = "Wolf";
					break;
				case People.PeopleType.Fox:
					item.iconName = "Fox";
					break;
				case People.PeopleType.Pig:
					item.iconName = "Pig";
					break;
				case People.PeopleType.Star:
					item.iconName = "Star";
					break;
				}
		}else if(linkedMission.missionType == Mission.MissionType.Survival){
			item.iconName = "Clock";
		}

		item.showDuration = duration;
		item.linkedMission = linkedMission;

		// The mission's row shows the same icon as its slide.
		MissionItem row = MissionsList.instance.missionRows.Find(r => r.skipButton.targetMission == linkedMission);
		// Unity's object truth test skips the icon update when no row's skip button targets this
		// mission.
		if(row)
			row.iconSprite.spriteName = item.iconName;

		NotificationsList.Add(item);

		// Queuing before checking means the new item shows immediately only if a slide is free.
		checkNotifications();
	}

	public void syncMissionSlides(){
		for(int i = 0; i < missionSlides.Count; i ++){
			missionSlides[i].syncLinkedMission();
		}
	}

	public void clearSlides(){
		for(int i = 0; i < missionSlides.Count; i ++){
			missionSlides[i].resetSlide();
		}

		// Runs only after every slide has been unlinked and closed.
		MissionsList.instance.MissionCompleteEvent();

	}

	void ShowNotification(int notifIndex){
		MissionNotificationSlide freeSlide = GetFreeSlide();

		if(freeSlide != null){
			MissionNotificationObject notifItem = NotificationsList[notifIndex];
			// The item leaves the queue only once a slide has taken it.
			NotificationsList.RemoveAt(notifIndex);

			freeSlide.notifText.text = notifItem.message;
			freeSlide.notifIcon.spriteName = notifItem.iconName;
			freeSlide.linkedMission = notifItem.linkedMission;

			// The text background colour depends on the mission type; other types keep the slide's
			// previous colour.
			switch(notifItem.linkedMission.missionType){
				case Mission.MissionType.Kill:
					freeSlide.notifTextBG.color = Color.red;
					break;
				case Mission.MissionType.Eat:
					freeSlide.notifTextBG.color = new Color32(0,125,255,255);
					break;
				case Mission.MissionType.Collect:
					freeSlide.notifTextBG.color = new Color32(175,0,255,255);
					break;
				case Mission.MissionType.Survival:
					freeSlide.notifTextBG.color = new Color32(255,150,0,255);
					break;

			}

			// A duration of 0 or less falls back to showSlide's 5-second default.
			if(notifItem.showDuration > 0){
				freeSlide.showSlide(notifItem.showDuration);
			}else{
				freeSlide.showSlide();
			}

			// The shared audio source is not restarted while still playing, so overlapping
			// notifications play one sound.
			if(!_audio.isPlaying)
				_audio.Play();
		}
	}
}

/// <summary>
/// One queued notification: its text, icon sprite name, the mission the slide follows, and its
/// display time.
/// </summary>
[System.Serializable]
public class MissionNotificationObject{
	public string message;
	public string iconName;
	public Mission linkedMission;
	public float showDuration;
}
