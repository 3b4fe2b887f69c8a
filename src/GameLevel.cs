using UnityEngine;

public enum GameLevelType {
	RankingRound,
	Sprint,
	TimeTrial
}

public enum GameLevelDifficulty {
	Simple,
	Normal,
	Medium,
	Difficult
}

/// <summary>
/// The race settings of a level scene: its type, difficulty and three star targets.
/// </summary>
public class GameLevel : MonoBehaviour {
	public static GameLevel curLevelData;

	public GameLevelType levelType;
	public GameLevelDifficulty levelDifficulty;
	public GameLevelStarData[] starDatas = new GameLevelStarData[3];
	public string nextLevelName;

	public GameLevelStarData star1Data {
		get {
			return starDatas[0];
		}
	}
	public GameLevelStarData star2Data {
		get {
			return starDatas[1];
		}
	}
	public GameLevelStarData star3Data {
		get {
			return starDatas[2];
		}
	}

	void Awake(){
		curLevelData = this;
	}

	// Keeps the best star count of this level.
	public void SetStar(int star){
		string starKey = Application.loadedLevelName + "Star";
		if(star > PlayerPrefs.GetInt(starKey)){
			PlayerPrefs.SetInt(starKey, star);
		}
	}

	// Marked "True" as Car marks a purchase; GarageUI_BottomMainUI reads it.
	public void OpenNextLevel(){
		PlayerPrefs.SetString(nextLevelName + "IsOpen", "True");
	}
}
