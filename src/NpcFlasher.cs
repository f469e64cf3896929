/*
 * Flashes an NPC highlight in a tapped or scared color for a set time, using a coroutine and a
 * busy flag so only one flash runs at a time.
 */
using UnityEngine;
using System.Collections;

public class NpcFlasher : HighlighterController {
	
	private bool isFlashing = false;

	public bool IsFlashing{
		get{ return isFlashing; }
	}
	
	public Color tappedColor = Color.yellow;
	public Color scaredColor = Color.green;
	public Color flashingEndColor = Color.clear;
	public float flashingFrequency = 2;

	void Start(){
		base.Start();
	}
	
	/// <summary>
	/// isFlashing stays set for the whole run, so requests that arrive mid-flash are dropped, not
	/// queued.
	/// </summary>
	protected IEnumerator FlashFor(float _duration, Color startColor)
	{
		isFlashing = true;
		h.FlashingOn(startColor, flashingEndColor, flashingFrequency);
		yield return new WaitForSeconds(_duration);
		h.FlashingOff();
		isFlashing = false;
	}
	
	public void TappedFlash(float duration = 1)
	{
		if(!isFlashing)
		StartCoroutine(FlashFor(duration, tappedColor));
	}

	public void ScaredFlash(float duration = 1)
	{
		if(!isFlashing)
		StartCoroutine(FlashFor(duration, scaredColor));
	}
}
