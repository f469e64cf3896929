using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the round and the economy. One per scene, on the object tagged "GameSystem" that also holds
/// GameData, PopulationController and RankDatabase; Awake publishes it as the static instance.
/// </summary>
public class GameSystem : MonoBehaviour
{
	public static GameSystem instance;

	public enum playerLocation { Town, Community, Uncharted }

	[Header ("Links")]
	public PlayerController _player;
	public PlayerCamera PlayerCam;
	public TutorialController tutorialSystem;
	public AnalyticsController Analytics;
	public UILabel timeCount;
	public ParticleSystem diamondRewardFx;
	public List<PointOfInterest> npcInterestPoints;
	public List<PointOfInterest> animalInterestPoints;
	[System.NonSerialized]
	public GameData GameDB;
	PopulationController population;
	RankDatabase rankDB;

	[Header ("Round")]
	public bool isPlaying;
	public float playTime;
	public int kills;
	public int eaten;
	public int money;
	public int stars;
	public string predatorRank;
	bool roundStarted;
	bool tutorialStarted;
	int survivedMinutes;

	[Header ("Threat Level")]
	public int currentThreatLevel;
	public float threatLevelProgress;
	[Tooltip("Frenzy points that raise the threat level by one")]
	public float threatLevelStep = 50f;

	[Header ("Population")]
	public float populateDistanceFromPlayer = 40f;
	public int maxPopulation = 8;
	public float populateInterval = 1f;
	float lastPopulateTime;
	Dictionary<People, GameObject> spawnedFrom = new Dictionary<People, GameObject>();

	[Header ("Traps")]
	public float trapDistance = 30f;
	public float trapInterval = 20f;
	float lastTrapTime;

	[Header ("Rewards")]
	[Tooltip("Rolls of 0 to 9 above this show an ad on the retry screen instead of a reward button")]
	public int rewardChance = 5;
	public int continuePrice = 10;
	public int headStartCoins;

	[Header ("Sounds")]
	public AudioClip menuMusic;
	public AudioClip gameMusic;
	AudioSource _audio;
	AudioClip lastSound;
	float lastSoundEnd;

	[Header ("Location")]
	public playerLocation _playerLocation = playerLocation.Town;
	public string currentValidationToken;

	public bool unlockedNewCharacter;
	public bool blood_and_gore = true;
	UserData.SystemInfo systemSettings = new UserData.SystemInfo { blood_gore = true, shadows = true, aimSensitivity = 0.5f, showTutorials = true };

	void Awake()
	{
		instance = this;
		GameDB = GetComponent<GameData>();
		population = GetComponent<PopulationController>();
		rankDB = GetComponent<RankDatabase>();
		_audio = GetComponent<AudioSource>();
	}

	void Start()
	{
		AdController.instance.Init();
		// GameData's Start has loaded any saved settings by now; the panel shows them or the defaults.
		GameUiController.instance.SyncSettingsUI(SystemSettings);
		GameUiController.instance.GoToStart();
		PlayMenuMusic();
	}

	void Update()
	{
		GameUiController.instance.coinsLabel.text = GameDB.moneyBalance.ToString();
		GameUiController.instance.diamondsLabel.text = GameDB.diamondBalance.ToString();

		if (!isPlaying)
			return;

		playTime += Time.deltaTime;
		timeCount.text = ((int)playTime / 60).ToString("00") + ":" + ((int)playTime % 60).ToString("00");

		// Each whole minute survived counts once toward Survival missions.
		if ((int)(playTime / 60) > survivedMinutes)
		{
			survivedMinutes++;
			MissionsList.instance.addSurvivedMinute();
		}

		MissionsList.instance.GenerateRandomMissions(1, currentThreatLevel, GetSpawnablePrefabs());

		if (Time.time - lastPopulateTime > populateInterval)
			countPopulation();

		if (Time.time - lastTrapTime > trapInterval)
			ArmTrapNearPlayer();
	}

	#region Round

	public void PauseGame(bool pauseMusic)
	{
		isPlaying = false;
		_player.isPaused = true;

		if (pauseMusic)
			_audio.Pause();

		if (tutorialSystem.isShowing)
			tutorialSystem.tutorialInterrupted();
		// The tutorial overlay is part of the round: its timers rest until the round goes on.
		tutorialSystem.gameObject.SetActive(false);
	}

