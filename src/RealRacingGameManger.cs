/*
 * Runs a race from setup to result. Start hooks the IRDS race-start and lap events, and Update
 * keeps calling LoadPlayerCar until Car.mainCar exists. That step publishes the car camera, marks
 * the player car, hooks its race-end event and tunes every AI rival to the level difficulty. When
 * the player's race ends, onRaceEnd works out stars and win or loss for the level type, records
 * progress, pays money and opens GameOverUI.
 */
using UnityEngine;

public class RealRacingGameManger : MonoBehaviour
{
    IRDSStatistics statistics;
    IRDSWPManager wpManager;

    GameLevel gameLevel;

    public static Camera carCamera;

    // Use this for initialization
    void Start()
    {
        statistics = IRDSStatistics.mainInstance;
        wpManager = FindObjectOfType<IRDSWPManager>();

        gameLevel = GameLevel.curLevelData;

        statistics.onRaceStart += StartRace;
        statistics.onCurrentCarLapCompleted += CarLapCompleted;
        // Switches the IRDS statistics GUI off; the HUD here is GameUI.
        statistics.deactivateGUI();
    }

    void LoadPlayerCar()
    {
        IRDSCarControllerAI carControllerAI = IRDSStatistics.GetCurrentCar();

        if (carControllerAI != null)
        {
            statistics.GetCarCamera().overrideFieldOfView = true;
            statistics.GetCarCamera().overrideCollisionCorrection = true;
            // carCamera is static and is read by Cyvotor_UIFollowObject to project world points.
            carCamera = statistics.GetCarCamera().GetComponent<Camera>();

            carControllerAI.GetComponent<Car>().SetPlayer();



            Car.mainCar.carControllerAI.onRaceEnd += onRaceEnd;
            // Moves the scene's reflection probe onto the player car, two units above its origin,
            // so it follows the car.
            GameObject newProbe = FindObjectOfType<ReflectionProbe>().gameObject;
            newProbe.transform.parent = carControllerAI.transform;
            newProbe.transform.localPosition = Vector3.up * 2;

            Debug.Log(carControllerAI.name);
            Car.mainCar.LoadData();
            Car.mainCar.SetCarData();

            IRDSCarControllerAI[] allCar = statistics.GetAllDrivers();
            for (int i = 0; i < allCar.Length; i++)
            {
                Car otherCar = allCar[i].GetComponent<Car>();

                if (Car.mainCar != otherCar)
                {
                    otherCar.HideCarInterior();
                    otherCar.SetRandomColor();

                    // AI top speed is drawn from a range around the player's current speed level
                    // value, then divided by 3.6. For a value of 200 on Normal, it falls between
                    // 200/3.6 ≈ 55.6 and 280/3.6 ≈ 77.8. Harder levels raise both the speed and
                    // cornering ranges.
                    float maxSpeed = Car.mainCar.carLevelData.curSpeedLevelData.dataValue;
                    switch (GameLevel.curLevelData.levelDifficulty)
                    {
                        case GameLevelDifficulty.Simple:
                            otherCar.getCarControllInput.topSpeedLimit = Random.Range(maxSpeed - 40, maxSpeed) / 3.6f;
                            otherCar.carControllerAI.SetCorneringSpeedFactor(Random.Range(0.5f, 0.7f));
                            break;
                        case GameLevelDifficulty.Normal:
                            otherCar.getCarControllInput.topSpeedLimit = Random.Range(maxSpeed + 0, maxSpeed + 80) / 3.6f;
                            otherCar.carControllerAI.SetCorneringSpeedFactor(Random.Range(0.7f, 1.2f));
                            break;
                        case GameLevelDifficulty.Medium:
                            otherCar.getCarControllInput.topSpeedLimit = Random.Range(maxSpeed + 80, maxSpeed + 120) / 3.6f;
                            otherCar.carControllerAI.SetCorneringSpeedFactor(Random.Range(1.2f, 1.6f));
                            break;
                        case GameLevelDifficulty.Difficult:
                            otherCar.getCarControllInput.topSpeedLimit = Random.Range(maxSpeed + 120, maxSpeed + 180) / 3.6f;
                            otherCar.carControllerAI.SetCorneringSpeedFactor(Random.Range(1.6f, 2.2f));
                            break;
                    }

                    
                }
            }
        }
        else
        {
            Debug.LogWarning("PlayerCar is null!");
        }
    }

