using UnityEngine;

/*
 * This script shows a flag on a button with a random label (score).
 */
public class ButtonFlag : MonoBehaviour {
	
	public UISprite buttonFlag;
	UILabel buttonFlagLabel;

	void Start()
	{
		buttonFlagLabel = buttonFlag.GetComponentInChildren<UILabel>();
		ShowRandomFlag();
	}

	public void ShowRandomFlag()
	{
		NGUITools.SetActive(buttonFlag.gameObject, true);
		// The integer overload excludes the maximum, so the badge shows 1 to 9.
		buttonFlagLabel.text = Random.Range(1, 10).ToString();
	}

	public void DismissFlag()
	{
		NGUITools.SetActive(buttonFlag.gameObject, false);
	}
}
