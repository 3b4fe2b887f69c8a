// What the game's scene files and Resources would hold: the objects and the field values that the
// scripts read. Nothing here does the scripts' work.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    /// <summary>
    /// Every car body gets this one Material instance as its sharedMaterial.
    /// </summary>
    static Material carPaint = new Material();

    public static void Register()
    {
        // Each entry is a builder that Engine.Load calls by name. Init holds only the InitGame
        // object.
        Engine.scenes["Init"] = () => Obj("InitGame").AddComponent<InitGame>();
        Engine.scenes["Start"] = Start;
        Engine.scenes["Garage"] = Garage;
        // Each race names the next level: Level01 leads to Level02 and Level02 to Level03. Level03
        // names "", so the chain ends there.
        Engine.scenes["Level01"] = () => Race(GameLevelType.RankingRound, GameLevelDifficulty.Simple, "Level02");
        Engine.scenes["Level02"] = () => Race(GameLevelType.Sprint, GameLevelDifficulty.Normal, "Level03");
        Engine.scenes["Level03"] = () => Race(GameLevelType.TimeTrial, GameLevelDifficulty.Medium, "");

        // Each clip is stored under its own name, which is the name AudionManger passes to
        // Resources.Load.
        foreach (string sound in new[] { "Timewarp_No_Voice", "Sidewinder", "nos_acc", "nos_button", "coin", "pickup_nos_2" })
            Engine.resources[sound] = new AudioClip { name = sound };

        // A prefab is an inactive object kept across scene loads.
        GameObject prefab = Obj("CarManger", active: false);
        // Since the prefab is inactive, its two cars are inactive in the hierarchy even though
        // each car object is active itself.
        Object.DontDestroyOnLoad(prefab);
        CarManger carManger = prefab.AddComponent<CarManger>();
        // MakeCar parents each car under the prefab, so the cars travel with it across loads.
        carManger.AddCar(MakeCar("Speedster", prefab));
        carManger.AddCar(MakeCar("Thunder", prefab));
        Engine.resources["CarManger"] = prefab;
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y, z are taken relative to the parent; without
    /// a parent they are world coordinates. For example, Crate stands at (100, 0, 260).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// The new child object carries only T besides its transform.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Add<UILabel>(name, parent);
        label.text = text;
        return label;
    }

    static UIEventListener Button(string name, GameObject parent, bool tweened = false)
    {
        UIEventListener button = Add<UIEventListener>(name, parent);
        // Only the pause panel's buttons ask for a tween.
        if (tweened) button.gameObject.AddComponent<TweenPosition>();
        return button;
    }

    static void Start()
    {
        StartUI startUI = Obj("StartUI").AddComponent<StartUI>();
        startUI.PlayButton = Button("PlayButton", startUI.gameObject);
        // The panel starts inactive, so it and its label stay out of "show" until a script
        // activates the panel.
        startUI.loadUI = Obj("LoadingPanel", startUI.gameObject, active: false);
        Label("LoadingLabel", startUI.loadUI, "Loading...");
        Obj("TestDemo").AddComponent<TestDemo>();
    }

    static void Garage()
    {
        GarageUI garageUI = Obj("GarageUI").AddComponent<GarageUI>();
        garageUI.goldLabel = Label("GoldLabel", garageUI.gameObject);
        garageUI.carName = Label("CarNameLabel", garageUI.gameObject);
        garageUI.bottomMainUI = Add<GarageUI_BottomMainUI>("BottomMainUI", garageUI.gameObject);
        garageUI.bottomMainUI.playButton = Button("PlayButton", garageUI.bottomMainUI.gameObject);
        // The garage play button opens the last of these whose "IsOpen" pref is "True", and
        // Level01 when none is.
        garageUI.bottomMainUI.levelNames = new[] { "Level01", "Level02", "Level03" };
        // This car is built at the scene root, apart from the two cars in the CarManger prefab.
        garageUI.bottomMainUI.curCar = MakeCar("Speedster", null);
        Obj("TestDemo").AddComponent<TestDemo>();
    }

    // A car with its level tables, colours, interior, body and particles.
    static Car MakeCar(string name, GameObject parent)
    {
        GameObject carObj = Obj(name, parent);
        carObj.tag = "Player";
        Car car = carObj.AddComponent<Car>();
        car.carName = name;
        car.carType = Car.CarType.Player;
        // Each table gets three levels, here speeds of 180, 200 and 220, each priced at 5000.
        Levels(car.carLevelData.speedLevels, 180, 200, 220);
        Levels(car.carLevelData.accLevels, 8, 9, 10);
        Levels(car.carLevelData.n2oLevels, 10, 15, 20);
        // The three paint choices are red, blue and yellow.
        car.carColors.AddRange(new[] { new Color(1, 0, 0, 1), new Color(0, 0.4f, 1, 1), new Color(1, 0.8f, 0, 1) });
        car.carInterior = Obj("Interior", carObj);
        car.carBodyRender = Add<MeshRenderer>("Body", carObj);
        car.carBodyRender.sharedMaterial = carPaint;
        car.sparkParticle = Add<ParticleSystem>("Sparks", carObj);
        car.n2oParticle = Add<ParticleSystem>("N2OFlame", carObj);
        return car;
    }

    static void Levels(List<CarLevelData.UpdataLevelData> levels, params float[] values)
    {
        foreach (float value in values)
            levels.Add(new CarLevelData.UpdataLevelData { dataValue = value, updataPrice = 5000 });
    }

    /// <summary>
    /// A race car is a full MakeCar car at the scene root, plus the controller, input, setup,
    /// physics body and a 2 × 1.5 × 4 box.
    /// </summary>
    static void RaceCar(string name, string driver, bool isPlayer)
    {
        GameObject carObj = MakeCar(name, null).gameObject;
        IRDSCarControllerAI ai = carObj.AddComponent<IRDSCarControllerAI>();
        ai.driverName = driver;
        ai.IsPlayer = isPlayer;
        carObj.AddComponent<IRDSCarControllInput>();
        carObj.AddComponent<IRDSCarSetup>();
        carObj.AddComponent<Rigidbody>();
        carObj.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
    }

    static GameLevelStarData Star(int targetRanking, int winDistance, int gameTime, int rewardMoney) =>
        new GameLevelStarData { targetRanking = targetRanking, winDistance = winDistance, gameTime = gameTime, rewardMoney = rewardMoney };

    static Props Pickup(string name, PropsType type, float z)
    {
        // Each pickup is at the scene root in the player's lane, x = 100, at the given z.
        Props props = Obj(name, null, 100, 0, z).AddComponent<Props>();
        props.type = type;
        BoxCollider box = props.gameObject.AddComponent<BoxCollider>();
        // A trigger lets a car pass through the pickup, unlike the crate's box, which is not a
        // trigger.
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        props.renderObject = Obj(name + "Model", props.gameObject);
        props.renderObject.AddComponent<MeshRenderer>();
        props.hitParticle = Add<ParticleSystem>(name + "Hit", props.gameObject);
        return props;
    }

    static void Race(GameLevelType type, GameLevelDifficulty difficulty, string nextLevel)
    {
        // A 900 m square with a waypoint every 25 m; the player's lane runs along x = 100 first.
        IRDSWPManager track = Obj("Track").AddComponent<IRDSWPManager>();
        // Each of the four sides takes 9 steps of 25 m, which is 225 m a side and 36 waypoints.
        // After the last step the point is back at (100, 0, 100), and the track wraps from the
        // last waypoint, (125, 0, 100), to the first.
        Vector3 point = new Vector3(100, 0, 100);
        foreach (Vector3 side in new[] { new Vector3(0, 0, 25), new Vector3(25, 0, 0), new Vector3(0, 0, -25), new Vector3(-25, 0, 0) })
            for (int i = 0; i < 9; i++)
            {
                track.waypoints.Add(point);
                point = point + side;
            }
        // Two laps of the 900 m loop make an 1800 m race.
        Obj("RaceStatistics").AddComponent<IRDSStatistics>().totalLaps = 2;
        // The player's car is made first; IRDSCarControllerAI.Awake puts each car 3 m further to
        // the side than the cars already listed.
        RaceCar("Speedster", "You", true);
        RaceCar("Rival1", "Max", false);
        RaceCar("Rival2", "Leo", false);
        RaceCar("Rival3", "Kai", false);

        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<IRDSCarCamera>();
        cam.AddComponent<IRDSCarGUI>();
        // Motion blur starts switched off.
        cam.AddComponent<MotionBlur>().enabled = false;
        cam.AddComponent<FlareLayer>();
        Obj("ReflectionProbe").AddComponent<ReflectionProbe>();
        Obj("GameManger").AddComponent<RealRacingGameManger>();
        GameLevel level = Obj("GameLevel").AddComponent<GameLevel>();
        level.levelType = type;
        level.levelDifficulty = difficulty;
        level.nextLevelName = nextLevel;
        // Index 0 is star1Data: rank 3 within 50 and a reward of 200. Each higher star asks a
        // better rank and a shorter time and pays more.
        level.starDatas = new[] { Star(3, 0, 50, 200), Star(2, 30, 40, 400), Star(1, 60, 35, 600) };

        GameObject ui = Obj("UI Root");
        GameObject uiCamera = Obj("UICamera", ui);
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();

        GameUI gameUI = Add<GameUI>("GameUI", ui);
        GameObject hud = gameUI.gameObject;
        gameUI.lapLabel = Label("LapLabel", hud);
        gameUI.allLapLabel = Label("AllLapLabel", hud);
        gameUI.lapTimeLabel = Label("LapTimeLabel", hud);
        // There is one rank label for each of the four race cars.
        gameUI.rankLabel = new[] { Label("Rank1", hud), Label("Rank2", hud), Label("Rank3", hud), Label("Rank4", hud) };
        gameUI.curCarRankLabel = Label("CurRankLabel", hud);
        gameUI.allCarRankLabel = Label("AllRankLabel", hud);
        gameUI.carSpeedLabel = Label("SpeedLabel", hud);
        gameUI.carSpeedBar = Add<UISlider>("SpeedBar", hud);
        gameUI.addGold = Label("AddGold", hud);
        gameUI.addGold.gameObject.AddComponent<TweenPosition>();
        gameUI.addGold.gameObject.AddComponent<TweenAlpha>();
        gameUI.n2oRightBar = Add<UISprite>("N2ORightBar", hud);
        gameUI.n2oLeftBar = Add<UISprite>("N2OLeftBar", hud);
        // The warning starts hidden until a script activates it.
        gameUI.wrongWay = Label("WrongWay", hud, "WRONG WAY").gameObject;
        gameUI.wrongWay.SetActive(false);
        gameUI.pauseButton = Button("PauseButton", hud);
        gameUI.cameraButton = Button("CameraButton", hud);
        gameUI.brakeButton = Button("BrakeButton", hud);
        gameUI.n2oButton = Button("N2OButton", hud);
        gameUI.leftMoveButton = Button("LeftButton", hud);
        gameUI.rightMoveButton = Button("RightButton", hud);
        gameUI.respawnButton = Button("RespawnButton", hud);
        GameUI_MiniMapUI miniMap = Add<GameUI_MiniMapUI>("MiniMap", hud);
        miniMap.miniMapTexture = miniMap.gameObject.AddComponent<UITexture>();
        miniMap.playerIcon = new Texture { name = "PlayerIcon" };
        miniMap.playerIconSize = 24;
        miniMap.aiIcon = new Texture { name = "AIIcon" };
        miniMap.aiIconSize = 16;

        GameUI_PuaseUI pause = Add<GameUI_PuaseUI>("PausePanel", ui);
        pause.continueButton = Button("ContinueButton", pause.gameObject, true);
        pause.restartButton = Button("RestartButton", pause.gameObject, true);
        pause.menuButton = Button("MenuButton", pause.gameObject, true);

        GameOverUI gameOver = Add<GameOverUI>("GameOverPanel", ui);
        GameObject results = gameOver.gameObject;
        gameOver.winOrLoseLabel = Label("WinOrLoseLabel", results);
        gameOver.rankingLabel = Label("RankingLabel", results);
        gameOver.driverLabel = Label("DriverLabel", results);
        gameOver.rewardLabel = Label("RewardLabel", results);
        gameOver.stars = new[] { Add<TweenScale>("Star1", results), Add<TweenScale>("Star2", results), Add<TweenScale>("Star3", results) };
        foreach (TweenScale star in gameOver.stars) star.gameObject.AddComponent<TweenAlpha>();
        gameOver.okButton = Button("OKButton", results);

        HUDRoot hudRoot = Add<HUDRoot>("HUDRoot", ui);
        // ShowHUD picks a template by its index in this list, so template 0 and template 1 must
        // keep this order. Both stay inactive.
        for (int i = 0; i < 2; i++)
        {
            GameObject template = Label("HUDTemplate" + i, hudRoot.gameObject).gameObject;
            template.AddComponent<Cyvotor_UIFollowObject>();
            template.SetActive(false);
            hudRoot.templates.Add(template);
        }

        // A coin, an N2O bottle and a crate in the player's lane, and a lens flare in the sky.
        Pickup("GoldCoin", PropsType.Gold, 160).renderObject.AddComponent<RotateObject>();
        // Along the first side from z = 100, the coin is 60 m out, the bottle 100 m and the crate
        // 160 m.
        Pickup("N2OBottle", PropsType.N2O, 200);
        Obj("Crate", null, 100, 0, 260).AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
        // The flare stands far off, high above the track, and has a renderer.
        GameObject flare = Obj("LensFlare", null, 400, 300, 900);
        flare.AddComponent<Cyvotor_LensFlare>();
        flare.AddComponent<MeshRenderer>();
    }
}
