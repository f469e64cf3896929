using UnityEngine;

/// <summary>
/// Holds the settings widgets. While the panel is open, a change the player makes to them becomes
/// GameSystem.SystemSettings and is saved; the volume bar is not one of the saved settings.
/// </summary>
public class SettingsPanel : MonoBehaviour
{

    public UISlider aimingBar;
    public UISlider volumeBar;
    public UIToggle bloodToggler;
    public UIToggle shadowToggler;
    public UIToggle tutorialToggler;

	// Use this for initialization
	void Start () {
	
	}

	void Update () {
		UserData.SystemInfo shown = new UserData.SystemInfo { blood_gore = bloodToggler.value, shadows = shadowToggler.value,
			aimSensitivity = aimingBar.value, showTutorials = tutorialToggler.value };
		if (!shown.Equals(GameSystem.instance.SystemSettings)) {
			GameSystem.instance.SystemSettings = shown;
			GameSystem.instance.SaveGameStats();
		}
	}
}