	/// <summary>
	/// Starts a new round when none has run yet or the player is dead; otherwise the paused round goes on.
	/// </summary>
	public void ResumeGame()
	{
		tutorialSystem.gameObject.SetActive(true);
		if (!roundStarted || !_player.isAlive)
			StartNewRound();

		isPlaying = true;
		_player.isPaused = false;

		if (tutorialSystem.wasInterrupted)
			tutorialSystem.resumeTutorialSequence();
	}

	void StartNewRound()
	{
		if (roundStarted)
			GameDB.hasRestarted++;
		roundStarted = true;

		_player.ResetPlayer();
		SetPlayerLocation(playerLocation.Town);
		playTime = 0;
		kills = 0;
		eaten = 0;
		money = 0;
		stars = 0;
		survivedMinutes = 0;
		currentThreatLevel = 0;
		threatLevelProgress = 0;
		population.syncCurrentThreatLevelChart(currentThreatLevel);
		MissionsList.instance.ResetMissions();

		// The head start won on the last retry screen is paid once, at the start of this round, to
		// the balance only: it is not earned in this round's score.
		if (headStartCoins > 0)
		{
			GameDB.moneyBalance += headStartCoins;
			headStartCoins = 0;
		}

		if (SystemSettings.showTutorials && !tutorialStarted)
		{
			tutorialStarted = true;
			tutorialSystem.activateTutorialSequence();
		}
	}

	/// <summary>
	/// Charges continuePrice diamonds and brings the dead player back into the same round.
	/// </summary>
	public bool ContinueGame()
	{
		if (!chargeDiamonds(continuePrice))
			return false;

		GameDB.hasContinued++;
		_player.Revive();
		return true;
	}

	/// <summary>
	/// Called once when the player dies: records the round, reports it and shows the retry screen.
	/// </summary>
	public void EndRound()
	{
		PauseGame(false);

		GameDB.hasDied++;
		GameDB.playDuration += playTime;
		if (playTime > GameDB.bestPlaytime) GameDB.bestPlaytime = playTime;
		if (kills > GameDB.bestKillcount) GameDB.bestKillcount = kills;
		if (eaten > GameDB.bestEatcount) GameDB.bestEatcount = eaten;
		if (money > GameDB.bestCoinscount) GameDB.bestCoinscount = money;

		// Few kills make a high noob score, which draws from the bad titles.
		predatorRank = rankDB.GenerateRank(Mathf.Clamp(100 - kills * 10, 0, 100), currentThreatLevel);

		GameCenterController gameCenter = GameCenterController.instance;
		gameCenter.SubmitFloatToLeaderboard(gameCenter.survivalLeaderBoardId, playTime);
		gameCenter.SubmitIntToLeaderboard(gameCenter.killsLeaderBoardId, kills);
		gameCenter.SubmitIntToLeaderboard(gameCenter.eatenLeaderBoardId, eaten);
		gameCenter.SubmitIntToLeaderboard(gameCenter.coinsLeaderBoardId, money);
		gameCenter.SyncSessionProgress();

		SaveGameStats();

		PlaySystemSound(GameUiController.instance.playerDeathSound);
		GameUiController.instance.ShowPlayerDeathBanner();
		StartCoroutine(delayedRetry(2f));
	}

	IEnumerator delayedRetry(float delay)
	{
		yield return new WaitForSeconds(delay);
		GameUiController.instance.GoToRetry();
	}

	#endregion

	#region Sound

	/// <summary>
	/// With canOverlap false the clip is skipped while the same clip is still sounding.
	/// </summary>
	public void PlaySystemSound(AudioClip clip, bool canOverlap = true)
	{
		if (clip == null)
			return;
		if (!canOverlap && clip == lastSound && Time.time < lastSoundEnd)
			return;

		lastSound = clip;
		lastSoundEnd = Time.time + clip.length;
		_audio.PlayOneShot(clip);
	}

	public void PlayMenuMusic()
	{
		PlayMusic(menuMusic);
	}

	public void ResumeGameMusic()
	{
		PlayMusic(gameMusic);
	}

	void PlayMusic(AudioClip music)
	{
		_audio.clip = music;
		_audio.loop = true;
		_audio.Play();
	}

	#endregion

	#region Economy

	public void increaseKill(People.PeopleType killType)
	{
		kills++;
		GameDB.addKill(killType);
		MissionsList.instance.addKill(killType);
	}

