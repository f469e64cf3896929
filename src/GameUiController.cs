using UnityEngine;

/// <summary>
/// Central menu router: every screen change goes through GoToPanel, which hides all panels first,
/// so only one panel is visible at a time.
/// </summary>
public partial class GameUiController : MonoBehaviour 
{	
	/// <summary>
	/// Set in Awake so other scripts can reach it from their Start; the last instance to wake wins.
	/// </summary>
	public static GameUiController instance;
	public bool isDebugging;
	public GameObject smallTitle;
	Animation settingsButtonAnim;
	Animation storeButtonAnim;
	Animation skillsButtonAnim;
	Animation charactersButtonAnim;
	
	[Header ("Main Panels")]
	public UISprite dockPanel;
	public UIPanel hudPanel;
	public UIPanel missionsPanel;
	public UIPanel charactersPanel;
	public UIPanel skillsPanel;
	public UIPanel storePanel;
	public UIPanel settingsPanel;
	public UIPanel startPanel;
	public UIPanel retryPanel;
	public UIPanel messageBoardPanel;
	public UIPanel developerPanel;
	/// <summary>
	/// Cached in Start from retryPanel; SyncScorecard needs Start to have run before it is called.
	/// </summary>
	RetryPanel scorecard;
	
	[Header ("UI Buttons")]
	public UIButton playButton;
	public UIButton skillsButton;
	public UIButton storeButton;
	public UIButton missionsButton;
	public UIButton charactersButton;
	public UIButton settingsButton;
	public UIButton rewardButton;
	public UIButton tipsButton;
	public UIButton HudScreenshotButton;
	public UIButton DockScreenshotButton;
	public UIButton achievementsButton;
	public UIButton leaderboardsButton;
	
	[Header ("UI Sounds")]
	public AudioClip tapSound;
	public AudioClip pauseSound;
	public AudioClip errorSound;
	public AudioClip diamondCollectedSound;
	public AudioClip starCollectedSound;
	public AudioClip tipsCollectedSound;
	
	[Tooltip("How long to let the player play before asking for a rating (in seconds)")]
	public float askForRatingDelay = 900f;
	
	[Header ("UI Camera Settings")]
	public float pausedCamDistance = 4;
	public float playCamDistance = 7;
	
