/*
 * Queues notifications and hands them to free NotificationSlides. AddNotification appends a note
 * and tries to show it at once. A coroutine retries every checkInterval seconds while the window
 * is active and enabled, and enabling the window retries too. Each attempt shows at most the front
 * note.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NotificationObject
{
    public string message;
    public string iconName;
}

public class NotificationWindow : MonoBehaviour
{
    public static NotificationWindow instance;
    public bool isActive;
    public List<NotificationSlide> messageSlides;
    public List<NotificationObject> NotificationsList;
    /// <summary>
    /// With several notes queued, the timer shows at most one per interval; new adds and re-enables
    /// can trigger extra attempts.
    /// </summary>
    public float checkInterval = 3f;

    AudioSource _audio;

    void Awake()
    {
        instance = this;
    }


    public void AddNotification(string message, string iconName)
    {
        var newNote = new NotificationObject();
        newNote.message = message;
        newNote.iconName = iconName;
        NotificationsList.Add(newNote);

        checkNotifications();
    }

	// Use this for initialization
	void Start ()
    {
        NotificationsList = new List<NotificationObject>();
        _audio = GetComponent<AudioSource>();
        StartCoroutine(checkEveryInterval());
	}

    /// <summary>
    /// Queued notes are shown as slides come free again.
    /// </summary>
    IEnumerator checkEveryInterval()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkInterval);
            RefreshNotifications();
        }
    }
	
	 void OnEnable()
    {
        checkNotifications();
    }

    public void RefreshNotifications()
    {
        if (isActiveAndEnabled)
        {
            checkNotifications();
        }
    }


    private void checkNotifications()
    {
        if (NotificationsList.Count > 0)
        {
            ShowNotification(0);
        }
    }

    //returns clean slide or null if none found
    public NotificationSlide GetFreeSlide()
    {
        NotificationSlide _freeSlide = null;

        for (int i = 0; i < messageSlides.Count; i++)
        {
            // A slide is free when it is not active and at least notificationFrequency seconds
            // have passed since it closed; the first free one in messageSlides order is used.
            if (!messageSlides[i].isActive)
                if (messageSlides[i].CanShowSlide)
                {
                    _freeSlide = messageSlides[i];
                    break;
                }
        }

        return _freeSlide;
    }


    private void ShowNotification(int notifIndex)
    {
        NotificationSlide cleanSlide = GetFreeSlide();

        if (cleanSlide != null)
        {
            cleanSlide.notifText.text = NotificationsList[notifIndex].message;
            cleanSlide.notifIcon.spriteName = NotificationsList[notifIndex].iconName;
            cleanSlide.showSlide();

            // The window's sound is not restarted while it is playing, so notes arriving close
            // together share one sound.
            if (!_audio.isPlaying)
                _audio.Play();


            // The note is removed only after a slide has taken it; with no free slide it stays at
            // the front for the next attempt.
            NotificationsList.RemoveAt(notifIndex);
        }

    }
}