	public void increaseEaten(People.PeopleType eatenType)
	{
		eaten++;
		GameDB.addEaten(eatenType);
		MissionsList.instance.addEatenPrey(eatenType);
	}

	public void increaseStar()
	{
		stars++;
		GameDB.starCollected++;
		MissionsList.instance.addCollectable(stars);
	}

	/// <summary>
	/// Diamonds are saved at once, so a reward survives a crash.
	/// </summary>
	public void increaseDiamond(int amount)
	{
		if (amount <= 0)
			return;

		GameDB.diamondBalance += amount;
		SaveGameStats();
	}

	/// <summary>
	/// Coins earned in play: they count toward this round's score as well as the balance.
	/// </summary>
	public void increaseMoney(int amount)
	{
		money += amount;
		GameDB.moneyBalance += amount;
	}

	public bool chargeDiamonds(int amount)
	{
		if (GameDB.chargeDiamonds(amount))
			return true;

		GameUiController.instance.LowBalance();
		return false;
	}

	/// <summary>
	/// Buys the item's next level with coins and gives the player that level's stats.
	/// </summary>
	public bool applyPurchasedSkill(UpgradeItem skillItem)
	{
		if (!GameDB.chargeMoney(skillItem.itemPrice))
		{
			GameUiController.instance.LowBalance();
			return false;
		}

		GameDB.skillsUpgraded++;
		_player.ApplySkill(skillItem, 1);
		return true;
	}

	public bool UnlockNewCharacter(People.PeopleType characterType, int price)
	{
		if (!chargeDiamonds(price))
			return false;

		GameDB.addCharacterType(characterType);
		population.UnlockCharacter(characterType);
		unlockedNewCharacter = true;
		PlaySystemSound(population.UnlockCharacterSound);
		return true;
	}

	public void SaveGameStats()
	{
		GameDB.SaveGameStats();
	}

	/// <summary>
	/// Gives the player the stats of every skill level held in GameData.
	/// </summary>
	public void SyncPlayerSkills()
	{
		_player.ResetSkills();
		UpgradeItem[] skills = { GameDB.healthDecay, GameDB.staminaDecay, GameDB.staminaRegen, GameDB.eatSpeed, GameDB.sprintSpeed, GameDB.roar };
		foreach (UpgradeItem skill in skills)
			_player.ApplySkill(skill, skill.getItemLevel());
	}

	public UserData.SystemInfo SystemSettings
	{
		get { return systemSettings; }
		set
		{
			systemSettings = value;
			blood_and_gore = value.blood_gore;
			GameUiController.instance.SyncSettingsUI(value);
		}
	}

	public void tutorialsCompleted()
	{
		UserData.SystemInfo settings = SystemSettings;
		settings.showTutorials = false;
		SystemSettings = settings;
		SaveGameStats();
	}

	#endregion

	#region Threat Level

	public void increaseThreatLevelProgress(float frenzyPoints)
	{
		threatLevelProgress += frenzyPoints;

		while (threatLevelProgress >= threatLevelStep)
		{
			threatLevelProgress -= threatLevelStep;
			currentThreatLevel++;

			population.syncCurrentThreatLevelChart(currentThreatLevel);
			MissionsList.instance.addThreatLevel(currentThreatLevel);
			if (currentThreatLevel > GameDB.maxThreatLevelReached)
				GameDB.maxThreatLevelReached = currentThreatLevel;

			GameUiController.instance.showLevelBanner("Threat Level " + currentThreatLevel, string.Empty, false);
		}
	}

	#endregion

	#region Retry Screen

	public string GenerateRandomReward()
	{
		headStartCoins = Random.Range(1, 6) * 100;
		return "+" + headStartCoins + " coins";
	}

	public string GenerateRandomTips()
	{
		return DialogueDatabase.instance.getRandomTipsDialogue();
	}

	public void PlayDiamondRewardFx(int amount)
	{
		diamondRewardFx.Play();
		BannerText.instance.showBannerText("+" + amount + " Diamonds", BannerText.BannerType.Good);
	}

	#endregion

	#region Population

	/// <summary>
	/// Prefabs of the current threat level chart that the population controller lets spawn.
	/// </summary>
	List<GameObject> GetSpawnablePrefabs()
	{
		List<ThreatLevelIndex> chart = population.GetCurrentThreatLevelChart();
		if (chart == null)
			return null;

		List<GameObject> prefabs = new List<GameObject>();
		foreach (ThreatLevelIndex row in chart)
			foreach (GameObject prefab in row.people)
				if (population.AvailabilityCheck(prefab.GetComponent<People>()))
					prefabs.Add(prefab);
		return prefabs;
	}

