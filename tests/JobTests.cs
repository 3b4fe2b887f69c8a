using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// One test for each job of the game, driven through the player's commands.
public class JobTests : PlayerTest
{
    [Fact]
    public void BootLoadsMoneyStartsServicesAndOpensStart()
    {
        PlayerPrefs.SetInt("PlayerMoney", 700);
        Program.Start(prefsFile);
        Assert.Equal(700, PlayerData.money);
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.Equal(-1, Screen.sleepTimeout);
        foreach (string call in new[] { "ADManger.Init", "UMengManger.Init", "AN_ImmersiveModeProxy.enableImmersiveMode" })
            Assert.Contains(call, log.ToString());
    }

    [Fact]
    public void StartMenuPlaysMusicShowsOneInterstitialOpensGarageAndQuits()
    {
        NewRun();
        Assert.Equal("Timewarp_No_Voice", AudionManger.inter.musiceObj.audionSource.clip.name);
        Assert.Equal(0.7f, AudionManger.inter.musiceObj.audionSource.volume);
        Assert.Contains("ADManger.Show", log.ToString());
        Run("wait 1.8");
        Assert.Equal(0, Count("ShowInterstitial"));
        Run("wait 0.3", "click PlayButton");
        Assert.Equal(1, Count("ShowInterstitial"));
        Assert.Contains("shown LoadingPanel", log.ToString());
        Assert.Equal("Garage", Application.loadedLevelName);
        Application.LoadLevel("Start");
        Run("wait 3", "tap Escape");
        Assert.Equal(1, Count("ShowInterstitial"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void GarageShowsMoneyAndCarAndOpensTheNewestOpenLevel()
    {
        PlayerData.money = 350;
        PlayerData.Sava();
        Run("click PlayButton");
        Assert.Equal("$350", Text("GoldLabel"));
        Assert.Equal("Speedster", Text("CarNameLabel"));
        Assert.Contains("ADManger.Hide", log.ToString());
        Assert.Equal("Timewarp_No_Voice", AudionManger.inter.musiceObj.audionSource.clip.name);
        Assert.Equal(2, GarageUI.getCarManger.playerCarCount);
        PlayerPrefs.SetString("Level02IsOpen", "True");
        Run("click PlayButton");
        Assert.Equal("Level02", Application.loadedLevelName);
    }

    [Fact]
    public void MoneyButtonAddsTwentyThousandAndKeepsIt()
    {
        Run("gui 20000Money", "gui 20000Money", "wait 0.1");
        Assert.Contains("40000", Engine.guiLabels);
        Program.Start(prefsFile);
        Assert.Equal(40000, PlayerData.money);
    }

    [Fact]
    public void RaceStartSetsUpThePlayerCarAndTheRivals()
    {
        PlayerPrefs.SetInt("SpeedsterSpeedLevel", 1);
        Open("Level01");
        Assert.Equal("Speedster", Player.carName);
        Assert.Equal(200 / 3.6f, Player.getCarControllInput.topSpeedLimit, 3);
        Assert.True(Race.GetCarCamera().overrideFieldOfView && Race.GetCarCamera().overrideCollisionCorrection);
        Assert.Equal(Player.transform.position + Vector3.up * 2, Get<ReflectionProbe>("ReflectionProbe").transform.position);
        Assert.False(Get<IRDSCarGUI>("Main Camera").enabled);
        foreach (string name in new[] { "Rival1", "Rival2", "Rival3" })
        {
            Car rival = Get<Car>(name);
            Assert.False(rival.carInterior.activeSelf);
            Assert.Contains(rival.carBodyRender.material.GetColor("_Color"), rival.carColors);
            Assert.InRange(rival.getCarControllInput.topSpeedLimit, 160 / 3.6f, 200 / 3.6f);
        }
        Assert.Null(Engine.Find("GameUI"));
        Run("wait 3");
        Assert.NotNull(Engine.Find("GameUI"));
    }

    [Fact]
    public void HudShowsLapTimeOrderPositionSpeedNitroAndTheGapAhead()
    {
        Open("Level01");
        Run("wait 10");
        float speed = Player.getCarControllInput.GetCarSpeed();
        Assert.Equal("0", Text("LapLabel"));
        Assert.Equal("/2LAP", Text("AllLapLabel"));
        Assert.Equal(Race.GetCurrentCarTotalTimeString(), Text("LapTimeLabel"));
        Assert.Equal("[ffc000]You", Text("Rank1"));
        Assert.StartsWith("[ffffff]", Text("Rank2"));
        Assert.Equal("1", Text("CurRankLabel"));
        Assert.Equal("/4POS.", Text("AllRankLabel"));
        Assert.Equal((int)(speed * 3.6f) + " km/h", Text("SpeedLabel"));
        Assert.Equal(speed / 70, Get<UISlider>("SpeedBar").value);
        Assert.Equal(Player.curN2OValue, Get<UISprite>("N2OLeftBar").fillAmount);
        Assert.Equal(Player.curN2OValue, Get<UISprite>("N2ORightBar").fillAmount);

        Open("Level01");
        Run("wait 3.1", "press BrakeButton", "wait 1", "release BrakeButton", "wait 0.1");
        Assert.Equal("4", Text("CurRankLabel"));
        Assert.InRange(int.Parse(Text("BeforeAIDistance").TrimEnd('m')), 1, 49);
        Run("press BrakeButton", "wait 8");
        Assert.Null(Engine.Find("BeforeAIDistance"));
    }

    [Fact]
    public void ButtonsBrakeSteerBoostAndRespawnTheCar()
    {
        Open("Level01");
        Run("wait 8", "click N2OButton", "wait 1");
        Assert.True(Player.isUseN2O && Player.n2oParticle.isPlaying && Get<MotionBlur>("Main Camera").enabled);
        Assert.True(Camera.main.fieldOfView > 60);
        Assert.True(Get<AudioSource>("nos_acc").isPlaying);
        Run("press BrakeButton", "wait 0.1");
        float speed = Player.getCarControllInput.GetCarSpeed();
        Run("wait 0.5", "release BrakeButton");
        Assert.True(Player.getCarControllInput.GetCarSpeed() < speed);
        Assert.False(Player.isUseN2O || Get<MotionBlur>("Main Camera").enabled || Player.n2oParticle.isPlaying);
        Assert.False(Get<AudioSource>("nos_acc").isPlaying);

        Run("press LeftButton", "wait 0.3", "release LeftButton");
        float turned = Player.transform.eulerAngles.y;
        Run("wait 0.3");
        Assert.True(turned < -10);
        Assert.Equal(turned, Player.transform.eulerAngles.y);

        int waypoint = Player.carControllerAI.GetCurrentWaypoint();
        Assert.True(waypoint > 6);
        Run("click RespawnButton");
        Assert.Equal(waypoint - 6, Player.carControllerAI.GetCurrentWaypoint());
    }

    [Fact]
    public void DrivingTheWrongWayForASecondRespawnsTheCar()
    {
        Open("Level01");
        Run("wait 14", "press LeftButton", "wait 1.6", "release LeftButton");
        Assert.True(Player.isWrongWay);
        Assert.NotNull(Engine.Find("WrongWay"));
        int waypoint = Player.carControllerAI.GetCurrentWaypoint();
        Run("wait 1.2");
        Assert.False(Player.isWrongWay || Player.carControllerAI.GetWrongWay());
        Assert.Null(Engine.Find("WrongWay"));
        Assert.Equal(waypoint - 6, Player.carControllerAI.GetCurrentWaypoint());
    }

    [Fact]
    public void CoinPaysOnceAndTheNitroBottleComesBack()
    {
        Open("Level01");
        Run("wait 1");
        Assert.True(Engine.Find("GoldCoinModel").transform.eulerAngles.y > 0);
        Run("wait 6.5");
        Assert.Equal(100, PlayerData.money);
        Assert.Equal(100, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal("+100", Text("AddGold"));
        Assert.True(Get<AudioSource>("coin").isPlaying);
        Assert.Null(Engine.Find("GoldCoinModel"));

        float before = Player.curN2O;
        Run("wait 0.8");
        Assert.True(Player.curN2O - before > 30);
        Assert.Null(Engine.Find("N2OBottleModel"));
        Run("wait 3");
        Assert.NotNull(Engine.Find("N2OBottleModel"));
        Assert.Equal(100, PlayerData.money);
    }

    [Fact]
    public void PauseStopsTimeAndItsMenuContinuesRestartsOrLeaves()
    {
        Open("Level01");
        Run("wait 5", "click PauseButton");
        float time = Race.GetCurrentCarTotalTime();
        Run("wait 1");
        Assert.Equal(time, Race.GetCurrentCarTotalTime());
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Count("ShowInterstitial"));
        Assert.NotNull(Engine.Find("MenuButton"));
        Run("click ContinueButton", "wait 1");
        Assert.True(Race.GetCurrentCarTotalTime() > time);
        Assert.NotNull(Engine.Find("GameUI"));

        Run("click PauseButton", "click RestartButton", "wait 4");
        Assert.InRange(Race.GetCurrentCarTotalTime(), 0.5f, 1.5f);
        Assert.True(Player.getCarControllInput.GetCarSpeed() > 0);

        Run("click PauseButton", "click MenuButton");
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WinningShowsTheResultsPaysAndOpensTheNextLevel()
    {
        RaceWith("Level01", 30, 30, 30);
        Assert.Equal("You Win", Text("WinOrLoseLabel"));
        Assert.Equal("[1eff00]1ST\n[ffffff]2ND\n[ffffff]3RD\n[ffffff]4TH", Text("RankingLabel"));
        Assert.StartsWith("[1eff00]You\n[ffffff]", Text("DriverLabel"));
        Assert.NotNull(Engine.Find("Star3"));
        Assert.Equal("+600", Text("RewardLabel"));
        Assert.Equal(600, PlayerData.money);
        Assert.Equal(600, PlayerPrefs.GetInt("PlayerMoney"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level01Star"));
        Run("click OKButton");
        Assert.Equal("Garage", Application.loadedLevelName);
        Run("click PlayButton");
        Assert.Equal("Level02", Application.loadedLevelName);
    }

    [Fact]
    public void MiniMapPutsOneIconPerDriverAtItsScaledPosition()
    {
        Open("Level01");
        Run("wait 8");
        GameUI_MiniMapUI map = Get<GameUI_MiniMapUI>("MiniMap");
        var icons = new List<UITexture>();
        foreach (Transform icon in map.transform) icons.Add(icon.GetComponent<UITexture>());
        Assert.Equal(4, icons.Count);
        foreach (IRDSCarControllerAI car in Race.GetAllDrivers())
        {
            Vector3 at = new Vector3(256 * car.transform.position.x / 1024, 256 * car.transform.position.z / 1024, 0);
            Assert.Contains(icons, icon => icon.transform.localPosition.Equals(at)
                && icon.mainTexture == (car.IsPlayer ? map.playerIcon : map.aiIcon) && icon.width == (car.IsPlayer ? 24 : 16));
        }
    }

    [Fact]
    public void LensFlareFacesTheFlareLayerHidesBehindCollidersAndNeedsTheLayer()
    {
        Open("Level01");
        GameObject flare = Engine.Find("LensFlare");
        Assert.NotEqual(0, flare.transform.eulerAngles.y);
        Assert.True(flare.GetComponent<MeshRenderer>().enabled);
        Engine.Find("Crate").transform.position = (flare.transform.position + Camera.main.transform.position) * 0.5f;
        Run("wait 0.03");
        Assert.False(flare.GetComponent<MeshRenderer>().enabled);

        Engine.Load("Level01");
        Camera.main.GetComponent<FlareLayer>().enabled = false;
        Run("wait 0.03");
        Assert.Null(Engine.Find("LensFlare"));
    }

    [Fact]
    public void HittingTheCrateSparksAboveTheContactForATenthOfASecond()
    {
        Open("Level01");
        ParticleSystem sparks = null;
        for (int i = 0; i < 600 && sparks == null; i++)
        {
            Run("wait 0.03");
            foreach (Transform child in Player.transform)
                if (child.name == "Sparks" && child.GetComponent<ParticleSystem>().isPlaying) sparks = child.GetComponent<ParticleSystem>();
        }
        Assert.Equal(0.3f, sparks.transform.position.y, 4);
        Assert.InRange(sparks.transform.position.z, 258f, 262f);
        Run("wait 0.15");
        Assert.False(sparks.isPlaying);
    }

    [Fact]
    public void MusicLoopsAndReplacesTheOldOneWhileSoundsPlayOnTheirOwn()
    {
        AudionObject menuMusic = AudionManger.inter.musiceObj;
        AudionObject music = AudionManger.inter.Play("Sidewinder", true);
        AudionObject coin = AudionManger.inter.Play("coin");
        Assert.False(menuMusic.audionSource.isPlaying);
        Assert.Same(music, AudionManger.inter.musiceObj);
        Assert.True(music.audionSource.isPlaying && music.audionSource.loop);
        Assert.True(coin.audionSource.isPlaying && !coin.audionSource.loop);
        Assert.Equal("coin", coin.audionSource.clip.name);
        Assert.NotNull(AudionManger.inter.Play("no such sound"));
    }

    [Fact]
    public void CarMangerListsEachCarOnceByTypeAndSkipsNull()
    {
        CarManger manger = new GameObject().AddComponent<CarManger>();
        Car car = new GameObject().AddComponent<Car>(), other = new GameObject().AddComponent<Car>(), obstacle = new GameObject().AddComponent<Car>();
        obstacle.carType = Car.CarType.Obstacle;
        manger.AddCar(car);
        manger.AddCar(car);
        manger.AddCar(obstacle);
        Assert.Equal(1, manger.playerCarCount);
        Assert.Same(obstacle, manger.GetCar(0, Car.CarType.Obstacle));
        Assert.Null(manger.GetCar(1, Car.CarType.Player));
        manger.RemoveCar(car);
        Assert.Equal(0, manger.playerCarCount);
        manger.Replace(new List<Car> { other, null, other, car });
        Assert.Equal(2, manger.playerCarCount);
        Assert.Equal(0, manger.obstacleCarCount);
        Assert.Same(car, manger.GetCar(1, Car.CarType.Player));
    }

    [Fact]
    public void CarLevelsAndPurchaseAreKeptByNameAndUpgradesStopAtTheTop()
    {
        Car car = new GameObject().AddComponent<Car>();
        car.carName = "Test";
        CarLevelData data = car.carLevelData;
        for (int i = 0; i < 3; i++)
        {
            data.AddSpeedLevel();
            data.AddAccLevel();
            data.AddN2OLevel();
        }
        data.RemoveLastSpeedLevel();
        data.RemoveLastAccLevel();
        data.RemoveLastN2OLevel();
        Assert.Same(data.speedLevels[1], data.nextSpeedLevelData);
        for (int i = 0; i < 3; i++)
        {
            data.UpdataSpeedLevel();
            data.UpdataAccLevel();
            data.UpdataN2OLevel();
        }
        Assert.True(data.speedIsMax && data.accIsMax && data.n2oIsMax);
        Assert.Same(data.speedLevels[1], data.curSpeedLevelData);
        Assert.Same(data.accLevels[1], data.curAccLevelData);
        Assert.Same(data.n2oLevels[1], data.curN2OLevelData);
        Assert.Null(data.nextSpeedLevelData ?? data.nextAccLevelData ?? data.nextN2OLevelData);
        car.SaveLevelData();
        car.ToBuy();

        Car saved = new GameObject().AddComponent<Car>(), fresh = new GameObject().AddComponent<Car>();
        saved.carName = "Test";
        fresh.carName = "New";
        saved.LoadData();
        fresh.LoadData();
        Assert.True(saved.isPurchased);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { saved.carLevelData.curSpeedLevel, saved.carLevelData.curAccLevel, saved.carLevelData.curN2OLevel });
        Assert.False(fresh.isPurchased);
        Assert.Equal(0, fresh.carLevelData.curSpeedLevel);

        Color red = new Color(1, 0, 0, 1), blue = new Color(0, 0, 1, 1);
        car.carBodyRender = new GameObject().AddComponent<MeshRenderer>();
        car.carBodyRender.sharedMaterial = new Material();
        car.SetColor(red);
        Assert.Equal(red, car.carBodyRender.sharedMaterial.GetColor("_Color"));
        car.carColors.Add(blue);
        car.SetRandomColor();
        Assert.Equal(blue, car.carBodyRender.material.GetColor("_Color"));
    }

    [Fact]
    public void MoneyNeverGoesBelowZeroAndIsSaved()
    {
        PlayerData.money = 50;
        PlayerData.money -= 80;
        Assert.Equal(0, PlayerData.money);
        PlayerData.money = 30;
        PlayerData.Sava();
        PlayerData.money = 0;
        PlayerData.Load();
        Assert.Equal(30, PlayerData.money);
    }

    [Fact]
    public void TimeStringPadsHoursMinutesAndSeconds()
    {
        Assert.Equal("00:09:58", Cyvotor_GameTool.TimeString(598));
        Assert.Equal("01:00:05", Cyvotor_GameTool.TimeString(3605));
        Assert.Equal("12:34:56", Cyvotor_GameTool.TimeString(45296));
    }
}
