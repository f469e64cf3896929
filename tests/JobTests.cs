/*
 * Plays the game through short command scripts and then checks the resulting state, with one test
 * per feature. Each test first calls Round() or Load() from the statically imported Play. It then
 * sends commands such as "wait 2", "click PauseButton", "press Mouse0" or "hold W 1.5" through Do,
 * and reads the shared Game, Player, Data and Ui objects. Printed returns the text printed while
 * its commands run, and Load(Folder) starts over from the saved data, so a test can check what
 * survives a restart. Test-only switches such as StoreService.PayForTest and
 * Advertisement.showResult are set back in finally blocks, so later tests see their normal values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Cloud.Analytics;
using Xunit;
using static Play;

/// <summary>One test a job, played through the start's commands.</summary>
public class JobTests
{
    [Fact]
    public void TitleLoadsTheGameAfterTheStartupClip()
    {
        // Points UNITY_DATA_ROOT at a new folder under the temp path. Application then builds
        // persistentDataPath and dataPath inside it, so this start reads no save left by an
        // earlier run.
        Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", Path.Combine(Path.GetTempPath(), "predator-tests", Guid.NewGuid().ToString("N")));
        Host.Start("Title");
        GameLoader loader = UnityEngine.Object.FindObjectsOfType<GameLoader>().Last();
        // At 2 seconds the loader is still up and nothing tagged GameSystem exists yet.
        Do("wait 2");
        Assert.True(loader.gameObject.activeSelf);
        Assert.Null(GameObject.FindWithTag("GameSystem"));

        // After 8 seconds in all, the load is done: the loader has hidden itself with a full bar,
        // and the game system and start panel are there.
        Do("wait 6");
        Assert.False(loader.gameObject.activeSelf);
        Assert.Equal(1f, loader.loadingBar.value);
        Assert.NotNull(GameObject.FindWithTag("GameSystem"));
        Assert.True(Shown(Ui.startPanel));
    }

    [Fact]
    public void MenusOpenPanelsPauseAndLinkOut()
    {
        Load();
        // Opening a panel hides the start panel and disables that panel's own menu button.
        Do("click MissionsButton");
        Assert.True(Shown(Ui.missionsPanel));
        Assert.False(Ui.missionsButton.isEnabled);
        Assert.False(Shown(Ui.startPanel));

        // Moving to another panel enables the Missions button again.
        Do("click SettingsButton", "click DeveloperButton");
        Assert.True(Shown(Ui.developerPanel));
        Assert.True(Ui.missionsButton.isEnabled);

        // Pausing does three things: it stops the round, shows the start panel again and sets
        // Player.isPaused.
        Do("click PlayButton", "wait 1");
        Assert.True(Game.isPlaying);
        Do("click PauseButton");
        Assert.False(Game.isPlaying);
        Assert.True(Shown(Ui.startPanel));
        Assert.True(Player.isPaused);

        // The link is seen only through the "OpenURL: " line that the Application stub prints.
        Assert.Contains("OpenURL: mailto:support@example.com", Printed("click RateButton"));

        Do("click MenuScreenButton");
        Assert.True(Shown(Ui.mainMenu));
    }

    [Fact]
    public void AttackKillsTheCitizensInFrontAndPays()
    {
        Round();
        // Four seconds in, the first active mission is a kill mission for civilians.
        Do("wait 4");
        Mission kill = MissionsList.instance.activeMissions[0];
        Assert.Equal(Mission.MissionType.Kill, kill.missionType);
        Assert.Equal(People.PeopleType.Civilian, kill.preyType);

        // One attack kills the citizens in front (Citizen1) but not those further off (Citizen4).
        // It also counts three kills everywhere and moves the mission to 3.
        Do("press Mouse0", "wait 1");
        Assert.False(Npc("Citizen1").isAlive);
        Assert.True(Npc("Citizen4").isAlive);
        Assert.Equal(3, Game.kills);
        Assert.Equal(3, Data.totalKills.civilian);
        Assert.Equal(3f, kill.progressCount);
        // Once the mission's own reward is taken off, the three kills leave 3 diamonds and 30
        // coins, so the reward is paid on top of what the kills earn.
        Assert.Equal(3, Data.diamondBalance - kill.rewardDiamonds);
        Assert.Equal(30, Game.money - kill.rewardCoins);
        Assert.True(Game.currentThreatLevel > 0 || Game.threatLevelProgress > 0);
        // The kill also writes a png into a Screenshots folder that sits beside the Data folder,
        // under the data root.
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(Application.dataPath, "..", "Screenshots"), "*.png"));

        // Tapping a body's root bone makes that dead citizen flash.
        Do("tap RootBone");
        Assert.True(Npc("Citizen1").GetComponent<NpcFlasher>().IsFlashing);
    }

    [Fact]
    public void SearchingAtABodyEatsIt()
    {
        Round();
        Do("press Mouse0", "wait 1");
        // Damage is taken first so that the healing from eating can be seen, and money is noted
        // before the meal.
        Player.getHurt(30);
        float health = Player.health;
        int money = Game.money;

        // Eating pulls exactly one body onto the mouth, with its root bone parented there and
        // within 0.3 units.
        Do("press E", "wait 1");
        Assert.True(Player.isEating);
        People body = UnityEngine.Object.FindObjectsOfType<People>().Single(p => p.rootBone.parent == Player._mouth);
        Assert.True(Vector3.Distance(body.rootBone.position, Player._mouth.position) < 0.3f);

        // After 3 seconds the meal is over: health has risen by more than 10, and money has grown
        // by half the body's moneyPoints in integer division (25 points give 12).
        Do("wait 3");
        Assert.False(Player.isEating);
        Assert.Equal(1, Game.eaten);
        Assert.Equal(1, Data.totalEaten.civilian);
        Assert.True(Player.health > health + 10);
        Assert.Equal(money + body.moneyPoints / 2, Game.money);
    }

    [Fact]
    public void RoarOpensCavesOnlyWithTheRoarSkill()
    {
        // Cleared before Round, so the reminder starts hidden.
        ApplicationModel.player.roarUnlocked = false;
        Round();
        Assert.False(Ui.roarReminder.activeSelf);
        // Backing into the cave without the skill shows the refusal message and pauses the round.
        // It also keeps the player out of the cave (z stays above -4).
        Do("hold S 1.5");
        Assert.True(Shown(Ui.messageBoardPanel));
        Assert.Equal("Only a true roar opens this cave.", Ui.msgBoard.messageDesc.text);
        Assert.True(Player.transform.position.z > -4);
        Assert.False(Game.isPlaying);

        // Enough diamonds and coins to unlock and then buy the roar through the skills panel.
        Data.diamondBalance = 50;
        Data.moneyBalance = 500;
        Do("click MessageOkButton", "click PauseButton", "click SkillsButton", "click Skill_Roar", "click UnlockSkillButton", "click BuySkillButton");
        Assert.True(Player.roarKill);

        // A short roar kills Citizen4 and Citizen5, who are out of reach of the plain attack in
        // the attack test.
        Do("click PlayButton", "hold R 0.2", "wait 2");
        Assert.False(Npc("Citizen4").isAlive);
        Assert.False(Npc("Citizen5").isAlive);
        Assert.True(Ui.roarReminder.activeInHierarchy);

        // A new start of the program reads the unlock from the save.
        ApplicationModel.player.roarUnlocked = false;
        Load(Folder);
        Assert.True(Ui.roarReminder.activeSelf);
    }

    [Fact]
    public void AnArmedWatchmanShootsThePlayerDown()
    {
        Round();
        // Walking forward for 5 seconds brings the player into the watchman's range.
        Do("hold W 5");
        float health = Player.health;
        // Waits at most 10 half-second steps (5 seconds) for the watchman to start shooting.
        for (int i = 0; i < 10 && !Npc("Watchman").isShooting; i++) Do("wait 0.5");
        // A pause must not leave the gun blocked.
        Do("click PauseButton", "click PlayButton");
        // Gives the shooting up to 60 seconds to kill the player.
        for (int i = 0; i < 60 && Player.isAlive; i++) Do("wait 1");

        Assert.True(Npc("Watchman").isShooting || !Player.isAlive);
        Assert.False(Player.isAlive);
        // The player still had more than 50 health before the shooting, so the shots did the
        // killing.
        Assert.True(health > 50);
        // Three seconds after death the retry panel shows, and the death is counted once.
        Do("wait 3");
        Assert.True(Shown(Ui.retryPanel));
        Assert.Equal(1, Data.hasDied);
    }

    [Fact]
    public void PopulationIsKeptUpFromAvailableTypes()
    {
        Round();
        // After 2 seconds the town holds exactly maxPopulation living people.
        Do("wait 2");
        People[] town = UnityEngine.Object.FindObjectsOfType<People>().Where(p => p.isAlive).ToArray();
        Assert.Equal(Game.maxPopulation, town.Length);
        // A passer-by that the player walks up to is scared and runs off.
        Do("hold W+A 4");
        People scared = town.First(p => p.mood == People.mindState.Scared);
        Vector3 at = scared.transform.position;
        Do("wait 1");
        Assert.NotEqual(at, scared.transform.position);

        // Raising the cap to 40 and pushing threat progress by 100 lets the spawner add Army
        // people. Cowboys are still not spawned, because that character has not been unlocked in
        // this test.
        Game.maxPopulation = 40;
        Game.increaseThreatLevelProgress(100);
        Do("wait 2");
        People[] crowd = UnityEngine.Object.FindObjectsOfType<People>();
        Assert.True(crowd.Length >= 40);
        Assert.Contains(crowd, p => p.preyType == People.PeopleType.Army);
        Assert.DoesNotContain(crowd, p => p.preyType == People.PeopleType.Cowboy);
    }

    [Fact]
    public void KillsRaiseTheThreatLevelAndWidenTheChart()
    {
        Round();
        // The threat chart starts with a single entry.
        Assert.Single(GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>().GetCurrentThreatLevelChart());

        // One attack takes the threat to level 1 with progress 10. It widens the chart to two
        // entries, records the level as the highest reached and shows it on the banner.
        Do("press Mouse0", "wait 1");
        Assert.Equal(1, Game.currentThreatLevel);
        Assert.Equal(10f, Game.threatLevelProgress);
        Assert.Equal(2, GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>().GetCurrentThreatLevelChart().Count);
        Assert.Equal(1, Data.maxThreatLevelReached);
        Assert.Equal("Threat Level 1", Ui.levelBannerLabel.text);
    }

    [Fact]
    public void RetryScreenScoresRewardsContinuesAndRestarts()
    {
        Round();
        Do("press Mouse0", "wait 1");
        // 200 damage ends the round. Three seconds later, the retry card repeats the round's time,
        // kills and money.
        Player.getHurt(200);
        Do("wait 3");
        RetryPanel card = Ui.retryMenu;
        Assert.True(Shown(card));
        Assert.True(Shown(card.rankName));
        Assert.NotEmpty(card.rankName.text);
        Assert.Equal(Game.timeCount.text, card.timeCount.text);
        Assert.Equal("3", card.killCount.text);
        Assert.Equal(Game.money.ToString(), card.moneyCount.text);

        // The card shows one of three reward buttons, chosen by a roll, so the test clicks
        // whichever one is there. Afterwards neither the reward nor the tips button is left
        // showing.
        string reward = Shown(Ui.rewardButton) ? "RewardButton" : Shown(Ui.tipsButton) ? "TipsButton" : "RewardAdButton";
        Do("click " + reward);
        Assert.NotEmpty(card.rewardBox.rewardText.text);
        Assert.False(Shown(Ui.rewardButton) || Shown(Ui.tipsButton));

        // With 3 diamonds, Continue does nothing. With 20 it costs 10, brings the player back and
        // keeps the round's 3 kills.
        Data.diamondBalance = 3;
        Do("click ContinueButton");
        Assert.False(Player.isAlive);
        Assert.Equal(3, Data.diamondBalance);
        Data.diamondBalance = 20;
        Do("click ContinueButton", "wait 1");
        Assert.True(Player.isAlive);
        Assert.True(Game.isPlaying);
        Assert.Equal(10, Data.diamondBalance);
        Assert.Equal(1, Data.hasContinued);
        Assert.Equal(3, Game.kills);

        // The head start (what RewardButton gives when the roll shows it) goes to the balance only.
        Player.getHurt(200);
        Do("wait 3");
        // Called directly so the head start is set whatever the roll showed.
        Ui.GetHeadstartReward();
        int headStart = Game.headStartCoins, coins = Data.moneyBalance;
        // Restart clears the round's kills, money and play time. It adds the head start to the
        // saved balance and counts one restart.
        Do("click RestartButton", "wait 0.5");
        Assert.True(Player.isAlive);
        Assert.Equal(0, Game.kills);
        Assert.Equal(0, Game.money);
        Assert.Equal(coins + headStart, Data.moneyBalance);
        Assert.True(Game.playTime < 1);
        Assert.Equal(1, Data.hasRestarted);
    }

    [Fact]
    public void MissionsAreShownCompletedAndSkipped()
    {
        Round();
        Do("wait 4");
        // The first active mission is linked to the first notification slide and the first list
        // row, both with its description and the same icon.
        Mission first = MissionsList.instance.activeMissions[0];
        MissionNotificationSlide slide = MissionNotifications.instance.missionSlides[0];
        Assert.Equal(first, slide.linkedMission);
        Assert.Equal(first.description, slide.notifText.text);
        MissionItem row = MissionsList.instance.missionRows[0];
        Assert.Equal(first.description, row.descLabel.text);
        Assert.Equal(first, row.skipButton.targetMission);
        Assert.NotNull(row.iconSprite.spriteName);
        Assert.Equal(slide.notifIcon.spriteName, row.iconSprite.spriteName);

        // Once shown, the slide minimizes within 1.1 seconds; a click on MissionSlide1 opens it
        // again.
        slide.showSlide(1);
        Do("wait 1.1");
        Assert.Equal(MissionNotificationSlide.SlideState.Minimized, slide.currentSlideState);
        Do("wait 1", "click MissionSlide1");
        Assert.Equal(MissionNotificationSlide.SlideState.Open, slide.currentSlideState);

        int coins = Data.moneyBalance;
        // The attack completes the kill mission. The row's bar is full, the complete window shows
        // the mission, and the balance grows by at least rewardCoins.
        Do("press Mouse0", "wait 1");
        Assert.Equal(Mission.MissionStatus.Completed, first.status);
        Assert.Equal(1f, row.progressBar.value);
        Assert.Equal(first.description, MissionCompleteWindow.instance.missionDesc.text);
        Assert.True(Data.moneyBalance >= coins + first.rewardCoins);

        // Four seconds later a mission for another prey type is first in the list.
        Do("wait 4");
        // The mission that came next after the first one.
        Mission second = MissionsList.instance.activeMissions[0];
        Assert.NotEqual(first.preyType, second.preyType);
        Data.diamondBalance = 5;
        // FindIndex counts from 0 while skip buttons are named from 1, so a row at index 0 is
        // clicked as "SkipMission1". The skip costs skipDiamonds out of 5 and removes the mission
        // and its slide.
        Do("click PauseButton", "click MissionsButton", "click SkipMission" + (MissionsList.instance.missionRows.FindIndex(r => r.skipButton.targetMission == second) + 1));
        Assert.Equal(Mission.MissionStatus.Skipped, second.status);
        Assert.DoesNotContain(second, MissionsList.instance.activeMissions);
        Assert.Equal(5 - second.skipDiamonds, Data.diamondBalance);
        Assert.DoesNotContain(MissionNotifications.instance.missionSlides, s => s.linkedMission == second);
    }

    [Fact]
    public void StarsAndDiamondsAreCollected()
    {
        Round();
        int diamonds = Data.diamondBalance;
        // Walking left for 2.5 seconds reaches the star. It counts in the round and in the save,
        // and it pays one diamond.
        Do("hold A 2.5");
        Assert.Equal(1, Game.stars);
        Assert.Equal(1, Data.starCollected);
        Assert.Equal(diamonds + 1, Data.diamondBalance);

        // A boost is hidden when taken and counts as no star.
        Round();
        Collectable boost = Find<Collectable>("Star");
        // The item is turned into a boost before the player reaches it, and the walk must print no
        // exception.
        boost.itemType = Collectable.CollectableType.Boost;
        Assert.DoesNotContain("Exception", Printed("hold A 2.5"));
        Assert.False(Shown(boost.collectableObject.transform));
        Assert.Equal(0, Game.stars);
    }

    [Fact]
    public void InteractiveItemsHealHurtAndBreak()
    {
        Round();
        // The items lie one after another to the right, so each hold starts where the last one
        // stopped. The first item heals by more than 2.
        Do("wait 4", "hold D 0.9");
        float health = Player.health;
        Do("press Mouse0", "wait 1");
        Assert.True(Player.health > health + 2);

        // The next item hurts by more than 3.
        Do("hold D 1.1");
        health = Player.health;
        Do("press Mouse0", "wait 1");
        Assert.True(Player.health < health - 3);

        // The last one is the car: one attack destroys it, counts it and hides its renderer.
        Do("hold D 1");
        Do("press Mouse0", "wait 0.5");
        Assert.Equal(1, Data.totalDestroyed.car);
        Assert.False(GameObject.Find("Car").GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void AnArmedTrapKillsThePlayer()
    {
        Round();
        // A trap near the player is armed once per trap interval of the clock.
        PredatorTrap trap = Find<PredatorTrap>("Trap");
        // Waits up to 25 seconds for the trap to arm.
        for (int i = 0; i < 25 && !trap.isActive; i++) Do("wait 1");
        Assert.True(trap.isActive);
        // Stepping right and then back onto the armed trap kills the player; 3 seconds later the
        // trap object is switched off.
        Do("hold D 1.5", "hold S 1.5", "wait 0.5");
        Assert.False(Player.isAlive);
        Do("wait 3");
        Assert.False(trap.gameObject.activeSelf);
    }

    [Fact]
    public void SkillsAreBoughtWithCoinsAndUnlockedWithDiamonds()
    {
        Load();
        Data.moneyBalance = 150;
        // With 150 coins the first HealthDecay level costs 100, leaving 50. The next price is 110
        // and the decay becomes 0.45 (to three decimals).
        Do("click SkillsButton", "click Skill_HealthDecay", "click BuySkillButton");
        UpgradeItem item = Data.healthDecay;
        Assert.Equal(1, item.itemLevel);
        Assert.Equal(110, item.itemPrice);
        Assert.Equal(50, Data.moneyBalance);
        Assert.Equal(0.45f, Player.healthDecay, 3);

        // 50 coins do not cover the 110 price, so nothing changes.
        Do("click BuySkillButton");
        Assert.Equal(1, item.itemLevel);
        Assert.Equal(50, Data.moneyBalance);

        // StaminaRegen waits until StaminaDecay, the skill before it, is maxed out.
        Do("click Skill_StaminaRegen");
        Assert.Equal("Unlock previous skills first", Find<SkillsUiController>("SkillsPanel").skillsItemPerks.text);
        // While the skill is blocked, the buy button is not active to be found.
        Assert.Null(GameObject.Find("BuySkillButton"));
        Data.moneyBalance = 1000;
        Do("click Skill_StaminaDecay");
        // Five buys at these prices max out StaminaDecay, which then opens StaminaRegen.
        for (int i = 0; i < 5; i++) Do("click BuySkillButton");
        Assert.True(Data.staminaDecay.isMaxedOut);
        Do("click Skill_StaminaRegen", "click BuySkillButton");
        Assert.Equal(1, Data.staminaRegen.itemLevel);

        // Unlocking the roar costs 20 diamonds: 25 leaves 5.
        Data.diamondBalance = 25;
        Do("click Skill_Roar");
        Assert.True(Shown(Find<SkillsUiController>("SkillsPanel").unlockButton));
        Do("click UnlockSkillButton");
        Assert.False(Data.roar.isLocked);
        Assert.Equal(5, Data.diamondBalance);
    }

    [Fact]
    public void UnlockedCharactersSpawnAndSurviveAReload()
    {
        Load();
        Data.diamondBalance = 40;
        // The Cowboy costs 30 diamonds (40 leaves 10), and its unlock button is removed.
        Do("click CharactersButton", "wait 0.1", "click Unlock_Cowboy");
        Assert.Equal(10, Data.diamondBalance);
        Assert.Contains(People.PeopleType.Cowboy, Data.unlockedCharacters);
        Assert.Null(GameObject.Find("Unlock_Cowboy"));

        Do("click PlayButton");
        // A higher cap and 20 threat progress make room for an unlocked Cowboy to spawn.
        Game.maxPopulation = 40;
        Game.increaseThreatLevelProgress(20);
        Do("wait 2");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<People>(), p => p.preyType == People.PeopleType.Cowboy);

        // After a reload the Cowboy is still available, and its card shows a level tag instead of
        // an unlock button.
        Load(Folder);
        Assert.True(GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>().AvailabilityCheck(Npc("Citizen1")));
        Assert.Contains(People.PeopleType.Cowboy, GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>().AvailableCharacters);
        Do("click CharactersButton", "wait 0.1");
        Assert.Null(GameObject.Find("Unlock_Cowboy"));
        Assert.NotNull(GameObject.Find("CardLevelTag_Cowboy"));
    }

    [Fact]
    public void StoreShowsPricesAndOnlyPaidPurchasesGrant()
    {
        Load();
        Do("click StoreButton");
        // The price label shows the store's price, and the loading text is hidden once prices are
        // in.
        Assert.Equal("$0.99", Find<StoreItem>("StoreItem_Coins").pricetagLabel.text);
        Assert.False(Shown(Find<StorePanel>("StorePanel").loadingText));

        int coins = Data.moneyBalance;
        // Without a paid result the purchase grants and counts nothing, and the screen locker is
        // released again.
        Do("click StoreItem_Coins", "click BuyStoreItemButton");
        Assert.Equal(coins, Data.moneyBalance);
        Assert.Equal(0, Data.itemsBought);
        Assert.False(Shown(MarketUiController.instance.screenLocker));

        // Payment is turned on only for the bundle, and the finally block turns it off so no later
        // test is paid.
        StoreService.PayForTest(true);
        try { Do("click StoreItem_Bundle", "click BuyStoreItemButton"); }
        finally { StoreService.PayForTest(false); }
        // The bundle's 5000 coins go to the saved balance, not the round's money. It also gives 50
        // diamonds, counts one purchase and reports the transaction with its price.
        Assert.Equal(coins + 5000, Data.moneyBalance);
        Assert.Equal(0, Game.money);
        Assert.Equal(50, Data.diamondBalance);
        Assert.Equal(1, Data.itemsBought);
        Assert.Contains(UnityAnalytics.sent, e => e.StartsWith("Transaction com.example.predator.store.bundle 4.99"));
    }

    [Fact]
    public void AdButtonShowsAfterCooldownAndPays()
    {
        Load();
        // The first ad waits one cooldown after the start.
        Do("wait 15");
        Assert.True(GameObject.Find("AdButton") != null);
        Do("click AdButton", "wait 0.5");
        // A watched ad pays 5 to 9 diamonds and hides the button, which comes back after another
        // 15 seconds.
        Assert.InRange(Data.diamondBalance, 5, 9);
        Assert.Null(GameObject.Find("AdButton"));
        Do("wait 15");
        Assert.NotNull(GameObject.Find("AdButton"));

        // A skipped ad pays nothing.
        int diamonds = Data.diamondBalance;
        // Set back in finally so later ads finish again.
        Advertisement.showResult = ShowResult.Skipped;
        try { Do("click AdButton", "wait 0.5"); }
        finally { Advertisement.showResult = ShowResult.Finished; }
        Assert.Equal(diamonds, Data.diamondBalance);
    }

    [Fact]
    public void SaveAndLoadBringsTheGameBack()
    {
        Round();
        // One round is played with a kill, a meal and a SprintSpeed purchase at 100 coins, then
        // ends in death; each of these must come back after the reload.
        Do("press Mouse0", "wait 1", "press E", "wait 4");
        Data.moneyBalance = 700;
        Do("click PauseButton", "click SkillsButton", "click Skill_SprintSpeed", "click BuySkillButton");
        Player.getHurt(200);
        Do("wait 3");
        // Kept to check that the reload builds a new data object with the same values.
        GameData before = Data;

        Load(Folder);
        Assert.NotSame(before, Data);
        Assert.Equal(before.moneyBalance, Data.moneyBalance);
        Assert.Equal(before.diamondBalance, Data.diamondBalance);
        Assert.Equal(100, Data.moneySpent);
        Assert.Equal(3, Data.totalKills.civilian);
        Assert.Equal(1, Data.totalEaten.civilian);
        Assert.Equal(1, Data.hasDied);
        Assert.Equal(1, Data.sprintSpeed.itemLevel);
        // Level 1 of SprintSpeed gives a speed of 9, read back after the reload.
        Assert.Equal(9f, Player.sprintSpeed, 3);
        Assert.Equal(before.bestKillcount, Data.bestKillcount);
        Assert.True(Data.bestPlaytime > 5);

        // The save lives in GameData.txt under the persistent folder, and the developer panel's
        // delete button removes it.
        string save = Path.Combine(Application.persistentDataPath, "GameData.txt");
        Assert.True(File.Exists(save));
        Do("click SettingsButton", "click DeveloperButton", "click DeleteSavesButton");
        Assert.False(File.Exists(save));
    }

    [Fact]
    public void SettingsAreShownChangedSavedAndApplied()
    {
        Load();
        Do("click SettingsButton");
        SettingsPanel panel = Ui.optionsMenu;
        // All three toggles start on, and the aiming bar starts at 0.5.
        Assert.True(panel.bloodToggler.value && panel.shadowToggler.value && panel.tutorialToggler.value);
        Assert.Equal(0.5f, panel.aimingBar.value);

        Do("click BloodToggle", "click TutorialToggle");
        // The slider is set directly; the short wait lets the change be applied and saved.
        panel.aimingBar.value = 0.8f;
        Do("wait 0.1");
        Assert.False(Game.blood_and_gore);
        // The settings are saved as UserData.SystemSettings inside GameData.txt.
        UserData saved = FileFunctions.Load<UserData>(Path.Combine(Application.persistentDataPath, "GameData.txt"));
        Assert.Equal(new UserData.SystemInfo { blood_gore = false, shadows = true, aimSensitivity = 0.8f, showTutorials = false }, saved.SystemSettings);

        // After a reload the changed settings are shown again. With blood off, a kill leaves no
        // blood puddle playing, and with tutorials off none shows.
        Load(Folder);
        Do("click SettingsButton");
        panel = Ui.optionsMenu;
        Assert.False(panel.bloodToggler.value || panel.tutorialToggler.value);
        Assert.Equal(0.8f, panel.aimingBar.value);
        Do("click PlayButton", "press Mouse0", "wait 1");
        Assert.False(Npc("Citizen1").isAlive);
        Assert.False(Npc("Citizen1").bloodPuddle.isPlaying);
        Assert.False(Game.tutorialSystem.isShowing);
    }

    [Fact]
    public void TutorialsShowInTurnAndPauseWithTheGame()
    {
        Round();
        TutorialController tutorials = Game.tutorialSystem;
        // The movement tutorial comes first; moving and waiting 3.5 seconds replaces it with the
        // sprint tutorial.
        Assert.True(tutorials.movementTutorial.activeSelf);

        Do("hold W 0.3", "wait 3.5");
        Assert.False(tutorials.movementTutorial.activeSelf);
        Assert.True(tutorials.sprintTutorial.activeSelf);

        // Paused past the skip time, the tutorial rests and comes back where it was.
        Do("click PauseButton", "wait 31");
        Assert.False(tutorials.sprintTutorial.activeInHierarchy);
        Do("click PlayButton");
        Assert.True(tutorials.sprintTutorial.activeInHierarchy);
        Assert.True(Shown(Ui.HudScreenshotButton));

        // Sprinting for a second drains stamina below 90, and 3.5 seconds later the attack
        // tutorial is up.
        Do("hold W+LeftShift 1");
        Assert.True(Player.stamina < 90);
        Do("wait 3.5");
        Assert.True(tutorials.attackTutorial.activeSelf);

        // The sprint tutorial times out and skips the rest; a pause while "Skipped" is up ends them.
        Round();
        // Read again after Round rather than reusing the first round's reference.
        tutorials = Game.tutorialSystem;
        Do("hold W 0.3", "wait 35");
        Assert.True(Shown(tutorials.skipped));
        Do("click PauseButton");
        Assert.DoesNotContain("Exception", Printed("click PlayButton"));
        Assert.False(Shown(tutorials.skipped));
        // After a reload and a new start, no tutorial shows.
        Load(Folder);
        Do("click StartButton");
        Assert.False(Game.tutorialSystem.isShowing);
    }

    [Fact]
    public void TownsfolkSpeakAndNotesBeyondTheFreeSlidesWait()
    {
        Load();
        // Seven seconds in, the slides carry an arrival line and a threat line from the dialogue
        // database, and nothing is queued.
        Do("wait 7");
        NotificationWindow window = NotificationWindow.instance;
        Assert.Empty(window.NotificationsList);
        Assert.Contains(window.messageSlides, s => DialogueDatabase.instance.arrivalDialogues.Contains(s.notifText.text));
        Assert.Contains(window.messageSlides, s => DialogueDatabase.instance.threatDialogues.Contains(s.notifText.text));

        Do("wait 7");
        // Three notes fill every slide, and exactly one is left waiting in the list.
        for (int i = 1; i <= 3; i++) Game.ShowNotification("Note " + i, "Civilian");
        Assert.All(window.messageSlides, s => Assert.True(s.isActive));
        Assert.Single(window.NotificationsList);

        // Within 12 seconds the waiting note gets a slide and the queue is empty.
        Do("wait 12");
        Assert.Empty(window.NotificationsList);
        Assert.Contains(window.messageSlides, s => s.notifText.text == "Note 3");
    }

    [Fact]
    public void ScreenshotsAreSharedAndSaved()
    {
        Round();
        // The HUD shot shares a single png into the Shared folder, beside a txt of the same name
        // that holds one of socialPostMsgs.
        Do("click HudScreenshotButton", "wait 2");
        // After the shot the player is back in the round.
        Assert.True(Game.isPlaying);
        Assert.True(Shown(Ui.hudPanel));
        Assert.False(TakeScreenshot.instance.viewFinder.activeSelf);
        string shared = Path.Combine(Application.persistentDataPath, "Shared");
        string png = Directory.GetFiles(shared, "*.png").Single();
        // The first four bytes must be the PNG file signature.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains(File.ReadAllText(Path.ChangeExtension(png, ".txt")), TakeScreenshot.instance.socialPostMsgs);

        // KeypadEnter with Mouse2 saves one png into Instashots beside the Data folder, and the
        // round keeps running.
        Do("press KeypadEnter", "press Mouse2", "wait 2");
        string shots = Path.Combine(Application.dataPath, "..", "Instashots");
        Assert.Single(Directory.GetFiles(shots, "*.png"));
        Assert.True(Game.isPlaying);
    }

    [Fact]
    public void GameCenterSignsInAwardsAndTakesScores()
    {
        Load();
        Assert.False(GameCenterController.instance.isAuthed);
        // The sign-in completes between the start and 5.5 seconds.
        Do("wait 5.5");
        Assert.True(GameCenterController.instance.isAuthed);

        Do("click StartButton");
        // At 99 hipster kills, one more brings the count to 100 and fills the citycleaner
        // achievement.
        Data.totalKills.hipster = 99;
        Do("hold A 0.3", "press Mouse0", "wait 1");
        Assert.Equal(100, Data.totalKills.hipster);
        Assert.Equal(100f, GameCenterController.instance.GetAchievementProgress("citycleaner"));

        // Cleared so only this death's scores are seen: all four boards get one, and the kills
        // board gets 1.
        Social.scores.Clear();
        Player.getHurt(200);
        Do("wait 1");
        GameCenterController gc = GameCenterController.instance;
        foreach (string board in new[] { gc.survivalLeaderBoardId, gc.killsLeaderBoardId, gc.eatenLeaderBoardId, gc.coinsLeaderBoardId })
            Assert.True(Social.scores.ContainsKey(board));
        Assert.Equal(1, Social.scores[gc.killsLeaderBoardId]);
    }

    [Fact]
    public void StoreAndSkillPurchasesAreReported()
    {
        Load();
        // The count before the click, so sent[sent] is the first event the click adds.
        int sent = UnityAnalytics.sent.Count;
        Do("click StoreButton");
        Assert.StartsWith("Event Opened Store", UnityAnalytics.sent[sent]);
        Data.moneyBalance = 100;
        Do("click SkillsButton", "click Skill_EatSpeed", "click BuySkillButton");
        // The report carries the skill's id and price; Level reads 0 for this first purchase.
        Assert.StartsWith("Event Skill Purchased SkillID=4, Level=0, Price=100", UnityAnalytics.sent.Last());
    }

    [Fact]
    public void EnteringUnchartedLandSetsLocationAndAchievement()
    {
        Round();
        // NPCs that come and go on a long walk get their Start before any trigger message.
        Assert.DoesNotContain("Exception", Printed("wait 5", "hold A 5"));
        // The long walk left ends in uncharted land and fills the explorer achievement.
        Assert.Equal(GameSystem.playerLocation.Uncharted, Game._playerLocation);
        Assert.Equal(100f, GameCenterController.instance.GetAchievementProgress("explorer"));

        // Round the cave to the community gate, back through the Town gate, and in again.
        Assert.DoesNotContain("Exception", Printed("hold S 7.5", "hold D 5"));
        Assert.True(Game.isInCommunity);
        Assert.False(Shown(Ui.hungerBar));
        // Inside the community the hunger bar is hidden; going out through the Town gate shows it
        // again.
        Do("hold W 1.5");
        Assert.Equal(GameSystem.playerLocation.Town, Game._playerLocation);
        Assert.True(Shown(Ui.hungerBar));
        Do("hold S 1.5");
        Assert.True(Game.isInCommunity);

        // A new round starts in town.
        Player.getHurt(200);
        // A restart after death puts the player back in town.
        Do("wait 3", "click RestartButton");
        Assert.Equal(GameSystem.playerLocation.Town, Game._playerLocation);
        Assert.True(Shown(Ui.hungerBar));
    }

    [Fact]
    public void FlyCameraTogglesAndFlies()
    {
        Load();
        Camera fly = GameObject.Find("FlyCamera").GetComponent<Camera>();
        // KeypadEnter turns the fly camera on and locks the cursor; a second press undoes both.
        Do("press KeypadEnter");
        Assert.True(fly.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        float z = fly.transform.position.z;
        // Holding U for a second moves the camera more than 10 units along z, and holding K does
        // the same along x.
        Do("hold U 1");
        Assert.True(fly.transform.position.z > z + 10);
        float x = fly.transform.position.x;
        Do("hold K 1");
        Assert.True(fly.transform.position.x > x + 10);
        Do("press KeypadEnter");
        Assert.False(fly.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void AmbientObjectsMoveRotateAndFlash()
    {
        Load();
        // The dock's screenshot button runs its animation from the start.
        Assert.True(Find<Animation>("DockScreenshotButton").isPlaying);
        Transform floater = GameObject.Find("FloatingStar").transform, bird = GameObject.Find("Bird").transform, center = GameObject.Find("SwarmCenter").transform;
        Quaternion windmill = GameObject.Find("Windmill").transform.rotation;
        Vector3 birdAt = bird.position;
        // The first short wait lets the objects start before the height is sampled.
        Do("wait 0.1");
        float y = floater.position.y;
        Do("wait 1");
        // The floater bobs within 0.5 to 1.5 and the windmill turns. The bird moves more than a
        // unit while staying 4 units from the swarm center, to one decimal.
        Assert.NotEqual(y, floater.position.y);
        Assert.InRange(floater.position.y, 0.5f, 1.5f);
        Assert.True(GameObject.Find("Windmill").transform.rotation != windmill);
        Assert.True(Vector3.Distance(bird.position, birdAt) > 1);
        Assert.Equal(4f, Vector3.Distance(bird.position, center.position), 1);
        // The rate flag shows a number from 1 to 9, and clicking Rate removes the flag.
        Assert.InRange(int.Parse(Find<UILabel>("RateFlagLabel").text), 1, 9);
        Do("click RateButton");
        Assert.Null(GameObject.Find("RateFlag"));
    }
}
