using UnityEngine;

/// <summary>
/// Shows a reward message in a label with one of three particle effects, chosen by reward type.
/// </summary>
public class RewardStatusBox : MonoBehaviour {

	public enum RewardType{Ad=0, Star=1, Tips=2};

	GameSystem _system;

	public UILabel rewardText;
	public ParticleSystem adRewardFx;
	public ParticleSystem starRewardFx;
	public ParticleSystem tipsRewardFx;


	// Use this for initialization
	void Start () {
	
		// Falls back to a label on the same object.
		if(!rewardText)
		{
			rewardText = GetComponent<UILabel>();
		}

		ResetRewardBox();
	}

	public void ShowReward(string rewardMessage, RewardType rType)
	{
		// Clears the text and stops every effect first, so the previous reward's effect never
		// keeps playing with the new one.
		ResetRewardBox();

		if(rType == RewardType.Ad)
		{
			adRewardFx.Play();
		}
		else if(rType == RewardType.Star)
		{
			starRewardFx.Play();
		}else if(rType == RewardType.Tips)
		{
			tipsRewardFx.Play();
		}

		rewardText.text = rewardMessage;

	}


	public void ResetRewardBox()
	{
		rewardText.text = string.Empty;

		adRewardFx.Stop();
		starRewardFx.Stop();
		tipsRewardFx.Stop();
	}

}