    // Update is called once per frame
    void Update()
    {

        // This retries every frame, since the IRDS current car can still be null.
        if (Car.mainCar == null)
        {
            LoadPlayerCar();
        }

        if (Car.mainCar == null)
        {
            return;
        }

        if (gameLevel == null)
        {
            return;
        }

        switch (gameLevel.levelType)
        {
            case GameLevelType.RankingRound:
                break;
            case GameLevelType.Sprint:
                break;
            case GameLevelType.TimeTrial:
                break;
        }
    }

    void CarLapCompleted(int curLap)
    {
    }

    void StartRace()
    {
        // Race start is when the HUD, which GameUI.Start hid, appears.
        GameUI.Show();
        Debug.Log("StartRace");
    }

    void onRaceEnd()
    {
        IRDSCarControllerAI[] allCar = statistics.GetAllDrivers();
        string[] driverName = new string[allCar.Length];

        //Stop the player car
        Car.mainCar.enabled = false;
        // Names are taken in the order IRDS returns its drivers.
        for (int i = 0; i < allCar.Length; i++)
        {
            driverName[i] = allCar[i].GetDriverName();
       
        }

        // ranking is the player's 1-based race position.
        int ranking = statistics.GetCurrentCarPosition();



        int star = 0;
        bool winOrLose = false;
        switch (gameLevel.levelType)
        {
            case GameLevelType.RankingRound:
                // Stars count up through starDatas and stop at the first threshold missed. With
                // target rankings 5, 3, 1 and a 2nd-place finish, star is 2. Winning needs a
                // top-three place, whatever the stars.
                for (int i = 0; i < gameLevel.starDatas.Length; i++)
                {
                    if (ranking <= gameLevel.starDatas[i].targetRanking)
                    {
                        star = i + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                winOrLose = ranking <= 3 ? true : false;
                break;
            case GameLevelType.Sprint:

                #region Sprint winOrLose
                // The driver list runs in race order, so the first rival in it is the nearest one
                // behind a winner.
                float carDis = 0;
                for (int i = 0; i < allCar.Length; i++)
                {
                    if (allCar[i] != Car.mainCar.carControllerAI)
                    {
                        carDis = GetCarDistance(allCar[i], Car.mainCar.carControllerAI);
                        break;
                    }
                }

                // Only first place can win or earn stars; stars then depend on the gap to that
                // rival reaching each winDistance in turn.
                if (ranking == 1)
                {
                    Debug.Log("You Win:Dis is " + carDis);
                    for (int i = 0; i < gameLevel.starDatas.Length; i++)
                    {
                        if (carDis >= gameLevel.starDatas[i].winDistance)
                        {
                            star = i + 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                    winOrLose = true;
                }
                Debug.Log(carDis + winOrLose.ToString());
                #endregion
                break;
            case GameLevelType.TimeTrial:
                float gameTime = statistics.GetCurrentCarTotalTime();

                // The same counting runs against each star's gameTime, and winning needs a total
                // time within star 1's limit.
                for (int i = 0; i < gameLevel.starDatas.Length; i++)
                {
                    if (gameTime <= gameLevel.starDatas[i].gameTime)
                    {
                        star = i + 1;

                    }
                    else
                    {
                        break;
                    }
                }

                winOrLose = gameTime <= gameLevel.star1Data.gameTime ? true : false;
                break;
        }

        // Stars and the next level are recorded only on a win.
        if (winOrLose)
        {
            gameLevel.SetStar(star);
            gameLevel.OpenNextLevel();
        }


        //Add money
        int addMoney = 0;
        // Money follows the star count even when the race is lost; zero stars pays nothing.
        switch (star)
        {
            case 1:
                addMoney = gameLevel.star1Data.rewardMoney;
                break;
            case 2:
                addMoney = gameLevel.star2Data.rewardMoney;
                break;
            case 3:
                addMoney = gameLevel.star3Data.rewardMoney;
                break;
        }
        PlayerData.money += addMoney;
        PlayerData.Sava();

        //Show UI
        GameOverUI.Show(driverName, ranking, star, addMoney, winOrLose);
    }

    #region **

    /// <summary>
    /// Each car's progress is its absolute GetPosition minus 900 for each lap after the first, and
    /// the result is the absolute difference cut to an int. Positions 1500 and 1450, both on lap 2,
    /// give 600 and 550, so the distance is 50.
    /// </summary>
    public static int GetCarDistance(IRDSCarControllerAI car01, IRDSCarControllerAI car02)
    {
        float car01Distance = Mathf.Abs(car01.GetPosition()) - (car01.GetLap() - 1) * 900;
        float car02Distance = Mathf.Abs(car02.GetPosition()) - (car02.GetLap() - 1) * 900;
        return (int)Mathf.Abs(car01Distance - car02Distance);
    }

    #endregion
}
