/*
 * Runs a fixed sequence of tutorial prompts. activateTutorialSequence builds the queue and shows
 * its front. Gameplay code reports actions through checkTutorial, and a match completes the
 * current tutorial: after one second it is removed, and a "Great!" or "Perfect!" label shows for
 * completeUiDuration. Then the next tutorial appears or, when the queue is empty,
 * GameSystem.tutorialsCompleted is called. Some tutorials auto-skip after skipDuration, which
 * clears the whole queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialController : MonoBehaviour
{
	[Header ("Tutorial message elements")]
    public GameObject movementTutorial;
    public GameObject camTutorial;
    public GameObject attackTutorial;
    public GameObject sprintTutorial;
    public GameObject sprintAttackTutorial;
    public GameObject roarTutorial;
    public GameObject huntTutorial;
    public GameObject eatTutorial;
    public GameObject screenshotTutorial;

	[Header ("Tutorial complete elements")]
    public UILabel thumbsUp;
    public UILabel perfect;
    public UILabel skipped;

	[Header ("Tutorial states")]
	public bool isShowing;
    /// <summary>
    /// isShowing stays true through the 1-second completion delay, so isCompleting is what stops
    /// Update or checkTutorial from starting a second completion before the next showTutorial.
    /// </summary>
    public bool isCompleting;
    public bool wasInterrupted;

	[Header("Sounds")]
    public AudioClip showTutorialSound;
    public AudioClip completeTutorialSound;

    [Header("Timing settings")]
    public float completeUiDuration = 2f;
    public float skipDuration = 30f;

    /// <summary>
    /// Tutorials still to show; the front entry comes next, and completed ones are removed.
    /// </summary>
    List<TutorialType> tutorialsList;

	public TutorialType currentTutorial = TutorialType._none;
	
	/// <summary>
	/// Time.time at which the current tutorial appeared; Update reads it for the auto-skip.
	/// </summary>
	public float tutorialShowTime;



	private void Start()
	{

	  
	}

    public void initiateTutorialList()
    {
        // The queue holds seven entries in this order; _camera and _sprintAttack are not in it, so
        // they appear only if showTutorial is called with them directly.
        tutorialsList = new List<TutorialType>();
        tutorialsList.Add(TutorialType._movement);
        tutorialsList.Add(TutorialType._sprint);
        tutorialsList.Add(TutorialType._attack);
        tutorialsList.Add(TutorialType._hunt);
        tutorialsList.Add(TutorialType._eat);
        tutorialsList.Add(TutorialType._roar);
        tutorialsList.Add(TutorialType._screenshot);

        // These texts are restored because showThumbsUp and showPerfect overwrite them when the
        // queue runs out.
        thumbsUp.text = "Great!";
        perfect.text = "Perfect!";
    }

    public void checkTutorial(TutorialType tType)
    {
        // Reports for any other tutorial, or while nothing is showing, are ignored.
        if (isShowing)
            if (currentTutorial == tType)
                tutorialComplete();
    }

    public void activateTutorialSequence()
    {
        initiateTutorialList();
        showTutorial(tutorialsList[0]);
    }

    /// <summary>
    /// Completed tutorials are already removed, so this restarts the one at the front. The labels
    /// are reset because the last completion may have set them to "All complete!". A pause during
    /// a completion message stopped its delayedDeactivate, so the message is taken down here and,
    /// after the last tutorial, completion is reported.
    /// </summary>
    public void resumeTutorialSequence()
    {
        wasInterrupted = false;

        thumbsUp.text = "Great!";     
        perfect.text = "Perfect!";

        deactivateTutorial(skipped.gameObject);
    }

    public void tutorialInterrupted()
    {
        // hideAll also hides the completion labels but not skipped; resumeTutorialSequence clears
        // wasInterrupted again.
        wasInterrupted = true;
        hideAll();
    }

    public void hideAll()
    {
        NGUITools.SetActive(movementTutorial, false);
		NGUITools.SetActive(camTutorial, false);
		NGUITools.SetActive(attackTutorial, false);
		NGUITools.SetActive(sprintTutorial, false);
        NGUITools.SetActive(sprintAttackTutorial, false);
		NGUITools.SetActive(roarTutorial, false);
		NGUITools.SetActive(huntTutorial, false);
		NGUITools.SetActive(eatTutorial, false);
		NGUITools.SetActive(screenshotTutorial, false);
        NGUITools.SetActive(thumbsUp.gameObject, false);
        NGUITools.SetActive(perfect.gameObject, false);
    }

    void showThumbsUp()
    {
        // The count is taken after delayedCompletion removed the current tutorial, so an empty
        // queue means this was the last one.
        if (tutorialsList.Count < 1)
        {
            thumbsUp.text = "All complete!";
        }
        NGUITools.SetActive(thumbsUp.gameObject, true);

        // This timer keeps the sequence going: delayedDeactivate hides the label and calls
        // deactivateTutorial, which shows the next tutorial.
        StartCoroutine(delayedDeactivate(completeUiDuration, thumbsUp.gameObject));

        currentTutorial = TutorialType._none;
    }

    void showPerfect()
    {
        if (tutorialsList.Count < 1)
        {
            perfect.text = "All complete!";
        }

        NGUITools.SetActive(perfect.gameObject, true);
        StartCoroutine(delayedDeactivate(completeUiDuration, perfect.gameObject));

        currentTutorial = TutorialType._none;
    }

    void showSkipped()
    {
        NGUITools.SetActive(skipped.gameObject, true);
        StartCoroutine(delayedDeactivate(completeUiDuration, skipped.gameObject));

        currentTutorial = TutorialType._none;
    }

    IEnumerator delayedDeactivate(float delay, GameObject target)
    {
        yield return new WaitForSeconds(delay);
        deactivateTutorial(target);
    }

    void deactivateTutorial(GameObject deactivateTarget)
    {
        NGUITools.SetActive(deactivateTarget, false);
        isShowing = false;

        // After a skip the queue is empty, so this branch reports completion to GameSystem.
        if (tutorialsList.Count > 0)
        {
            showTutorial(tutorialsList[0]);
        }
        else
        {
            GameSystem.instance.tutorialsCompleted();
        }
    }

    public void tutorialComplete(bool skipped = false)
	{
        if (isCompleting)
            return;

        isCompleting = true;

        if (skipped)
            StartCoroutine(skipTutorials(1f));
        else
            StartCoroutine(delayedCompletion(1f));
	}

	IEnumerator delayedCompletion(float delay)
	{
	    yield return new WaitForSeconds(delay);
		hideAll();
		// Removes the tutorial that was current when completion began; currentTutorial keeps that
		// value until showThumbsUp or showPerfect changes it.
		tutorialsList.Remove(currentTutorial);
		GetComponent<AudioSource>().PlayOneShot(completeTutorialSound);

		// The int overload of Random.Range excludes 10, giving 0 to 9: values 5 to 9 show "Great!"
		// and 0 to 4 show "Perfect!", an even split.
		if (UnityEngine.Random.Range (0, 10) > 4) {
			showThumbsUp ();
		} else {
			showPerfect ();
		}
	}

    IEnumerator skipTutorials(float delay)
    {
        yield return new WaitForSeconds(delay);
        hideAll();
        // Clears the whole queue, so skipping one tutorial skips every remaining one.
        tutorialsList.RemoveAll((TutorialType t) => { return true; });

        GetComponent<AudioSource>().PlayOneShot(completeTutorialSound);
        showSkipped();
    }

	private void Update()
	{
        if (isShowing)
        {
            // Auto-skip covers sprint, sprint-attack, roar, screenshot and _none, while hunt,
            // attack, eat, movement and camera wait for the player. During a completion label,
            // currentTutorial is _none, but isCompleting makes tutorialComplete return at once.
            if (currentTutorial != TutorialType._hunt && currentTutorial != TutorialType._attack && currentTutorial != TutorialType._eat
                && currentTutorial != TutorialType._movement && currentTutorial != TutorialType._camera)
            {
                // Example: a tutorial shown at Time.time 100 with skipDuration 30 starts skipping
                // at 130, and the skipped label appears one second later.
                if (Time.time - tutorialShowTime >= skipDuration)
                {
                    tutorialComplete(true);
                }
            }
        }
	}

	public void showTutorial(TutorialType showWhat)
	{
		// Resetting the time and flags gives each shown tutorial a full skipDuration and lets it
		// be completed once.
		tutorialShowTime = Time.time;
		isShowing = true;
        isCompleting = false;
		
		hideAll();

		currentTutorial = showWhat;
		
		GetComponent<AudioSource>().PlayOneShot(showTutorialSound);

		// Every tutorial object needs a TypewriterEffect, which is restarted so the text types out
		// again; _none matches no case and leaves everything hidden.
		switch (showWhat)
		{
		    case TutorialType._movement:
		    {
		        NGUITools.SetActive(movementTutorial, true);
				movementTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
		        break;
		    }
		        
		    case TutorialType._attack:
		    {
		        NGUITools.SetActive(attackTutorial, true);
				attackTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
		        break;
		    }
		    
		    case TutorialType._camera:
		    {
		        NGUITools.SetActive(camTutorial, true);
				camTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
		        break;
		    }
		        
		    case TutorialType._eat:
		    {
		        NGUITools.SetActive(eatTutorial, true);
				eatTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
            break;
		    }
		        
		    case TutorialType._hunt:
		    {
		        NGUITools.SetActive(huntTutorial, true);
				huntTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
            break;
		    }
		        
		    case TutorialType._roar:
		    {
		        NGUITools.SetActive(roarTutorial, true);
				roarTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
            break;
            }
		        
		    case TutorialType._screenshot:
		    {
		        NGUITools.SetActive(screenshotTutorial, true);
				screenshotTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
				break;
		    }
		        
		   case TutorialType._sprint:
            {
                NGUITools.SetActive(sprintTutorial, true);
				sprintTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
                break;
            }
                
		   case TutorialType._sprintAttack:
            {
                NGUITools.SetActive(sprintAttackTutorial, true);
				sprintAttackTutorial.GetComponent<TypewriterEffect>().ResetToBeginning();
				break;
            }

		}
	}

    public enum TutorialType
    {
        _movement = 0,
        _camera = 1,
        _attack = 2,
		_sprint = 3,
        _sprintAttack = 4,
		_roar = 5,
		_hunt = 6,
		_eat = 7,
		_screenshot = 8,
        /// <summary>
        /// Marks that no tutorial is current, as set after a completion or a skip.
        /// </summary>
        _none = 9
    }

}
