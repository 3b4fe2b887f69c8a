/*
 * Drives one car through an IRDS input component, either from the keyboard and steer/brake calls
 * or with no player input for obstacle cars. It also runs a nitro tank, wrong-way respawning,
 * camera field of view, collision sparks and body colour, and stores upgrade and purchase state in
 * PlayerPrefs under carName. Start caches the input component and sets the top speed. Update then
 * applies player input and drains or refills nitro every frame. SetPlayer must be called for
 * keyboard input, steering overrides and wrong-way checks to run; UseN2O switches boost on and
 * off.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityStandardAssets.ImageEffects;

public class Car : MonoBehaviour {
	public enum CarType
	{
		Player,
		Obstacle
	}

	/// <summary>
	/// Set by SetPlayer; the last car to call it is the one held here.
	/// </summary>
	public static Car mainCar;

	[HideInInspector]
	public  CarLevelData _carLevelData = new CarLevelData();
	[HideInInspector]
	public  List<Color> carColors = new List<Color>();
	[HideInInspector]
	public  int carPrice = 20000;
	[HideInInspector]
	public  string carName;

	public CarLevelData carLevelData {
		get {
			return _carLevelData;
		}
	}

	public CarType carType;
	public GameObject carInterior;
	public Renderer carBodyRender;

	[HideInInspector]
	public bool isDefulOpen = false;														//如果是默认车

	private bool _isPurchased = false;														//是否已经购买
	public bool isPurchased{
		get{
			return _isPurchased;
		}
	}

	public ParticleSystem sparkParticle;
	private ParticleSystem _sparkParticle;

	private IRDSCarControllInput carControllInput;
	/// <summary>
	/// Looks the component up on first use, so it works before Start has run.
	/// </summary>
	public IRDSCarControllInput getCarControllInput {
		get {
			if (carControllInput == null) {
				carControllInput = GetComponent<IRDSCarControllInput>();
			}

			return carControllInput;
		}
	}

	private IRDSCarSetup carSetup;
	public IRDSCarSetup getCarSetup {
		get {
			if (carSetup == null) {
				carSetup = GetComponent<IRDSCarSetup>();
			}
			
			return carSetup;
		}
	}
	
	private IRDSCarControllerAI _carControllerAI;
	public IRDSCarControllerAI carControllerAI {
		get{
			if(_carControllerAI == null){
				_carControllerAI = GetComponent<IRDSCarControllerAI>();
			}

			return _carControllerAI;
		}
	}

	private	bool isPlayer = false;
	private bool isBrake = false;

	private bool _isUseN2O = false;
	public bool isUseN2O{
		get{
			return _isUseN2O;
		}
	}

	private float _curN2O = 0;
	public float curN2O{
		get {
			return _curN2O;
		}
		set {
			// Clamps to 0..maxN2O; for example, 130 becomes 100 and -3 becomes 0.
			if(value >= 0 && value <= maxN2O){
				_curN2O = value;
			} else {
				if(value > maxN2O){
					_curN2O = maxN2O;
				}
				if(value < 0){
					_curN2O = 0;
				}
			}
		}
	}

	private float maxN2O = 100;

	/// <summary>
	/// Fill fraction from 0 to 1; 50 of 100 gives 0.5.
	/// </summary>
	public float curN2OValue{
		get{
			return curN2O / maxN2O;
		}
	}

	public ParticleSystem n2oParticle;

	private bool _isWrongWay = false;
	public bool isWrongWay{
		get{
			return _isWrongWay;
		}
	}

	/// <summary>
	/// Time.time at which wrong-way driving was first seen; Update compares against it.
	/// </summary>
	private float wrongWayTime = 0;

	public void SetPlayer(){
		isPlayer = true;
		mainCar = this;
	}

	/// <summary>
	/// Update reads only its sign; a value of zero leaves steering to the keyboard.
	/// </summary>
	private float steerValue = 0;
	private float curSteerValue = 0;

	/// <summary>
	/// Disables the component when there is no input component, so Update never touches a null
	/// carControllInput.
	/// </summary>
	void Start () {
		carControllInput = GetComponent<IRDSCarControllInput>();
		if(carControllInput == null) {
			
			this.enabled = false;
			return;
		}
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0.0f, -0.1f, 0.0f);
		// Divides the level's speed value by 3.6; a value of 180 gives a limit of 50.
		carControllInput.topSpeedLimit = carLevelData.curSpeedLevelData.dataValue / 3.6f;
		if(n2oParticle != null){
			n2oParticle.Stop();
		}
	}

	//退出时保存数据
	public void SaveLevelData(){
		carLevelData.SavaData(carName);
	}

	/// <summary>
	/// Marks the car purchased only when the stored string is exactly "True"; any other value
	/// leaves it unowned.
	/// </summary>
	public void LoadData(){
		carLevelData.LoadData(carName);

		if(PlayerPrefs.GetString(carName + "IsPurchased") == "True"){
			_isPurchased = true;
		} else {
			_isPurchased = false;
		}
	}

	public void ToBuy(){
		_isPurchased = true;

		if(_isPurchased){
			PlayerPrefs.SetString(carName + "IsPurchased" ,"True");
		}
	}

	//设置车的数据
	public void SetCarData(){
		// Reapplies the speed limit after an upgrade, through the lazy getter.
		getCarControllInput.topSpeedLimit = carLevelData.curSpeedLevelData.dataValue / 3.6f;
	}

	void Update () {

		PlayParticle();

		if(isPlayer){
			// Keyboard control is read only on the Windows editor and player. A and D steer ±0.7,
			// Space brakes, H lowers traction slip.
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer){
				if(Input.GetKey(KeyCode.A)){
					carControllInput.setSteerInput(-0.7f);
				}
				if(Input.GetKey(KeyCode.D)){
					carControllInput.setSteerInput(0.7f);
				}
				if(Input.GetKey(KeyCode.Space)){
					SetBrake(true);
				} else {
					SetBrake(false);
				}
				if(Input.GetKey(KeyCode.H)){
					AddTCLSlip(true);
				} else {
					AddTCLSlip(false);
				}
			}

			// The player car is always at full throttle unless braking.
			if(isBrake){
				carControllInput.setThrottleInput(0);
				carControllInput.setBrakeInput(1);
			} else {
				carControllInput.setThrottleInput(1);
				carControllInput.setBrakeInput(0);
			}

			// Runs after the keyboard code, so a nonzero value from SetSteerInput overrides key
			// steering in the same frame.
			if(steerValue != 0){
				if(steerValue > 0){
					carControllInput.setSteerInput(0.7f);
				}
				if(steerValue < 0){
					carControllInput.setSteerInput(-0.7f);
				}
			}

			//如果逆行
			if(!_isWrongWay){
				if(carControllerAI.GetWrongWay()){
					_isWrongWay = true;
					wrongWayTime = Time.time;
				}
			} else {
				if(!carControllerAI.GetWrongWay()){
					_isWrongWay = false;
				}
				//如果一直逆行
				else if(Time.time - wrongWayTime > 1){
					Respawn();
				}
			}

			if(isUseN2O){
				// Eases toward 80 while boosting and toward 60 otherwise, stopping past 78 or 62.
				// The step is taken from Camera.main's field of view.
				if(RealRacingGameManger.carCamera.fieldOfView < 78){
					RealRacingGameManger.carCamera.fieldOfView += (80 - Camera.main.fieldOfView) * Time.deltaTime * 5;
				}
			} else {
				if(RealRacingGameManger.carCamera.fieldOfView > 62){
					RealRacingGameManger.carCamera.fieldOfView += (60 - Camera.main.fieldOfView) * Time.deltaTime * 2;
				}
			}
		}

		//使用N2O
		if(isUseN2O){
			// Runs for every car. Boost drains 10 per second and adds 90 speed units per second,
			// so a full tank of 100 lasts about 10 s. Boost ends when less than one frame's drain
			// remains. Refilling at 5 per second takes 20 s from empty, and the setter caps it at
			// 100.
			if(curN2O - 10 * Time.deltaTime >= 0){
				curN2O -= 10 * Time.deltaTime;
				carControllInput.SetCarSpeed(carControllInput.GetCarSpeed() + 90 * Time.deltaTime);
			} else {
				UseN2O(false);
			}
		} else {
			curN2O += 5 * Time.deltaTime;
		}
	}

	/// <summary>
	/// Moves back six waypoints, or to 0 when at six or below; waypoint 10 gives 4 and waypoint 5
	/// gives 0. Boost is also cancelled.
	/// </summary>
	public void Respawn(){
		int currentWaypoint = carControllerAI.GetCurrentWaypoint();
		if(currentWaypoint > 6){
			currentWaypoint -= 6;
		} else {
			currentWaypoint = 0;
		}
		carControllerAI.RespawnAtWaypoint(currentWaypoint, false, true);
		UseN2O(false);
	}

	public void SetBrake(bool toBrake){
		isBrake = toBrake;

		// Braking always ends any active boost.
		if(toBrake){
			UseN2O(false);
		}
	}

	public void SetSteerInput(float steer){
		steerValue = steer;
		if(steer == 0){
			curSteerValue = 0;
		}
	}

	//使用N2O
	public void UseN2O(bool isUse){
		if(curN2O < 20 && isUse){
			return;
		}
		MotionBlur mb = Camera.main.GetComponent<MotionBlur>();
		if(mb != null){
			mb.enabled = isUse;
		}

		_isUseN2O = isUse;
		if(isUse){
			carControllInput.topSpeedLimit = carLevelData.curSpeedLevelData.dataValue / 3.6f + carLevelData.curN2OLevelData.dataValue;
			if(n2oParticle != null){
				n2oParticle.Play();
			}
			if(isPlayer){
				n2oAudion = AudionManger.inter.Play("nos_acc");
			}
		} else {
			carControllInput.topSpeedLimit = carLevelData.curSpeedLevelData.dataValue / 3.6f;
			if(n2oParticle != null){
				n2oParticle.Stop();
			}
			if(n2oAudion != null){
				n2oAudion.Stop();
			}
		}
	}

	/// <summary>
	/// Sound handle from the start of a player boost; it is stopped when the boost ends and in
	/// OnDestroy.
	/// </summary>
	private AudionObject n2oAudion;

	void OnDestroy(){
		if(n2oAudion != null){
			n2oAudion.Stop();
		}
	}

	public class CarDurability{
		[HideInInspector]
		public float durability = 100;
		[HideInInspector]
		public string timeStr;
	}

	/// <summary>
	/// Holding H (add true) lowers slip by 4 per second down to 0. Releasing it raises slip back,
	/// capped at 0.99, so a full recovery takes about a quarter second.
	/// </summary>
	public void AddTCLSlip(bool add){
		if(!add){
			float slipValue = carControllInput.GetTCLSlip() + Time.deltaTime * 4;
			if(slipValue >= 1){
				slipValue = 0.99f;
			}
			carControllInput.SetTCLSlip(slipValue);
		} else {
			float slipValue = carControllInput.GetTCLSlip() - Time.deltaTime * 4;
			if(slipValue <= 0){
				slipValue = 0;
			}
			carControllInput.SetTCLSlip(slipValue);
		}
	}

	public void SetTCLSlip(float slipValue){
		carControllInput.SetTCLSlip(slipValue);
	}

	/// <summary>
	/// Writes to the shared material, so every renderer that uses it changes colour.
	/// </summary>
	public void SetColor(Color bodyColor){
		carBodyRender.sharedMaterial.SetColor("_Color", bodyColor);
	}

	public void SetRandomColor(){
		// Uses a per-renderer material copy. carColors must not be empty, since the integer
		// Random.Range excludes its upper bound.
		carBodyRender.material.SetColor("_Color", carColors[Random.Range(0, carColors.Count)]);
	}

	public void HideCarInterior(){
		carInterior.SetActive(false);
	}

	private void PlayParticle(){
		// Cuts each spark burst off after 0.1 s of playback.
		if(_sparkParticle != null){
			if(_sparkParticle.isPlaying){
				if(_sparkParticle.time > 0.1f){
					_sparkParticle.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Creates one spark instance on the first hit, parents it to the car, and reuses it, placed
	/// 0.3 above the first contact point.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		if(sparkParticle != null){
			Vector3 contactPos = collision.contacts[0].point;
			if(_sparkParticle == null){
				GameObject sparkObj = Instantiate(sparkParticle.gameObject, contactPos, Quaternion.identity) as GameObject;
				_sparkParticle = sparkObj.GetComponent<ParticleSystem>();
				_sparkParticle.transform.parent = transform;
			}
			_sparkParticle.transform.position = contactPos + Vector3.up * 0.3f;
			_sparkParticle.Play();

		}
	}
}
