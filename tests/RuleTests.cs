/*
 * Checks the game's core rules against a freshly loaded MainGame: balance charges, upgrade prices
 * and their cap, mission targets and rewards, the two-slot mission list, the threat-level
 * population chart, dialogue picks and rank titles. Each test begins with Play.Load, which gives
 * it its own data folder and a fixed random seed. The tests run one at a time because Play holds
 * static state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the jobs rest on, related cases grouped.</summary>
public class RuleTests
{
    /// <summary>
    /// A charge equal to the balance succeeds and leaves the balance at zero. A charge one above it
    /// is refused and leaves both the balance and the spent total unchanged. For example, 5
    /// diamonds minus 5 gives 0, with 5 spent, and 50 money minus 20 gives 30.
    /// </summary>
    [Fact]
    public void ChargesAreRefusedBeyondTheBalance()
    {
        Load();
        Data.diamondBalance = 5;
        Data.moneyBalance = 50;

        Assert.False(Data.chargeDiamonds(6));
        Assert.False(Data.chargeMoney(51));
        Assert.Equal(5, Data.diamondBalance);
        Assert.Equal(50, Data.moneyBalance);
        Assert.Equal(0, Data.diamondSpent + Data.moneySpent);

        Assert.True(Data.chargeDiamonds(5));
        Assert.True(Data.chargeMoney(20));
        Assert.Equal(0, Data.diamondBalance);
        Assert.Equal(30, Data.moneyBalance);
        Assert.Equal(5, Data.diamondSpent);
        Assert.Equal(20, Data.moneySpent);
    }

    [Fact]
    public void UpgradePricesGrowWithLevelUntilTheCap()
    {
        Load();
        // The skills screen is opened first because the assertions read the item's price label and
        // progress bar.
        Do("click SkillsButton");
        UpgradeItem item = Data.staminaDecay;
        int[] prices = new int[4];
        for (int i = 0; i < 4; i++)
        {
            item.itemPurchased();
            prices[i] = item.itemPrice;
        }
        // The prices after purchases one to four rise by 22, 39 and 68, so each step is larger
        // than the one before.
        Assert.Equal(new[] { 110, 132, 171, 239 }, prices);
        Assert.False(item.isMaxedOut);

        // Two more purchases reach level 5, the cap. The price stays at 239, the label reads
        // "Maximum" and the bar is full.
        item.itemPurchased();
        item.itemPurchased();
        Assert.Equal(5, item.itemLevel);
        Assert.True(item.isMaxedOut);
        Assert.Equal(239, item.itemPrice);
        Assert.Equal("Maximum", item.pricetagLabel.text);
        Assert.Equal(1f, item.itemLevelProgressBar.value);
        Assert.Equal(-1, Data.roar.getItemLevel());
    }

    [Fact]
    public void MissionTargetsAndProgressFollowTheirType()
    {
        Load();
        // setMissionTargetAmount stores the target by type. For Kill it is read back through
        // getMissionTargetAmount, for Collect it goes to stars and for Survival to
        // surviveForMinutes. A Destroy mission with Civilian prey keeps 0.
        Mission swat = new Mission { missionType = Mission.MissionType.Kill, preyType = People.PeopleType.Swat };
        swat.setMissionTargetAmount(4);
        Assert.Equal(4, swat.getMissionTargetAmount());
        Mission stars = new Mission { missionType = Mission.MissionType.Collect, preyType = People.PeopleType.Star };
        stars.setMissionTargetAmount(2);
        Assert.Equal(2, stars.stars);
        Mission survive = new Mission { missionType = Mission.MissionType.Survival };
        survive.setMissionTargetAmount(3);
        Assert.Equal(3, survive.surviveForMinutes);
        Mission destroy = new Mission { missionType = Mission.MissionType.Destroy, preyType = People.PeopleType.Civilian };
        destroy.setMissionTargetAmount(5);
        Assert.Equal(0, destroy.getMissionTargetAmount());

        // Each mission is linked to the list, made active and given 100 coins, so syncMissionData
        // can complete it and pay out.
        foreach (Mission m in new[] { swat, stars, survive })
        {
            m._missionList = MissionsList.instance;
            m.status = Mission.MissionStatus.Active;
            m.rewardCoins = 100;
        }
        int coins = Data.moneyBalance;
        swat.progressCount = 3;
        // With 3 of 4 kills the mission stays active. At 4 of 4 it completes and adds exactly 100
        // coins.
        swat.syncMissionData();
        Assert.Equal(Mission.MissionStatus.Active, swat.status);
        swat.progressCount = 4;
        swat.syncMissionData();
        Assert.Equal(Mission.MissionStatus.Completed, swat.status);
        Assert.Equal(coins + 100, Data.moneyBalance);

        // Survival at 2 of 3 stays active, while stars at 2 of 2 completes and pays. Syncing the
        // completed swat mission again pays nothing more, so the total gain is 200.
        survive.progressCount = 2;
        survive.syncMissionData();
        stars.progressCount = 2;
        stars.syncMissionData();
        Assert.Equal(Mission.MissionStatus.Active, survive.status);
        Assert.Equal(Mission.MissionStatus.Completed, stars.status);
        swat.syncMissionData();
        Assert.Equal(coins + 200, Data.moneyBalance);
    }

    [Fact]
    public void MissionListKeepsTwoWithDelayAndFreshPrey()
    {
        Load();
        MissionsList missions = MissionsList.instance;
        missions.ResetMissions();
        List<GameObject> prey = GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>().PopulationChart[0].people;

        // Two generation calls with no wait between them add only one mission, so roughly three
        // seconds must pass before each addition.
        Do("wait 3.1");
        missions.GenerateRandomMissions(1, 0, prey);
        missions.GenerateRandomMissions(1, 0, prey);
        Assert.Single(missions.activeMissions);

        Do("wait 3.1");
        missions.GenerateRandomMissions(1, 0, prey);
        Assert.Equal(2, missions.activeMissions.Count);
        // The two active missions hunt different prey types, and both are Kill or Eat.
        Assert.NotEqual(missions.activeMissions[0].preyType, missions.activeMissions[1].preyType);
        Assert.All(missions.activeMissions, m => Assert.Contains(m.missionType, new[] { Mission.MissionType.Kill, Mission.MissionType.Eat }));

        Do("wait 3.1");
        // Even after the delay, the list does not grow beyond two.
        missions.GenerateRandomMissions(1, 0, prey);
        Assert.Equal(2, missions.activeMissions.Count);

        // The next generation drops the completed mission. After syncMissionSlides, another call
        // refills the list to two without waiting.
        missions.activeMissions[0].status = Mission.MissionStatus.Completed;
        missions.GenerateRandomMissions(1, 0, prey);
        Assert.Single(missions.activeMissions);
        MissionNotifications.instance.syncMissionSlides();
        missions.GenerateRandomMissions(1, 0, prey);
        Assert.Equal(2, missions.activeMissions.Count);
        Assert.DoesNotContain(missions.activeMissions, m => m.status == Mission.MissionStatus.Completed);

        // With one prey type left, the second Kill or Eat mission waits instead of hunting nobody.
        missions.ResetMissions();
        for (int i = 0; i < 2; i++)
        {
            Do("wait 3.1");
            missions.GenerateRandomMissions(1, 0, prey.GetRange(0, 1));
        }
        Assert.DoesNotContain(missions.activeMissions, m => m.preyType == People.PeopleType.None);
    }

    [Fact]
    public void PopulationChartFollowsThreatLevelAndAvailability()
    {
        Load();
        PopulationController population = GameObject.FindWithTag("GameSystem").GetComponent<PopulationController>();
        People cowboy = population.PopulationChart[1].people.Select(p => p.GetComponent<People>()).Single(p => p.preyType == People.PeopleType.Cowboy);

        // Threat level 2 yields three rows and level 1 yields rows 0 and 1. A prefab from row 2
        // reports spawn level 2, and the Player, which is in no row, reports -1.
        population.syncCurrentThreatLevelChart(2);
        Assert.Equal(3, population.GetCurrentThreatLevelChart().Count);
        population.syncCurrentThreatLevelChart(1);
        Assert.Equal(new[] { 0, 1 }, population.GetCurrentThreatLevelChart().Select(r => r.threatLevel));
        Assert.Equal(2, population.GetCharacterSpawnLevel(population.PopulationChart[2].people[0]));
        Assert.Equal(-1, population.GetCharacterSpawnLevel(GameObject.Find("Player")));

        // The cowboy is unavailable until debug mode is on or the type is unlocked.
        Assert.False(population.AvailabilityCheck(cowboy));
        population.debugMode = true;
        Assert.True(population.AvailabilityCheck(cowboy));
        population.debugMode = false;
        population.UnlockCharacter(People.PeopleType.Cowboy);
        Assert.True(population.AvailabilityCheck(cowboy));
    }

    [Fact]
    public void DialoguesNeverRepeatTheLastLine()
    {
        Load();
        DialogueDatabase dialogues = DialogueDatabase.instance;
        // In 30 picks in a row, no line equals the one just before it.
        string last = dialogues.getRandomTipsDialogue();
        for (int i = 0; i < 30; i++)
        {
            string next = dialogues.getRandomTipsDialogue();
            Assert.NotEqual(last, next);
            last = next;
        }
        // With only one threat line, that same line is returned every time.
        dialogues.threatDialogues = new[] { "Only one" };
        Assert.Equal("Only one", dialogues.getRandomThreatDialogue());
        Assert.Equal("Only one", dialogues.getRandomThreatDialogue());
    }

    [Fact]
    public void RankTitlesFollowScoreAndLevel()
    {
        Load();
        RankDatabase ranks = GameObject.FindWithTag("GameSystem").GetComponent<RankDatabase>();
        // Score 80 at level 1 gets a bad title and tail 1, while score 50 at level 999 gets a good
        // title and the last tail. Each title is capitalized by FirstCharToUpper, and each tail
        // ends in "!".
        string bad = ranks.GenerateRank(80, 1);
        string good = ranks.GenerateRank(50, 999);

        Assert.Contains(ranks.PredatorRankBadTitle, t => bad.StartsWith(RankDatabase.FirstCharToUpper(t) + " "));
        Assert.EndsWith(" " + RankDatabase.FirstCharToUpper(ranks.PredatorRankTail[1]) + "!", bad);
        Assert.Contains(ranks.PredatorRankGoodTitle, t => good.StartsWith(RankDatabase.FirstCharToUpper(t) + " "));
        Assert.EndsWith(" " + RankDatabase.FirstCharToUpper(ranks.PredatorRankTail.Last()) + "!", good);
    }
}
