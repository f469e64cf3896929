using UnityEngine;

public class SkipMissionButton : MonoBehaviour {


    /// <summary>
    /// Public so Unity serializes it and shows it in the Inspector.
    /// </summary>
    public Mission targetMission;
	// Use this for initialization
	void Start () {
	
	}





    /// <summary>
    /// Charges the mission's skip price, then drops it and frees its slide so a new one can come;
    /// short of diamonds nothing changes.
    /// </summary>
    public void skipMission()
    {
        if (!MissionsList.instance.activeMissions.Contains(targetMission) || !GameSystem.instance.chargeDiamonds(targetMission.skipDiamonds))
            return;

        targetMission.status = Mission.MissionStatus.Skipped;
        MissionsList.instance.activeMissions.Remove(targetMission);
        foreach (MissionNotificationSlide slide in MissionNotifications.instance.missionSlides)
        {
            if (slide.linkedMission == targetMission)
                slide.resetSlide();
        }
    }

}
