/*
 * Drives the in-race HUD and touch controls. Awake registers the static instance, and Start wires
 * the buttons to the main car and the lap event, then hides the panel until RealRacingGameManger
 * calls Show at race start. Update refreshes the lap, standings, time, speed, N2O and wrong-way
 * display from Car.mainCar and IRDSStatistics. The pause button hands over to GameUI_PuaseUI,
 * whose continue button calls Show again.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    static GameUI inter;

    public UILabel lapLabel;
    public UILabel allLapLabel;

    public UILabel lapTimeLabel;
    public UILabel[] rankLabel;

    public UILabel curCarRankLabel;
    public UILabel allCarRankLabel;

    public UILabel carSpeedLabel;
    public UISlider carSpeedBar;

    public UILabel addGold;

    public UISprite n2oRightBar;
    public UISprite n2oLeftBar;

    public GameObject wrongWay;

    IRDSStatistics statistics;
    int curLap;

    static IRDSCarGUI irdsCarGUI;
    public UIEventListener pauseButton;
    public UIEventListener cameraButton;
    public UIEventListener brakeButton;
    public UIEventListener n2oButton;
    public UIEventListener leftMoveButton;
    public UIEventListener rightMoveButton;
    public UIEventListener respawnButton;

    void Awake()
    {
        inter = this;
        irdsCarGUI = Camera.main.GetComponent<IRDSCarGUI>();

        ADManger.Show();
    }

    void Start()
    {
        statistics = IRDSStatistics.mainInstance;
        statistics.onCurrentCarLapCompleted += OnLapCom;
        pauseButton.onClick += pauseButton_OnClick;
        cameraButton.onClick += cameraButton_OnClick;
        brakeButton.onPress += brakeButton_OnPress;
        n2oButton.onClick += n2oButton_OnClick;
        leftMoveButton.onPress += leftMoveButton_OnPress;
        rightMoveButton.onPress += rightMoveButton_OnPress;
        respawnButton.onClick += respawnButton_OnClick;
        Hide();

        AudionManger.inter.Play("Sidewinder", true);
        AudionManger.inter.musiceObj.audionSource.volume = 0.7f;

        for (int i = 0; i < rankLabel.Length; i++)
        {
            rankLabel[i].gameObject.SetActive(false);
        }

        // Alpha 0 keeps the gold popup invisible until ShowAddGold replays its tweens.
        addGold.color = new Color(1, 1, 1, 0);
    }

    void Update()
    {

        // There is nothing to show until the player car has been set up.
        if (Car.mainCar == null)
        {
            return;
        }

        lapLabel.text = curLap.ToString();
        allLapLabel.text = "/" + IRDSStatistics.GetTotalLaps() + "LAP";
        IRDSCarControllerAI[] allDrivers = statistics.GetAllDrivers();
        // rankLabel is indexed by driver slot, so it needs at least as many labels as there are
        // drivers; the slot whose number equals the player's position is highlighted.
        for (int i = 0; i < allDrivers.Length; i++)
        {

            if (statistics.GetCurrentCarPosition() == (i + 1))
            {
                rankLabel[i].text = "[ffc000]" + allDrivers[i].GetDriverName();
            }
            else {
                rankLabel[i].text = "[ffffff]" + allDrivers[i].GetDriverName();

            }

            // Labels start hidden in Start and appear once the first driver list is drawn.
            if (!rankLabel[i].gameObject.activeSelf)
            {
                rankLabel[i].gameObject.SetActive(true);
            }

            // Shows the gap to the driver just before the player in the list, but only when it is
            // between 1 and 49 metres, and hides it while the player leads.
            if (allDrivers[i] == Car.mainCar.carControllerAI && i > 0)
            {
                IRDSCarControllerAI other = allDrivers[i - 1];
                int dis = RealRacingGameManger.GetCarDistance(other, allDrivers[i]);
                if (dis < 50 && dis > 0)
                {
                    HUDRoot.ShowHUD(other.transform, 2, dis.ToString() + "m", "BeforeAIDistance", 1);
                }
                else
                {
                    HUDRoot.HidHUD("BeforeAIDistance");
                }
            }
            else if (allDrivers[i] == Car.mainCar.carControllerAI)
            {
                HUDRoot.HidHUD("BeforeAIDistance");
            }
        }
        curCarRankLabel.text = statistics.GetCurrentCarPosition().ToString();
        allCarRankLabel.text = "/" + allDrivers.Length + "POS.";

        lapTimeLabel.text = statistics.GetCurrentCarTotalTimeString();

        float carSpeed = Car.mainCar.getCarControllInput.GetCarSpeed();
        // Multiplying by 3.6 gives km/h: a speed of 25 reads 90 km/h.
        carSpeedLabel.text = ((int)(carSpeed * 3.6f)).ToString() + " km/h";

        // A speed of 70 fills the bar, and 35 fills half of it.
        carSpeedBar.value = carSpeed / 70;

        // Both N2O bars show the same fill.
        n2oLeftBar.fillAmount = n2oRightBar.fillAmount = Car.mainCar.curN2OValue;

        // SetActive is called only when the wrong-way state changes.
        if (Car.mainCar.isWrongWay)
        {
            if (!wrongWay.activeSelf)
            {
                wrongWay.SetActive(true);
            }
        }
        else {
            if (wrongWay.activeSelf)
            {
                wrongWay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Holds the lap number from the lap-completed event, which Update displays.
    /// </summary>
    void OnLapCom(int lap)
    {
        curLap = lap;
    }

    void cameraButton_OnClick(GameObject go) {
    }

    /// <summary>
    /// The HUD is hidden before the pause panel appears, so the two are not shown together.
    /// </summary>
    void pauseButton_OnClick(GameObject go) {
        Hide();
        GameUI_PuaseUI.Show();
    }

    /// <summary>
    /// The brake stays on for as long as the button is pressed.
    /// </summary>
    void brakeButton_OnPress(GameObject go, bool isPress) {
        Car.mainCar.SetBrake(isPress);
    }

    /// <summary>
    /// Toggles nitrous against the car's current isUseN2O state.
    /// </summary>
    void n2oButton_OnClick(GameObject go) {
        Car.mainCar.UseN2O(!Car.mainCar.isUseN2O);
        AudionManger.inter.Play("nos_button");
    }


    /// <summary>
    /// Releasing either steer button sets steering to 0, even if the other button is still held.
    /// </summary>
    void leftMoveButton_OnPress(GameObject go, bool isPress) {
        if (isPress)
        {
            Car.mainCar.SetSteerInput(-1);
        } else {
            Car.mainCar.SetSteerInput(0);
        }
    }

    void rightMoveButton_OnPress(GameObject go, bool isPress) {
        
        if (isPress)
        {
            Car.mainCar.SetSteerInput(1);
        }
        else
        {
            Car.mainCar.SetSteerInput(0);
        }

    }

    void respawnButton_OnClick(GameObject go)
    {
        Car.mainCar.Respawn();

    }

    /// <summary>
    /// Replays the popup's position and alpha tweens from the start for each pickup.
    /// </summary>
    public static void ShowAddGold(int addGold)
    {
        inter.addGold.text = "+" + addGold;
        inter.addGold.GetComponent<TweenPosition>().ResetToPlay();
        inter.addGold.GetComponent<TweenAlpha>().ResetToPlay();
    }


    /// <summary>
    /// Hide and Show toggle the whole HUD object, which also stops or resumes its Update.
    /// </summary>
    public static void Hide()
    {
        inter.gameObject.SetActive(false);
    }

    public static void Show()
    {
        inter.gameObject.SetActive(true);
    }
}
