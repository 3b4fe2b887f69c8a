/*
 * Pause panel with continue, restart and menu buttons; Show freezes the game by setting
 * Time.timeScale to 0, and Hide sets it back to 1.
 */
using UnityEngine;

public class GameUI_PuaseUI : MonoBehaviour {

	public static GameUI_PuaseUI inter;
    public UIEventListener continueButton;
    public UIEventListener restartButton;
    public UIEventListener menuButton;

    void Awake() {
        inter = this;
        gameObject.SetActive(false);
        continueButton.onClick += continueButton_OnClick;
        restartButton.onClick += restartButton_OnClick;
        menuButton.onClick += menuButton_OnClick;
    }

    void continueButton_OnClick(GameObject go) {
        Hide();
        GameUI.Show();
    }

    void restartButton_OnClick(GameObject go)
    {
        // Time.timeScale carries across scene loads, so it is reset before reloading; otherwise
        // the restarted race would begin frozen.
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
    }

    void menuButton_OnClick(GameObject go)
    {
        Application.LoadLevel("Garage");
        // Hide also restores the time scale to 1.
        Hide();
    }

    public static void Show() {
        ADManger.ShowInterstitial();
        Time.timeScale = 0;
        inter.gameObject.SetActive(true);
        // Each button's position tween restarts whenever the panel opens.
        inter.continueButton.GetComponent<TweenPosition>().ResetToPlay();
        inter.restartButton.GetComponent<TweenPosition>().ResetToPlay();
        inter.menuButton.GetComponent<TweenPosition>().ResetToPlay();
    }


    public static void Hide() {
        Time.timeScale = 1;
        inter.gameObject.SetActive(false);
    }
}
