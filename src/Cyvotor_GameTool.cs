/*
 * Turns a second count into hours, minutes and seconds, each padded to two digits. For example,
 * 3725 gives "01:02:05", and hours above 99 print every digit.
 */
using UnityEngine;

public class Cyvotor_GameTool {

	//倒计时函数
	//格式化    九分五十八秒==>598 ==> 00:09:58
	public static string TimeString(int second){
		string hourStr = "00";
		int hour = second / 3600;
		if(hour != 0){
			if(hour.ToString().Length == 1){
				hourStr = "0" + hour.ToString();
			} else {
				hourStr = hour.ToString();
			}
		}
		
		string minuteStr = "00";					//总分钟 - 小时 = 剩余分钟
		int minute = (second - hour * 3600) / 60;
		if(minute != 0){
			if(minute.ToString().Length == 1){
				minuteStr = "0" + minute.ToString();
			} else {
				minuteStr = minute.ToString();
			}
		}

		string secondStr = "00";					//总秒数 - (小时 * 3600 + 分钟 * 60) = 剩余秒数
		int sc = second - hour * 3600 - minute * 60;
		if(sc != 0){
			if(sc.ToString().Length == 1){
				secondStr = "0" + sc.ToString();
			} else {
				secondStr = sc.ToString();
			}
		}
		
		return hourStr + ":" + minuteStr + ":" + secondStr;
	}
}
