/*
 * Holds money in a static field that turns negative values into 0, and saves or loads it under
 * "PlayerMoney".
 */
using UnityEngine;

public class PlayerData{
	private static int _money = 0;
	public static int money{
		get{
			return _money;
		}

		set{
			if(value >= 0){
				_money = value;
			} else {
				_money = 0;
			}
		}
	}

	public static void Sava(){
		PlayerPrefs.SetInt("PlayerMoney", money);
	}

	public static void Load(){
		money = PlayerPrefs.GetInt("PlayerMoney");
	}
}
