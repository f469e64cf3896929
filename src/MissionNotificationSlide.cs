/*
 * Drives one notification slot tied to a mission: it slides in, minimizes after a timer, and
 * closes once its mission completes or is unlinked. The delayedMinimize coroutine moves it from
 * Open to Minimized, and closeSlide moves it to Closed, which marks the slot free for reuse.
 * syncLinkedMission is the polling point that refreshes the remaining-count label and closes
 * finished slides, and showSlide calls it right after opening.
 */
using UnityEngine;
using System.Collections;

public class MissionNotificationSlide : MonoBehaviour {
	public bool isActive = false;
	public UISprite notificationPanel;
	public UILabel notifText;
	public UISprite notifTextBG;
	public UILabel notifCounterText;
	public UISprite notifCheckmark;
	public Mission linkedMission;

	public UISprite notifIcon;

	float counterValue; //tracks if we should do a counter update animation

	Animation _anim;

	public SlideState currentSlideState;
	
	// Use this for initialization
	void Awake () {
		_anim = notificationPanel.GetComponent<Animation>();
	}
	
	void Start () {
	
	}

	public void PeekSlider(){
		// Taps are ignored while a slide clip plays or once the mission is completed; otherwise
		// the slide reopens for 3 seconds.
		if(!_anim.isPlaying && linkedMission.status != Mission.MissionStatus.Completed){
			GameSystem.instance.PlaySystemSound(GameUiController.instance.tapSound, false);
			showSlide(3f);
		}
	}

	public void syncLinkedMission(){
		if(linkedMission == null && currentSlideState != SlideState.Closed){
			slideMissionComplete();
			return;
		}else if(linkedMission == null){
			return;
		}

		if(linkedMission.status == Mission.MissionStatus.Active){
			// Remaining amount, e.g. target 10 with progress 7 gives 3; the label only changes and
			// animates when this differs from the last value and is above 0.
			float newValue = linkedMission.getMissionTargetAmount() - linkedMission.progressCount;

			if(counterValue != newValue){
				counterValue = newValue;
				if(counterValue > 0){
					notifCounterText.text = counterValue.ToString();
					notifCounterText.GetComponent<Animation>().Play();
				}
			}
		}else if(linkedMission.status == Mission.MissionStatus.Completed && currentSlideState != SlideState.Closed){
			slideMissionComplete();
		}
	}

	void slideMissionComplete(){
		NGUITools.SetActive(notifCheckmark.gameObject,true);

		closeSlide();
		counterValue = 0;
	}

	public enum SlideState{
		Closed,
		Open,
		Minimized
	}

	public void showSlide(float duration = 5){
		if(linkedMission == null) return;
		// Marking Open before syncing lets the sync close the slide at once if its mission is
		// already completed.
		currentSlideState = SlideState.Open;

		syncLinkedMission();
		NGUITools.SetActive(notifCheckmark.gameObject,false);

		notifText.GetComponent<TypewriterEffect>().ResetToBeginning();

		if(_anim.isPlaying){
			_anim.Stop();
		}
		
		_anim.Play("mission_notification_slideIn");
		// Stopping the pending timer restarts the countdown on each show; the string form matters
		// because StopCoroutine by name only stops coroutines started by name.
		StopCoroutine("delayedMinimize");
		StartCoroutine("delayedMinimize", duration);
	}

	IEnumerator delayedMinimize(float delay){
		yield return new WaitForSeconds(delay);
		// A slide closed in the meantime stays closed.
		if(currentSlideState == SlideState.Open)
			minimizeSlide();
	}

	public void minimizeSlide(){
		if(_anim.isPlaying){
			_anim.Stop();
		}

		_anim.Play("mission_notification_slideOut_half");
		currentSlideState = SlideState.Minimized;
	}

	public void closeSlide(){
		if(_anim.isPlaying){
			_anim.Stop();
		}

		_anim.Play("mission_notification_slideOut_all");
		currentSlideState = SlideState.Closed;
	}

	public void OnEnable(){
		if(currentSlideState == SlideState.Minimized){
			showSlide(3f);
		}
	}

	public void resetSlide(){
		notifText.text = "Eat me if you're playing this in 2015!";
		linkedMission = null;
		closeSlide();
	}
}
