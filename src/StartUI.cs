/*
 * Sets up the start screen: wires the play button, keeps the display awake, starts music, loads
 * player data and shows ads. Clicking play shows the loading UI and loads the garage scene; Escape
 * quits.
 */
using UnityEngine;

public class StartUI : MonoBehaviour 
{
	public UIEventListener PlayButton;
    public GameObject loadUI;
    /// <summary>
    /// Static, so it survives reloads of this scene and the interstitial is only scheduled until it
    /// has been shown once.
    /// </summary>
    static bool IntIsShow = false;

	void Start()
	{
        PlayButton.onClick += PlayButton_OnClick;
          // Keep screen on
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
      
          // Maximize framerate
  Application.targetFrameRate = 300;
        AudionManger.inter.Play("Timewarp_No_Voice", true);
        AudionManger.inter.musiceObj.audionSource.volume = 0.7f;
        
        PlayerData.Load();


        if (!IntIsShow)
        {
           
            Invoke("showInt", 2f);
        }
        ADManger.Show();
	}

    void showInt()
    {
        ADManger.ShowInterstitial();
        IntIsShow = true;
    }
	void PlayButton_OnClick(GameObject go)
	{
	    loadUI.SetActive(true);

        // The scene loads asynchronously, so the loading UI is visible while it loads.
        Application.LoadLevelAsync("Garage");
	}

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        Application.Quit();
    }

}