	/////////METHODS///////////////////////////
	public void SyncSettingsUI(UserData.SystemInfo sysInfo)
	{
		// Skips the sync when the settings panel has no SettingsPanel component instead of
		// failing.
		SettingsPanel thePanel = settingsPanel.GetComponent<SettingsPanel>();
		
		if(thePanel)
		{
			thePanel.aimingBar.value =  sysInfo.aimSensitivity;
			thePanel.bloodToggler.value = sysInfo.blood_gore;
			thePanel.shadowToggler.value = sysInfo.shadows;
			thePanel.tutorialToggler.value = sysInfo.showTutorials;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
    public void ShowDeveloperPanel ()
    {
		NGUITools.SetActive(developerPanel.gameObject, true);
	}
	
	public void HideDeveloperPanel ()
    {
		NGUITools.SetActive(developerPanel.gameObject, false);
	}
	
	
	//Because we are using 1 top title every panel, we want to hide it when we are in Startpanel
	public void GoToStart()
	{
		GoToPanel(startPanel);
		GameCenterButtonsCheck();
	}
	
	public void GoToMessageBoard(string _message, MessageBoard.MessageBoardType _mType)
	{
		//By-pass message board if player is not playing at the moment
		if(!GameSystem.instance.isPlaying)
			return;
		
		// Pauses with false, unlike GoToPause which passes true; the message board shows over a
		// stopped game without the pause-screen treatment.
		GameSystem.instance.PauseGame(false);
		DockToggle(false);
		
		messageBoardPanel.GetComponent<MessageBoard>().SyncMessageWindow(_message, _mType);
		
		GoToPanel(messageBoardPanel);
	}
	
	//Because we are using 1 top title every panel, we want to hide it when we are in Startpanel
	public void GoToPause()
	{
		//Go To play if the player hasnt played yet
		if(!GameSystem.instance.isPlaying)
		{
			// Before the first round the pause button acts as play, so the pause screen never
			// shows without a game in progress.
			GoToPlay();
			return;
		}	
			
		//Disable Pause button during a kill-cam or Zoo update
		if(!PlayerController.instance.isAlive)
			return;
	
		//Stop The gameplay
		GameSystem.instance.PauseGame(true);
		
		GameSystem.instance.PlaySystemSound(pauseSound);
		
		//hide Ingame screenshot button.
		NGUITools.SetActive(HudScreenshotButton.gameObject, false);
		
		// The editor check comes first so the authentication state is never queried in the editor.
		if(!Application.isEditor && GameCenterController.instance.isAuthed)
			NGUITools.SetActive(achievementsButton.gameObject, true);
		
		DockToggle(true);
		GameCenterButtonsCheck();
		
		// Passing null hides every panel and plays the tap sound; the second call then opens the
		// start panel without a second tap sound.
		GoToPanel(null);
		GoToPanel(startPanel);
		
		UpdateDockButtons(null);
		GameSystem.instance.PlayMenuMusic();
	}
	
	//Achievements panel is inactivated by default. We need to active it when the game view gets a pause
	public void OpenAchievements()
	{
		//show the achievements panel here.
		GameCenterController.instance.ShowAchievements();
	}
	
	public void ResetAchievements()
	{
		GameCenterController.instance.ResetAchievements();
	}
	
	public void CompleteNextAchievement()
	{
		GameCenterController.instance.CompleteNextAchievement();
	}
	
	//Leaderboards panel is inactivated by default. We need to active it when the game view gets a pause
	public void OpenLeaderboards()
	{
		//show the leaderboards panel here.
		GameCenterController.instance.ShowLeaderBoards();
	}
	
	private void GameCenterButtonsCheck()
	{             
		//Editor compatibility
		if (Application.isEditor) {
			// In the editor the buttons keep whatever state the scene gives them.
			return;
		}
		
		// If authed, then we are startin the 
		if(GameCenterController.instance.isAuthed){
			NGUITools.SetActive(achievementsButton.gameObject, true);
			NGUITools.SetActive(leaderboardsButton.gameObject, true);
		}else{		
			NGUITools.SetActive(achievementsButton.gameObject, false);
			NGUITools.SetActive(leaderboardsButton.gameObject, false);
		}
	}
	
	public void GoToRetry()
	{
		GameSystem.instance.PauseGame(false);
		DockToggle(true);
		
		GoToPanel(retryPanel);
		// GoToPanel runs first because it resets the reward buttons and ad flags; the scorecard
		// text is filled after the panel is active.
		SyncScorecard();
		
		GameCenterButtonsCheck();
		UpdateDockButtons(playButton);
		
		//hide Ingame screenshot button.
		NGUITools.SetActive(HudScreenshotButton.gameObject, false);
	}
	
	//Need to sync retry panel before showing it on screen
	void SyncScorecard()
	{
        //Hide Rank Name Label to wait for post processing  of  Noob-checking
		NGUITools.SetActive(scorecard.rankName.gameObject, false);
		
        //Set the rank of the player
        scorecard.rankName.text = GameSystem.instance.predatorRank;
        // EndRound has computed the rank before the retry screen opens, so it shows once set.
        NGUITools.SetActive(scorecard.rankName.gameObject, !string.IsNullOrEmpty(scorecard.rankName.text));

        //Set timeCount & killCount
		scorecard.timeCount.text = GameSystem.instance.timeCount.text;
		// Kills and money are read when the retry screen opens, so they reflect the round that
		// just ended.
		scorecard.killCount.text = GameSystem.instance.kills.ToString();
		scorecard.moneyCount.text = GameSystem.instance.money.ToString();
		
		//reset reward box
		scorecard.rewardBox.ResetRewardBox();
	}
	
	//Stimuli is called with OnClick on the Scorecard Screen
	public void GetHeadstartReward()
	{
		string _rewardMessage = GameSystem.instance.GenerateRandomReward();
		// The button is hidden after one use, so each retry screen grants this reward at most
		// once.
		scorecard.rewardBox.ShowReward(_rewardMessage + " for next round!", RewardStatusBox.RewardType.Star);
		
		GameSystem.instance.PlaySystemSound(starCollectedSound);
		NGUITools.SetActive(rewardButton.gameObject, false);
	}
	
	//Stimuli is called with OnClick on the Scorecard Screen
	public void GetRandomTips()
	{
		string _rewardMessage = GameSystem.instance.GenerateRandomTips();
		scorecard.rewardBox.ShowReward(_rewardMessage, RewardStatusBox.RewardType.Tips);
		
		GameSystem.instance.PlaySystemSound(tipsCollectedSound);
		NGUITools.SetActive(tipsButton.gameObject, false);
	}
	
	//Stimuli is called with OnClick on the Scorecard Screen
	public void GetAdReward(bool fromRewardButton = true)
	{
		// Random.Range with ints excludes the upper bound, so the reward is 5 to 9 diamonds.
		int _rewardMoney = Random.Range(5, 10);
		GameSystem.instance.increaseDiamond(_rewardMoney);
		
		// Only the reward button shows the message in the reward box; other callers get the
		// on-screen diamond effect instead.
		if(fromRewardButton)
			scorecard.rewardBox.ShowReward("You earned " + _rewardMoney + " Diamonds!", RewardStatusBox.RewardType.Ad);
		else
			GameSystem.instance.PlayDiamondRewardFx(_rewardMoney);
		
		GameSystem.instance.PlaySystemSound(diamondCollectedSound);
	}
	
	//Go To Restart will consider the game as FAILED
	public void GoToRestart()
	{
		// Showing the HUD and hiding the dock comes before ResumeGame so the game resumes with the
		// play layout already up.
		GoToPanel(hudPanel);
		UpdateDockButtons(playButton);
		DockToggle(false);

		GameSystem.instance.ResumeGame();
		
		//After play show Ingame screenshot button.
		NGUITools.SetActive(HudScreenshotButton.gameObject, true);
	}
	
	//Go To Play will reset the player - so this can be use to continue the game after paused
	public void GoToPlay()
	{
		//Player dies? Retry the game!
		if(!GameSystem.instance._player.isAlive)
		{
			// A dead player goes to the scorecard; the banner reset and music resume below still
			// run on this path.
			GoToRetry();
		}
		else
		{
			//Player ressurects to continue play
			GoToRestart();
			
			//After play show Ingame screenshot button.
			NGUITools.SetActive(HudScreenshotButton.gameObject, true);
		}
		
		//prevent banner text box to be showing when the game has been resumed.
		BannerText.instance.resetBanner();
		
		//resume music
		GameSystem.instance.ResumeGameMusic();
	}
	
	public void GoToContinue()
	{
        // Play resumes only when ContinueGame reports success; otherwise the current screen stays.
        if(GameSystem.instance.ContinueGame())
			GoToPlay();
	}
	
	public void LowBalance()
	{
		GameSystem.instance.PlaySystemSound(errorSound);
		FlashDockButton(storeButton);
	}
	
	public void FlashDockButton(UIButton targetButton)
	{
		// Requires an Animation component on the button; this plays its default clip.
		targetButton.GetComponent<Animation>().Play();
	}
	
	public void GoToMissions()
	{
		GoToPanel(missionsPanel);
		UpdateDockButtons(missionsButton);
		// Dock screens all pause with false, the same as the message board and retry screen.
		GameSystem.instance.PauseGame(false);
	}
	
	public void GoToCharacters()
	{
		GoToPanel(charactersPanel);
		UpdateDockButtons(charactersButton);
		GameSystem.instance.PauseGame(false);
	}
	
	public void GoToSkills()
	{
		GoToPanel(skillsPanel);
		UpdateDockButtons(skillsButton);
		GameSystem.instance.PauseGame(false);
	}
	
	public void GoToStore()
	{
		GoToPanel(storePanel);
		UpdateDockButtons(storeButton);
		GameSystem.instance.PauseGame(false);
	}
	
	public void GoToSettings()
	{
		GoToPanel(settingsPanel);
		UpdateDockButtons(settingsButton);
		GameSystem.instance.PauseGame(false);
	}
	
	/// <summary>
	/// Null is allowed and leaves every panel hidden; the logo is then shown and the tap sound
	/// plays.
	/// </summary>
	public void GoToPanel(UIPanel targetPanel)
	{
		//Deactivate all the panels
		NGUITools.SetActive(startPanel.gameObject, false);
		NGUITools.SetActive(hudPanel.gameObject, false);
		NGUITools.SetActive(skillsPanel.gameObject, false);
		NGUITools.SetActive(missionsPanel.gameObject, false);
		NGUITools.SetActive(charactersPanel.gameObject, false);
		NGUITools.SetActive(storePanel.gameObject, false);
		NGUITools.SetActive(settingsPanel.gameObject, false);
		NGUITools.SetActive(retryPanel.gameObject, false);
		NGUITools.SetActive(messageBoardPanel.gameObject, false);
		
		//Reset camera zoom to startscreen view
		if(targetPanel != charactersPanel)
			GameSystem.instance.PlayerCam.toggleCamControl(true);
		
		//we want logo not to display in startpanel
		if(targetPanel == startPanel)
			NGUITools.SetActive(smallTitle, false);
		else
			NGUITools.SetActive(smallTitle, true);
		
		//Only plays sound when its navigating - not at rest
		if(targetPanel != startPanel && targetPanel != messageBoardPanel)
			GameSystem.instance.PlaySystemSound(tapSound);

		//Then activate the panel that is given gameobject
		if(targetPanel != null)
		{
			NGUITools.SetActive(targetPanel.gameObject, true);
		
			
			//Extra Settings for Store
			if(targetPanel == storePanel)
			{
				GameSystem.instance.Analytics.AnalyticsEvent("Opened Store",
				                                             new System.Collections.Generic.Dictionary<string, object>{
					{"Gameplay Time", GameSystem.instance.GameDB.playDuration}
				});
			}
			
			// ResetRetryRewardButtons hides both reward buttons, so at most one of them shows
			// below.
			if(targetPanel == retryPanel)
			{
				ResetRetryRewardButtons();
				
				//We want to show ads at all time
				//but we want to ration the Headstart and Tips button over ads
			    if (Random.Range(0,10) > GameSystem.instance.rewardChance && AdController.instance.CanShowAD)
				{
					AdController.instance.ShowRetryScreenAd = true;
				}
					
				else
				{
                    // Rolls 5 to 9 show tips and 0 to 4 show the headstart reward, an even split.
                    if (Random.Range(0,10) >= 5)
                    {
                        NGUITools.SetActive(tipsButton.gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(rewardButton.gameObject, true);
                    }
					
					AdController.instance.ShowStartScreenAd = true;
				}
			}
			else
			{
				AdController.instance.ShowStartScreenAd = true;
			}
		}
	}
	
	public void ToggleLogo(bool toggleValue)
	{
		NGUITools.SetActive(smallTitle, toggleValue);
	}
	
	void ResetRetryRewardButtons()
	{
		NGUITools.SetActive(tipsButton.gameObject, false);
		NGUITools.SetActive(rewardButton.gameObject, false);
		AdController.instance.ShowStartScreenAd = true;
	}
	
	void UpdateDockButtons(UIButton focusButton)
	{
		//Sync dockbutton state
		playButton.isEnabled = true;
		storeButton.isEnabled = true;
		missionsButton.isEnabled = true;
		charactersButton.isEnabled = true;
		skillsButton.isEnabled = true;
		settingsButton.isEnabled = true;
		
		// Disabling the focused button marks the current screen and stops it being opened again;
		// null leaves them all enabled.
		if(focusButton != null)
			focusButton.isEnabled = false;
	}
	
	void DockToggle(bool show)
	{
		NGUITools.SetActive(dockPanel.gameObject, show);
		// The dock and the logo are always shown or hidden together.
		NGUITools.SetActive(smallTitle.gameObject, show);
	}
	
	[Header ("Social Info")]
	public string mailAddress = "test@example.com";
	public void MailTo()
	{
		// The mailto scheme hands the address to the device's mail app.
		Application.OpenURL("mailto:" + mailAddress);
	}
	
	public string twitterURL;
	public void GoToTwitter()
	{
		Application.OpenURL(twitterURL);
	}
	
	public string facebookURL;
	public void GoToFacebook()
	{
		Application.OpenURL(facebookURL);
	}
}
