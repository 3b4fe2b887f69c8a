using UnityEngine;

/// <summary>
/// Bottom bar of the garage: the car on show, and a play button that opens the newest open level.
/// </summary>
public class GarageUI_BottomMainUI : MonoBehaviour {
	public Car curCar;
	public UIEventListener playButton;
	public string[] levelNames;

	void Start () {
		playButton.onClick += playButton_OnClick;
	}

	void playButton_OnClick(GameObject go) {
		// The first level is always open; a win opens the next one.
		string levelName = levelNames[0];
		for(int i = 1; i < levelNames.Length; i++){
			if(PlayerPrefs.GetString(levelNames[i] + "IsOpen") == "True"){
				levelName = levelNames[i];
			}
		}
		Application.LoadLevel(levelName);
	}
}
