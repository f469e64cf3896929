/*
 * Holds HUD references and sound clips for the in-game UI controller and drives HUD pieces: level
 * and death banners, the final reward count-up, the message board, menu positioning and mission
 * markers. Start caches the count-effect components, resets tutorial progress when
 * ApplicationModel.player.saveTutorials is 0, hides player graphics that lack an animator and
 * creates a mission marker. Timed pieces run as coroutines on this object, so they stop if the
 * object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GameUiController : MonoBehaviour
{
    #region ui variables

    [Header("Main UI elements")]
    public GameObject mainGameUi;
	public GameObject inGameUiHolder;
    public GameObject levelBanner;
    public UILabel levelBannerText;
	public UILabel levelBannerLabel;
	public UILabel levelBannerDownload;
	public GameObject downloadingIcon;
	public UILabel levelBannerActionLabel;
    public GameObject playerDeathBanner;
    public GameObject finalRewardBanner;
    public UILabel finalRewardLabel;
    public UILabel finalRewardImage;
    public UILabel finalRewardMoney;

    [Header("Screens and Panels")]
    public GameObject titlePanel; 
    public MainMenu mainMenu;
    public DualJoystick touchController;
    public GameObject wolfHealthHolder;
    public RetryPanel retryMenu;
    public SettingsPanel optionsMenu;
    public StorePanel storeMenu;
    public UILabel winPanelStats;
    public UILabel coinsLabel;
    public UILabel diamondsLabel;

    [Header("Hunting UI")]
    public GameObject roarReminder;
    public UISlider hungerBar;
    public UISlider healthBar;
    public UILabel healthTimer;
	public GameObject inCavePanel;
    public NotificationWindow notWindow;
    public TutorialController tutPanel;
    public MessageBoard msgBoard;
    public GameObject fishScorePanel;
    public UILabel fishScoreValue;
    public Transform targetMarkerPrefab;

    [Header("Missions")]
    public MissionsList missController;

	/// <summary>
	/// SetMainMenu compares these values as ints against currenUiState, so their numbers must match
	/// what gets stored there.
	/// </summary>
	public enum MenuState
	{
		_None = 0,
		_Menu = 1,
		_Retry = 2,
		_Store = 3,
		_Options = 4,
		_Win = 5
	}

    #endregion ui variables

    #region sound variables
    public AudioClip introScreenMusic;
    public AudioClip menuScreenMusic;
    public AudioClip iceCaveAmbientSound;

	public AudioClip beepSound;
	public AudioClip startChime;

    public AudioClip coinCollectedSound;
    public AudioClip fishCollectedSound;
    public AudioClip itemBoughtSound;

    public AudioClip wolfMenuSound;    
    public AudioClip roarDeviceActivationSound;

    public AudioClip playerDeathSound;
    public AudioClip winSound2;
    #endregion sound variables

    private CountCoinsEffect coinCountEffect;
    private CountDiamondsEffect diamondCountEffect;
    private FishCountEffect fishCountEffect;
    private NotificationWindow notPanel;

    /// <summary>
    /// Holds a MenuState value as an int; SetMainMenu reads it to pick which panel position to move
    /// to.
    /// </summary>
    public int currenUiState = 0;

    public FishData fishData;

    void Start()
    {
		scorecard = retryPanel.GetComponent<RetryPanel>();

        if (ApplicationModel.player.saveTutorials == 0)
        {
            // With saveTutorials at 0, the stored tutorial progress under "tutArray" is set back
            // to 0 and saved immediately.
            PlayerPrefs.SetInt("tutArray", 0);
            PlayerPrefs.Save();
        }

        AudioListener.volume = 1f;
        
        if (PlayerController.instance.playerAnimator == null)
            PlayerController.instance.playerGraphics.SetActive(false);

        coinCountEffect = coinsLabel.GetComponent<CountCoinsEffect>();
        diamondCountEffect = diamondsLabel.GetComponent<CountDiamondsEffect>();
        fishCountEffect = fishScorePanel.GetComponent<FishCountEffect>();
        notPanel = notWindow.GetComponent<NotificationWindow>();
        updateRoarReminder();

        // Creates a new marker from targetMarkerPrefab; the returned Transform is not kept here.
        FindTarget(false);

        //song hack, this is to fix the bug where the player can 
        //turn off audio and still be heard because of streaming delays
        StartCoroutine(delayedVolumeReset(10f));
    }

    public void updateRoarReminder()
    {
        NGUITools.SetActive(roarReminder, ApplicationModel.player.roarUnlocked);
    }

    public void initiateMessageWindow(string messageText, string iconName)
    {
        notWindow.AddNotification(messageText, iconName);
    }

   

    private IEnumerator delayedVolumeReset(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Pausing and then unpausing one frame later restarts listener output; a listener that was
        // already paused also ends up unpaused.
        if (!AudioListener.pause)
            AudioListener.pause = true;
        yield return null;
        AudioListener.pause = false;
    }

    public void ShowPlayerDeathBanner()
    {
        playerDeathBanner.SetActive(true);
        // Each call starts its own 3-second timer, so an earlier call's timer can hide a banner
        // shown again within those 3 seconds.
        StartCoroutine(delayedDeactivate(3f, playerDeathBanner));
    }

    private IEnumerator delayedDeactivate(float delay, GameObject dGameObject)
    {
        yield return new WaitForSeconds(delay);
        dGameObject.SetActive(false);
    }

	public void showLevelBanner(string levelText, string actionText, bool showAction)
    {
        levelBannerLabel.text = levelText;
		levelBannerActionLabel.text = actionText;
		// Setting value to 1 and resetting restarts the fade from the start on every call, even
		// while a fade is still running.
		levelBanner.GetComponent<TweenAlpha>().value = 1;
		levelBanner.GetComponent<TweenAlpha>().ResetToBeginning();
		levelBanner.GetComponent<TweenAlpha>().PlayForward();

		NGUITools.SetActive(levelBannerActionLabel.gameObject, showAction);
    }

    public void showLevelBannerBusy(string levelText)
    {
        levelBannerText.text = levelText;
        levelBannerText.alpha = 1f;
        // Unlike showLevelBanner, this shows a separate label at full alpha with no tween, so it
        // stays up until something else hides it.
        NGUITools.SetActive(levelBannerText.gameObject, true);
        
    }

    public void showFinalReward(int reward, int diamonds)
    {
        finalRewardLabel.GetComponent<TweenAlpha>().ResetToBeginning();
        finalRewardLabel.GetComponent<TweenAlpha>().PlayForward();
        finalRewardImage.GetComponent<TweenAlpha>().ResetToBeginning();
        finalRewardImage.GetComponent<TweenAlpha>().PlayForward();

        // The count-up waits for the label fade, which this call has just restarted.
        StartCoroutine(finalRewardTimer(reward, diamonds));
    }

    /// <summary>
    /// Waits for the label fade-in, then counts up in 28 steps of amount / 28, 15 ms apart.
    /// finalRewardMoney.text may hold an earlier count with thousands separators.
    /// </summary>
    private IEnumerator finalRewardTimer(int amount, int diamondAmount)
    {
        yield return new WaitForSeconds(finalRewardLabel.GetComponent<TweenAlpha>().duration);

        // Any other text makes int.Parse throw; the new amount is added on top of the shown value
        // rather than replacing it.
        int last_val = int.Parse(finalRewardMoney.text, System.Globalization.NumberStyles.AllowThousands);
        int current_val = 0;
        // Example: amount 2800 gives move_val 100, so a label showing 0 counts 100, 200, up to
        // 2,800 in 28 steps. Amounts below 28 give move_val 0, and the loop body does not run.
        int move_val = amount / 28;
        while (current_val < move_val * 28)
        {
            last_val += move_val;
            current_val += move_val;

            // "n0" formats with group separators and no decimals in the current culture, which the
            // next int.Parse with AllowThousands reads back.
            finalRewardMoney.text = last_val.ToString("n0");
            yield return new WaitForSeconds(0.015f);
        }

        if (diamondAmount > 0)
        {
            // When there are diamonds, the image tween plays in reverse while the diamond count
            // runs.
            finalRewardImage.GetComponent<TweenAlpha>().ResetToBeginning();
            finalRewardImage.GetComponent<TweenAlpha>().PlayReverse();
            // The diamond count runs on finalRewardLabel with the same 28-step rule.
            last_val = int.Parse(finalRewardLabel.text, System.Globalization.NumberStyles.AllowThousands);
            current_val = 0;
            move_val = diamondAmount / 28;
            while (current_val < move_val * 28)
            {
                last_val += move_val;
                current_val += move_val;

                finalRewardLabel.text = last_val.ToString("n0");
                yield return new WaitForSeconds(0.015f);
            }
        }
    }

    public void ActivateIgMenu(MessageBoard.MessageBoardType mType)
    {
        inGameUiHolder.SetActive(true);
        inCavePanel.SetActive(false);
        // The board's text is GameSystem.instance.currentValidationToken, and its icon follows
        // mType.
        msgBoard.SyncMessageWindow(GameSystem.instance.currentValidationToken, mType);
    }

	public void SetMainMenu(MenuState _menuState)
	{
		mainMenu.ShowMenu(_menuState);
        // The position follows currenUiState, the value held before this call, not _menuState;
        // _None or any other unmatched value leaves the position unchanged, and _Win reuses the
        // retry panel's position.
        switch (currenUiState)
        {
            case (int)MenuState._Menu:
                {
                    gameObject.transform.localPosition = mainMenu.transform.localPosition;
                }
                break;

            case (int)MenuState._Options:
                {
                    gameObject.transform.localPosition = optionsMenu.transform.localPosition;
                }
                break;
            case (int)MenuState._Retry:
                {
                    gameObject.transform.localPosition = retryMenu.transform.localPosition;
                }
                break;
            case (int)MenuState._Store:
                {
                    gameObject.transform.localPosition = storeMenu.transform.localPosition;
                }
                break;
            case (int)MenuState._Win:
                {
                    
                    gameObject.transform.localPosition = retryMenu.transform.localPosition;
                }
                break;
        }
	}

    public void showHealthBar()
    {
        // Toggles the hunger bar: it is hidden while GameSystem.instance.isInCommunity is true and
        // shown otherwise.
        NGUITools.SetActive(hungerBar.gameObject, !GameSystem.instance.isInCommunity);
    }


    public void hideHealthBar()
    {
    }

    public void ShowWolfHealth(bool shouldShow)
    {
        wolfHealthHolder.SetActive(shouldShow);
    }

    public Transform FindTarget(bool targetExists)
    {
        // An object tagged MissionIndicator must exist; otherwise go is null and reading its
        // transform throws.
        if (targetExists)
        {
            GameObject go = GameObject.FindGameObjectWithTag("MissionIndicator");
            return go.transform;
        }
        else
        {
            // Each call with false creates another marker instance.
            return (Transform)Instantiate(targetMarkerPrefab);

        }
    }
}
