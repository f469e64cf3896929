using UnityEngine;

/// <summary>
/// Only holds references to the settings widgets; Start does nothing.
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
}
