/*
 * Controls the garage screen. Awake registers the static instance, loads player data and hides
 * ads. Start fills in CarManger and the bottom panel if they are unassigned, then starts the
 * garage music. Update shows the money and the selected car's name every frame.
 */
using UnityEngine;

public class GarageUI : MonoBehaviour {

    private static GarageUI inter;
    public CarManger carManger;

    /// <summary>
    /// The static getters reach through the instance, so they work only after Awake.
    /// </summary>
    public static CarManger getCarManger {
        get {
            return inter.carManger;
        }
    }

    GameObject carParent;

    public UILabel goldLabel;
    public UILabel carName;

    public GarageUI_BottomMainUI bottomMainUI;

    public static Car selectCar {
        get {
            return inter.bottomMainUI.curCar;
        }
    }


    void Awake() {
        inter = this;
        PlayerData.Load();

        //Hide ads
        ADManger.Hide();
    }

	void Start () {

        if (carManger == null)
        {
            // The fallback reads the component straight from the prefab asset in Resources,
            // without instantiating it.
            GameObject t_CarManger = Resources.Load("CarManger", typeof(GameObject)) as GameObject;

            if (t_CarManger == null)
            {
                Debug.LogError("CarManger is Null!");
            }
            else
            {
                carManger = t_CarManger.GetComponent<CarManger>();

            }

        }



        if (bottomMainUI == null)
        {
            bottomMainUI = GetComponentInChildren<GarageUI_BottomMainUI>();
        }

        AudionManger.inter.Play("Timewarp_No_Voice", true);
        AudionManger.inter.musiceObj.audionSource.volume = 0.7f;
    }

    void Update() {
        goldLabel.text = "$" + PlayerData.money;
        carName.text = selectCar.carName;
    }
}
