/*
 * Holds the mission-complete window's labels and reward effect, and publishes the last awakened
 * instance statically.
 */
using UnityEngine;

public class MissionCompleteWindow : MonoBehaviour {
	public static MissionCompleteWindow instance;

	public UILabel missionDesc;
	public UILabel coinLabel;
	public UILabel diamondLabel;

	public ParticleSystem rewardEffect;

	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void Start () {
	
	}

}
