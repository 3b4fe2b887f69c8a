/*
 * At startup, loads saved money, starts the ad and analytics managers, loads the Start scene and
 * keeps the screen awake.
 */
using UnityEngine;

public class InitGame : MonoBehaviour {
	void Awake(){
		//初始化数据
		PlayerData.Load();

		//广告
		ADManger.inter.Init();

		//数据统计友盟
		UMengManger.inter.Init();

		//加载主menu
		Application.LoadLevel("Start");

		AN_ImmersiveModeProxy.enableImmersiveMode();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
