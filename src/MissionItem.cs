/*
 * References for one mission row's labels, progress slider, icon and skip button.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {

	public UILabel descLabel;
	public UILabel coinLabel;
	public UILabel diamondLabel;
	public UISlider progressBar;
	public UILabel skipCostLabel;

	public UISprite iconSprite;

	public SkipMissionButton skipButton;
}
