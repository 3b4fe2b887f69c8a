/*
 * Holds three upgrade tracks for a car: speed, acceleration and nitro. Each track is a list of
 * levels, each with a value and a price, plus a current index. Properties give the current level,
 * the next level (null at the last one) and whether the last level is reached. The Add and Remove
 * methods build the lists, and the Updata methods move the index forward without passing the end.
 * Only the three indices are saved in PlayerPrefs, under the given name plus a suffix; a missing
 * key loads as 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]																	//关卡等级数据
public  class CarLevelData{
	public  int curSpeedLevel = 0;
	public  int curAccLevel = 0;
	public  int curN2OLevel = 0;

	public  List<UpdataLevelData> speedLevels = new List<UpdataLevelData>();
	public  List<UpdataLevelData> accLevels = new List<UpdataLevelData>();
	public  List<UpdataLevelData> n2oLevels = new List<UpdataLevelData>();

	public UpdataLevelData curSpeedLevelData{
		get{
			// Throws when the list is empty or the index is past its end.
			return speedLevels[curSpeedLevel];
		}
	}

	public UpdataLevelData nextSpeedLevelData{
		get{
			if(curSpeedLevel < speedLevels.Count - 1){
				return speedLevels[curSpeedLevel + 1];
			}
			return null;
		}
	}

	public bool speedIsMax{
		get{
			// Equal only at the last index; an empty list gives -1, so this is false.
			if(curSpeedLevel == speedLevels.Count - 1){
				return true;
			} else {
				return false;
			}
		}
	}

	public UpdataLevelData curAccLevelData{
		get{
			return accLevels[curAccLevel];
		}
	}

	public UpdataLevelData nextAccLevelData{
		get{
			if(curAccLevel < accLevels.Count - 1){
				return accLevels[curAccLevel + 1];
			}
			return null;
		}
	}

	public bool accIsMax{
		get{
			if(curAccLevel == accLevels.Count - 1){
				return true;
			} else {
				return false;
			}
		}
	}

	public UpdataLevelData curN2OLevelData{
		get{
			return n2oLevels[curN2OLevel];
		}
	}

	public UpdataLevelData nextN2OLevelData{
		get{
			if(curN2OLevel < n2oLevels.Count - 1){
				return n2oLevels[curN2OLevel + 1];
			}
			return null;
		}
	}

	public bool n2oIsMax{
		get{
			if(curN2OLevel == n2oLevels.Count - 1){
				return true;
			} else {
				return false;
			}
		}
	}

	public void AddSpeedLevel(){
		speedLevels.Add(new UpdataLevelData());
	}

	public void UpdataSpeedLevel(){
		if(curSpeedLevel < speedLevels.Count - 1){
			curSpeedLevel ++;
		}
	}

	public void RemoveLastSpeedLevel(){
		// Does not change curSpeedLevel, and throws on an empty list.
		speedLevels.RemoveAt(speedLevels.Count - 1);
	}

	public void AddAccLevel(){
		accLevels.Add(new UpdataLevelData());
	}

	public void UpdataAccLevel(){
		if(curAccLevel < accLevels.Count - 1){
			curAccLevel ++;
		}
	}

	public void RemoveLastAccLevel(){
		accLevels.RemoveAt(accLevels.Count - 1);
	}

	public void AddN2OLevel(){
		n2oLevels.Add(new UpdataLevelData());
	}

	public void UpdataN2OLevel(){
		if(curN2OLevel < n2oLevels.Count - 1){
			curN2OLevel ++;
		}
	}

	public void RemoveLastN2OLevel(){
		n2oLevels.RemoveAt(n2oLevels.Count - 1);
	}

	public void SavaData(string savaName){

		PlayerPrefs.SetInt(savaName + "SpeedLevel", curSpeedLevel);
		PlayerPrefs.SetInt(savaName + "AccLevel", curAccLevel);
		PlayerPrefs.SetInt(savaName + "N2OLevel", curN2OLevel);

	}
	
	public void LoadData(string savaName){
		// Loads whatever index was saved, without checking it against the list length.
		curSpeedLevel = PlayerPrefs.GetInt(savaName + "SpeedLevel");
		curAccLevel = PlayerPrefs.GetInt(savaName + "AccLevel");
		curN2OLevel = PlayerPrefs.GetInt(savaName + "N2OLevel");
	}

	[System.Serializable]
	public class UpdataLevelData{
		public float dataValue = 0;
		public int updataPrice = 0;
	}
}
