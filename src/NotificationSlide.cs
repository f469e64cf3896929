/*
 * One sliding notification panel. showSlide restarts the typewriter and the slide-in animation and
 * schedules closeSlide after showDuration. closeSlide slides the panel out and stamps
 * lastNotificationTime, and CanShowSlide uses that stamp to keep the slide unused for
 * notificationFrequency seconds.
 */
using UnityEngine;
using System.Collections;

public class NotificationSlide : MonoBehaviour
{
    public bool isActive;

    public UISprite notificationPanel;
    public UILabel notifText;
    public UISprite notifIcon;

    private Animation _anim;
    private TypewriterEffect _typer;

    private float lastNotificationTime;
    float notificationFrequency = 3f;
    public float showDuration = 4f;
	// Use this for initialization
    void Start()
    {
        _anim = notificationPanel.GetComponent<Animation>();
        _typer = notifText.GetComponent<TypewriterEffect>();
    }

    public bool CanShowSlide
    {
        get
        {
            // Example: a slide closed at Time.time 10 with a frequency of 3 can be reused only
            // after 13.
            if (Time.time - lastNotificationTime > notificationFrequency)
                return true;

            return false;
        }
    }

    public void showSlide()
    {
        isActive = true;
        _typer.ResetToBeginning();

        if (_anim.isPlaying)
            _anim.Stop();

        _anim.Play("notificationWindow_slide_in");
        // Stopping the named coroutine first means only the latest showSlide's timer closes the
        // slide.
        StopCoroutine("delayedClose");
        StartCoroutine("delayedClose", showDuration);
    }

    IEnumerator delayedClose(float delay)
    {
        yield return new WaitForSeconds(delay);
        closeSlide();
    }

    public void closeSlide()
    {
        if (_anim.isPlaying)
            _anim.Stop();

        _anim.Play("notificationWindow_slide_out");


        isActive = false;
        lastNotificationTime = Time.time;
    }
    
    public void OnEnable()
    {
        // Disabling the object stops its coroutines, so a slide that is still active when
        // re-enabled is shown again with a fresh timer.
        if (isActive)
            showSlide();
    }
}
