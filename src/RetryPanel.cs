/*
 * References to rank, kill, money and time labels and a reward box, with no logic of its own.
 */
using UnityEngine;

public class RetryPanel : MonoBehaviour
{

    public UILabel rankName;
    public UILabel killCount;
    public UILabel moneyCount;
    public UILabel timeCount;

    public RewardStatusBox rewardBox;

	// Use this for initialization
	void Start ()
	{
	
	}
}
