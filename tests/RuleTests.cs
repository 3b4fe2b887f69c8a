/*
 * These tests start a fresh game through PlayerTest, drive it with scripted commands (wait, click,
 * hold, let, platform), then read the log, scene objects, PlayerPrefs and the player's money.
 * Races run through RaceWith, which caps each rival's top speed so the finishing order and gaps
 * come out the same on every run.
 */
using UnityEngine;
using Xunit;

// The rules and branches the jobs rest on, where a fault would pass the job's own test.
public class RuleTests : PlayerTest
{
    [Fact]
    public void InterstitialLeftBeforeTwoSecondsComesOnTheNextVisit()
    {
        // Clears the static flag so this Start menu counts as not having shown an interstitial
        // yet.
        NewRun();
        // Leaving for the garage after one second, before the two-second mark, must show nothing
        // in this visit.
        Run("wait 1", "click PlayButton", "wait 3");
        Assert.Equal(0, Count("ShowInterstitial"));
        Application.LoadLevel("Start");
        // Back on Start, 2.2 seconds passes the mark, so exactly one interstitial appears.
        Run("wait 2.2");
        Assert.Equal(1, Count("ShowInterstitial"));
    }

    [Fact]
    public void GarageWithoutTheCarMangerPrefabLogsIt()
    {
        // With the prefab gone, opening the garage logs the message below.
        Engine.resources.Remove("CarManger");
        Run("click PlayButton");
        Assert.Contains("CarManger is Null!", log.ToString());
    }

    [Fact]
    public void WindowsKeysDriveTheCarAndOtherPlatformsIgnoreThem()
    {
        Open("Level01");
        // On the default platform, the held keys leave the yaw at zero.
        Run("wait 6", "hold D", "hold Space", "hold H", "wait 0.5");
        Assert.Equal(0, Player.transform.eulerAngles.y);
        // Once the platform is WindowsEditor, the speed and slip read here become the baseline
        // that holding H must lower.
        Run("let H", "platform WindowsEditor", "wait 0.3");
        float speed = Player.getCarControllInput.GetCarSpeed(), slip = Player.getCarControllInput.GetTCLSlip();
        Run("hold H", "wait 0.1");
        Assert.True(Player.transform.eulerAngles.y > 10);
        Assert.True(Player.getCarControllInput.GetCarSpeed() < speed);
        Assert.True(Player.getCarControllInput.GetTCLSlip() < slip);
        // Holding A alone must turn the car the other way.
        Run("let D", "let Space", "let H", "hold A", "wait 0.6");
        Assert.True(Player.transform.eulerAngles.y < 0);
    }

    [Fact]
    public void NitroNeedsTwentyAndStaysBetweenZeroAndHundred()
    {
        Open("Level01");
        Run("wait 3.2");
        // One below twenty, so the click must not start nitro.
        Player.curN2O = 19;
        Run("click N2OButton");
        Assert.False(Player.isUseN2O);
        // Setting 120 reads back as 100, which shows the value is capped.
        Player.curN2O = 120;
        Assert.Equal(100, Player.curN2O);
        Run("click N2OButton", "wait 14");
        Assert.False(Player.isUseN2O);
    }

    [Fact]
    public void RivalOnlyHidesTheCoin()
    {
        Open("Level01");
        // The coin sits where a rival reaches it, so the model goes but the player earns nothing.
        Engine.Find("GoldCoin").transform.position = new Vector3(103, 0, 160);
        Run("wait 9");
        Assert.Null(Engine.Find("GoldCoinModel"));
        Assert.Equal(0, PlayerData.money);
    }

    [Fact]
    public void GapToTheCarAheadIsMeasuredWithinTheLap()
    {
        Open("Level01");
        // The stopped rival is lapped, so the gap is measured within the current lap, not over the
        // whole race.
        Get<IRDSCarControllInput>("Rival1").topSpeedLimit = 0;
        Run("wait 26");
        IRDSCarControllerAI player = Player.carControllerAI;
        Assert.Equal(2, player.GetLap());
        Assert.Equal((int)(player.GetPosition() - 900), RealRacingGameManger.GetCarDistance(player, Get<IRDSCarControllerAI>("Rival1")));
    }

    [Fact]
    public void RankingRoundStarsStopAtTheFirstMissedTarget()
    {
        // Second place misses star one's ranking target of 1, so no star is kept, yet the race is
        // won and Level02 opens.
        RaceWith("Level01", 60, 30, 30, level => level.star1Data.targetRanking = 1);
        Assert.Equal("You Win", Text("WinOrLoseLabel"));
        Assert.Null(Engine.Find("Star1"));
        Assert.Equal("True", PlayerPrefs.GetString("Level02IsOpen"));
    }

    [Fact]
    public void BelowThirdLosesAndKeepsNoStarsButPaysForThem()
    {
        // Fourth place loses, yet the money still rises to 200 while no star is saved.
        RaceWith("Level01", 60, 60, 60, level => level.star1Data.targetRanking = 4);
        Assert.Equal("YouLose", Text("WinOrLoseLabel"));
        Assert.NotNull(Engine.Find("Star1"));
        Assert.Equal(200, PlayerData.money);
        Assert.Equal(0, PlayerPrefs.GetInt("Level01Star"));
        Assert.Equal("", PlayerPrefs.GetString("Level02IsOpen"));
    }

    [Fact]
    public void SprintIsWonOnlyInFirstPlace()
    {
        RaceWith("Level02", 60, 30, 30);
        Assert.Equal("YouLose", Text("WinOrLoseLabel"));
        Assert.Equal(0, PlayerData.money);
    }

    [Fact]
    public void SprintStarsFollowTheLeadDistance()
    {
        // Equal rivals at 49.5 m/s leave a small lead, worth one star.
        RaceWith("Level02", 49.5f, 49.5f, 49.5f);
        Assert.Equal("You Win", Text("WinOrLoseLabel"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level02Star"));
        // The lead is to the nearest rival, not the one left furthest behind.
        RaceWith("Level02", 0, 49.5f, 0);
        Assert.Equal(1, PlayerPrefs.GetInt("Level02Star"));
        // With every rival stopped, the lead earns three stars.
        RaceWith("Level02", 0, 0, 0);
        Assert.Equal(3, PlayerPrefs.GetInt("Level02Star"));
    }

    [Fact]
    public void TimeTrialStarsFollowTheTime()
    {
        RaceWith("Level03", 30, 30, 30);
        // A time of 35–40 seconds earns two stars and 400 money.
        Assert.InRange(Race.GetCurrentCarTotalTime(), 35, 40);
        Assert.Equal("You Win", Text("WinOrLoseLabel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Level03Star"));
        Assert.Equal(400, PlayerData.money);
    }

    [Fact]
    public void TimeTrialOverStarOnesTimeLoses()
    {
        // Star one's 30-second limit is below the run's time, so the race is lost.
        RaceWith("Level03", 30, 30, 30, level => level.star1Data.gameTime = 30);
        Assert.Equal("YouLose", Text("WinOrLoseLabel"));
        Assert.Equal(0, PlayerData.money);
    }
}
