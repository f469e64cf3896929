/*
 * Connects the game to the Social platform API, with the Game Center implementation used for
 * resets. After initDelay seconds it authenticates the local user, then reports leaderboard scores
 * and achievement progress under ids built from achievementPrefix. Achievement checks read player
 * stats from GameSystem.instance and its GameDB, turn them into a 0 to 100 percentage, and submit
 * either that value or a full completion. Every achievement check stops early while isAuthed is
 * false, so Init must have succeeded before SyncSessionProgress or CheckAchievement does anything.
 * The order of achievementsList decides which rule applies to each name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenterController : MonoBehaviour {

	public static GameCenterController instance=null;
	
	//leaderboards
	[Header("Leaderboards")]
	public string survivalLeaderBoardId="com.PrileZo.PredatorSimulator.leaderboard.survival";
	public string killsLeaderBoardId="com.PrileZo.PredatorSimulator.leaderboard.kills";
	public string eatenLeaderBoardId="com.PrileZo.PredatorSimulator.leaderboard.eaten";
	public string coinsLeaderBoardId="com.PrileZo.PredatorSimulator.leaderboard.coins";
	//achievements
	[Header("Achievements")]
	public string achievementPrefix="com.PrileZo.PredatorSimulator.achievement";
	public List<string> achievementsList;
	
	
	
	[Tooltip("How long to wait before initiating gamecenter on start")]
	public float initDelay=5f;
	[Tooltip("Amount range of Diamonds for each achievement")]
	public int achievementLocalReward=50;
	
	/// <summary>
	/// Static, so it is shared by every instance; it is set only when authentication succeeds, so a
	/// failed or declined sign-in lets a later Init call try again.
	/// </summary>
	private static bool IsInitialized;
	public bool isAuthed=false;
	
	// Test variables
	private int testAchievementID = 0;
	
	

	void Awake () {
		instance=this;

	}

	void Start () {
		StartCoroutine(delayedInit(initDelay));
	}
	
	IEnumerator delayedInit(float delay){
		yield return new WaitForSeconds(delay);
		Init ();
	}
	
	#region Public
	
	/// <summary>
	/// On a first run isAuthed is set inside the Authenticate callback, not on return, so it reads
	/// false until the platform answers; once initialised, calls only refresh it from
	/// Social.localUser.
	/// </summary>
	public void Init () {
		if(!IsInitialized)
		{
			isAuthed=false;
			Social.localUser.Authenticate(success => {
				isAuthed=success;
				IsInitialized=success;
			});
		}
		else
		{
			isAuthed=Social.localUser.authenticated;
		}
		
	}
	
	public void ShowAchievements(){
		Social.ShowAchievementsUI();
	}
	public string GetAchievementByName(string aName){
		// Joins prefix and name with a dot, so a name "x" becomes achievementPrefix followed by
		// ".x".
		return achievementPrefix+"."+aName;
	}
	public void SubmitIntToLeaderboard(string leaderboardID, long longScore){
		Social.ReportScore(longScore, leaderboardID, success => {});
	}
	public void SubmitFloatToLeaderboard(string leaderboardID, double doubleScore){
		// The cast truncates toward zero, so a score of 12.9 is reported as 12.
		Social.ReportScore((long)doubleScore, leaderboardID, success => {});
	}
	public void ShowLeaderBoards(){
		Social.ShowLeaderboardUI();
	}
	/// <summary>
	/// Completes the next name of achievementsList, one more on each call.
	/// </summary>
	public void CompleteNextAchievement(){
		// testAchievementID only grows, so each listed name is completed once and calls after the
		// last entry do nothing.
		if (testAchievementID<achievementsList.Count){
			CompleteAchievement(achievementsList[testAchievementID++]);
		}
	}
	public void ResetAchievements(){
		GameCenterPlatform.ResetAllAchievements(success => {});
	}
	
	#endregion
	
	#region Private
	
	/// <summary>
	/// Returns -1 when not authenticated; otherwise the signed-in player's progress, 0 to 100.
	/// </summary>
	public float GetAchievementProgress(string aName){
		if (!isAuthed) return -1f;
		float progress=0f;
		Social.LoadAchievements(achievements => {
			foreach (IAchievement achievement in achievements){
				if (achievement.id==GetAchievementByName(aName)) progress=(float)achievement.percentCompleted;
			}
		});
		return progress;
	}
	public void IncreaseAchievementProgress(string aName, float pValue){
		// Adds pValue to whatever GetAchievementProgress returns, which is -1 when not
		// authenticated, and reports the sum.
		SubmitAchievementProgress(aName, GetAchievementProgress(aName)+pValue);
	}
	public void SubmitAchievementProgress(string aName, float pValue){
		Social.ReportProgress(GetAchievementByName(aName), pValue, success => {});
	}
	public void CompleteAchievement(string aName){
		SubmitAchievementProgress(aName, 100f);
	}
	public void SyncSessionProgress(){
		if (!isAuthed){
			return;
		}
		
		// Runs the rule for each listed name in list order.
		for (int i=0; i<achievementsList.Count; i++){
			CheckAchievement(achievementsList[i]);
		}
		
	}
	
	// Checks internal criteria before submiting progress to GameCenter
	public void CheckAchievement(string aName){
		if (!isAuthed){
			return;
		}
		int kills=0;
		// Names are matched ordinally against fixed positions in achievementsList: position 0 is
		// the under-60-seconds rule, 1 the 1800-second playtime rule, and so on up to 10.
		// Reordering the list changes which rule each name gets, and a list shorter than the index
		// reached throws an out-of-range exception.
		if (aName.Equals(achievementsList[0], System.StringComparison.Ordinal)){
			if (GameSystem.instance.playTime<60f && GetAchievementProgress(aName)<100f){
				CompleteAchievement(aName);
			}
		}else if (aName.Equals(achievementsList[1], System.StringComparison.Ordinal)){
			if (GameSystem.instance.playTime>1800f){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				// Example: 900 seconds of play gives 100*900/1800 = 50.
				float progress=100f*GameSystem.instance.playTime/1800f;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[2], System.StringComparison.Ordinal)){
			kills=GameSystem.instance.GameDB.totalKills.hipster;
			if (kills>=100){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				// Integer arithmetic where the kill count is the percentage itself, so 37 kills
				// report 37.
				float progress=100*kills/100;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[3], System.StringComparison.Ordinal)){
			kills=GameSystem.instance.GameDB.totalKills.army;
			if (kills>=100){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				float progress=100*kills/100;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[4], System.StringComparison.Ordinal)){
			int staminaLevels=GameSystem.instance.GameDB.staminaDecay.itemLevel+GameSystem.instance.GameDB.staminaRegen.itemLevel;
			if (GameSystem.instance.GameDB.staminaDecay.isMaxedOut && GameSystem.instance.GameDB.staminaRegen.isMaxedOut){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				float staminaCaps=GameSystem.instance.GameDB.staminaDecay.itemLevelCap+GameSystem.instance.GameDB.staminaRegen.itemLevelCap;
				// Int times 100 divided by a float sum: 6 combined levels against 20 combined caps
				// gives 600/20 = 30.
				float progress=100*staminaLevels/staminaCaps;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[5], System.StringComparison.Ordinal)){
			int sprintLevel=GameSystem.instance.GameDB.sprintSpeed.itemLevel;
			if (GameSystem.instance.GameDB.sprintSpeed.isMaxedOut){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				// All operands are ints, so the result truncates: level 1 of a cap of 3 gives
				// 100/3 = 33.
				float progress=100*sprintLevel/GameSystem.instance.GameDB.sprintSpeed.itemLevelCap;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[6], System.StringComparison.Ordinal)){
			int eatLevel=GameSystem.instance.GameDB.eatSpeed.itemLevel;
			if (GameSystem.instance.GameDB.eatSpeed.isMaxedOut){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				float progress=100*eatLevel/GameSystem.instance.GameDB.eatSpeed.itemLevelCap;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[7], System.StringComparison.Ordinal)){
			kills=GameSystem.instance.GameDB.totalKills.exterminator;
			if (kills>=100){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				float progress=100*kills/100;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[8], System.StringComparison.Ordinal)){
			kills=GameSystem.instance.GameDB.totalKills.chinaman;
			if (kills>=100){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				float progress=100*kills/100;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[9], System.StringComparison.Ordinal)){
			if (GameSystem.instance.GameDB.roar.isMaxedOut){
				if (GetAchievementProgress(aName)<100f){
					CompleteAchievement(aName);
				}
			}else{
				// Partial progress comes from GameDB's overall skill completion, not from the roar
				// level itself.
				float progress=GameSystem.instance.GameDB.GetSkillCompletionProgress;
				SubmitAchievementProgress(aName, progress);
			}
		}else if (aName.Equals(achievementsList[10], System.StringComparison.Ordinal)){
			// Completes once the player is at the Uncharted location; this one has no partial
			// progress.
			if (GameSystem.instance._playerLocation==GameSystem.playerLocation.Uncharted && GetAchievementProgress(aName)<100f){
				CompleteAchievement(aName);
			}
		}else{
			Debug.LogError("Wrong achievement ID: "+aName);
		}
		
	}
	
	#endregion
}