	/// <summary>
	/// Counts the living NPCs and, during a round, fills the town back up to maxPopulation.
	/// </summary>
	public void countPopulation()
	{
		lastPopulateTime = Time.time;

		int alive = 0;
		foreach (People p in FindObjectsOfType<People>())
			if (p.isAlive) alive++;

		List<GameObject> prefabs = GetSpawnablePrefabs();
		if (!isPlaying || prefabs == null || prefabs.Count < 1)
			return;

		for (; alive < maxPopulation; alive++)
		{
			SpawnPoint point = GetSpawnPointNearPlayer();
			if (point == null)
				return;
			Spawn(prefabs[Random.Range(0, prefabs.Count)], point.transform.position);
		}
	}

	/// <summary>
	/// Reuses a deactivated NPC of the same prefab, or makes a new one.
	/// </summary>
	void Spawn(GameObject prefab, Vector3 position)
	{
		foreach (KeyValuePair<People, GameObject> spawned in spawnedFrom)
		{
			if (spawned.Value == prefab && spawned.Key && !spawned.Key.gameObject.activeSelf)
			{
				spawned.Key.gameObject.SetActive(true);
				spawned.Key.resetCharacter(position);
				return;
			}
		}

		GameObject npc = Instantiate(prefab, position, Quaternion.identity) as GameObject;
		spawnedFrom.Add(npc.GetComponent<People>(), prefab);
	}

	SpawnPoint GetSpawnPointNearPlayer()
	{
		List<SpawnPoint> near = new List<SpawnPoint>();
		foreach (SpawnPoint point in FindObjectsOfType<SpawnPoint>())
			if (Vector3.Distance(point.transform.position, _player.transform.position) <= populateDistanceFromPlayer)
				near.Add(point);
		return near.Count > 0 ? near[Random.Range(0, near.Count)] : null;
	}

	/// <summary>
	/// A random interest point within populateDistanceFromPlayer, or the nearest one when none is that close.
	/// </summary>
	public PointOfInterest closeInterestPointToPlayer()
	{
		List<PointOfInterest> all = new List<PointOfInterest>(npcInterestPoints);
		all.AddRange(animalInterestPoints);

		List<PointOfInterest> near = all.FindAll(p => Vector3.Distance(p.transform.position, _player.transform.position) <= populateDistanceFromPlayer);
		if (near.Count > 0)
			return near[Random.Range(0, near.Count)];

		all.Sort((a, b) => Vector3.Distance(a.transform.position, _player.transform.position).CompareTo(Vector3.Distance(b.transform.position, _player.transform.position)));
		return all[0];
	}

	public PointOfInterest getRandomNpcInterestPoint()
	{
		return npcInterestPoints[Random.Range(0, npcInterestPoints.Count)];
	}

	public PointOfInterest getRandomAnimalInterestPoint()
	{
		return animalInterestPoints[Random.Range(0, animalInterestPoints.Count)];
	}

	/// <summary>
	/// Arms one resting trap within trapDistance of the player.
	/// </summary>
	void ArmTrapNearPlayer()
	{
		lastTrapTime = Time.time;

		foreach (PredatorTrap trap in FindObjectsOfType<PredatorTrap>(true))
		{
			if (!trap.isActive && Vector3.Distance(trap.transform.position, _player.transform.position) <= trapDistance)
			{
				trap.gameObject.SetActive(true);
				trap.resetTrap();
				return;
			}
		}
	}

	#endregion

	#region Messages and Location

	public void ShowNotification(string message, string iconName)
	{
		GameUiController.instance.initiateMessageWindow(message, iconName);
	}

	public void showMessageBoard(string message, MessageBoard.MessageBoardType boardType)
	{
		GameUiController.instance.GoToMessageBoard(message, boardType);
	}

	public void SetPlayerLocation(playerLocation newLocation)
	{
		_playerLocation = newLocation;
		GameUiController.instance.showHealthBar();

		if (newLocation == playerLocation.Uncharted)
			GameCenterController.instance.CheckAchievement(GameCenterController.instance.achievementsList[10]);
	}

	public bool isInCommunity
	{
		get { return _playerLocation == playerLocation.Community; }
	}

	#endregion
}
