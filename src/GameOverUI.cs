/*
 * Runs the end-of-race panel. Start registers the single instance and hides the panel, the static
 * Show fills in the standings, title, stars and reward, and Update then counts the reward label up
 * to its total. Show relies on Start having run, because it reaches everything through the static
 * instance.
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour {

    static GameOverUI inter;

    public UILabel winOrLoseLabel;

    public UILabel rankingLabel;
    public UILabel driverLabel;

    public UILabel rewardLabel;

    public TweenScale[] stars;
    public UIEventListener okButton;

    int reward;
    int curReward;
	
	// Use this for initialization
	void Start () {
        inter = this;
        gameObject.SetActive(false);
        okButton.onClick += okButton_OnClick;
	
        for(int i=0; i<stars.Length; i++){
            stars[i].gameObject.SetActive(false);
        }
	}

    void Update() {
        // Counts at a quarter of the total per second, so the count takes about four seconds, but
        // rounding up adds at least one per frame. Example: a total of 400 at 0.02 s per frame
        // adds 2 each frame.
        if (curReward < reward)
        {
            float rewardPerSecond = reward * 0.25f;
            curReward = Mathf.CeilToInt(curReward + rewardPerSecond * Time.deltaTime);
            if (curReward > reward)
            {
                curReward = reward;
            }

            rewardLabel.text = "+" + curReward;
        }
    }

    void okButton_OnClick(GameObject go) {
        Application.LoadLevel("Garage");

    }

    /// <summary>
    /// driverNames holds driver names in finishing order; ranking is the player's 1-based place, and
    /// that row is highlighted in green.
    /// </summary>
    public static void Show(string[] driverNames, int ranking, int starCount, int rewardCount, bool isWin) {
        ADManger.ShowInterstitial();
        inter.gameObject.SetActive(true);
        GameUI.Hide();


        string driverStr = string.Empty;
        string rankingStr = string.Empty;

        // Builds two parallel texts with one line per driver, each line opening with an NGUI
        // colour code: green for the player, white for the rest, and no newline after the last
        // line.
        for (int i = 0; i < driverNames.Length; i++)
        {

            if (i == (ranking - 1))
            {
                driverStr += "[1eff00]";
                rankingStr += "[1eff00]";
            }
            else {
                driverStr += "[ffffff]";
                rankingStr += "[ffffff]";
            }

            // The suffix depends only on the index, so every place after third reads TH.
            if (i == 0)
            {
                rankingStr += (i + 1) + "ST";
            }
            else if (i == 1)
            {
                rankingStr += (i + 1) + "ND";
            }
            else if (i == 2)
            {
                rankingStr += (i + 1) + "RD";
            }
            else {
                rankingStr += (i + 1) + "TH";
            }

            driverStr += driverNames[i];
            if (i < driverNames.Length - 1)
            {
                driverStr += "\n";
                rankingStr += "\n";

            }
            
        }
        inter.rankingLabel.text = rankingStr;
        inter.driverLabel.text = driverStr;


        if (isWin)
        {
            inter.winOrLoseLabel.text = "You Win";
        }
        else {
            inter.winOrLoseLabel.text = "YouLose";
        }


        switch (GameLevel.curLevelData.levelType)
        {
            case GameLevelType.RankingRound:
                break;
            case GameLevelType.Sprint:
                break;
            case GameLevelType.TimeTrial:
                break;
        }



        // starCount must not exceed stars.Length; each star shown replays its scale and alpha
        // tweens from the start.
        for (int i = 0; i < starCount; i++)
        {
            inter.stars[i].gameObject.SetActive(true);
            inter.stars[i].ResetToPlay();
            inter.stars[i].GetComponent<TweenAlpha>().ResetToPlay();
        }

        // Setting reward lets Update begin counting the label up.
        inter.reward = rewardCount;
        inter.rewardLabel.text = "+0";
    }

    public static void Hide() {
        inter.gameObject.SetActive(false);
    }


}
