using UnityEngine;

/// <summary>
/// Results screen, used as a static singleton. Show must not be called before Start has set inter.
/// </summary>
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
        // Starts hidden; Show turns it on at race end.
        gameObject.SetActive(false);
        okButton.onClick += okButton_OnClick;
	
        for(int i=0; i<stars.Length; i++){
            stars[i].gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Counts the reward up to its full value over about four seconds. Ceil makes sure each frame
    /// adds at least one.
    /// </summary>
    void Update() {
        if (curReward < reward)
        {
            float ii = (reward * 0.25f);
            curReward = Mathf.CeilToInt(curReward + ii * Time.deltaTime);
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
    /// rankingStr holds driver names in finishing order; ranking is the player's 1-based place, and
    /// that row is highlighted in green.
    /// </summary>
    public static void Show(string[] rankingStr, int ranking, int starCount, int rewardCount, bool isWin) {
        ADManger.ShowInterstitial();
        inter.gameObject.SetActive(true);
        GameUI.Hide();


        string rankingStr2 = string.Empty;
        string driverStr = string.Empty;

        for (int i = 0; i < rankingStr.Length; i++)
        {

            if (i == (ranking - 1))
            {
                rankingStr2 += "[1eff00]";
                driverStr += "[1eff00]";
            }
            else {
                rankingStr2 += "[ffffff]";
                driverStr += "[ffffff]";
            }

            // Ordinal suffixes are fixed by row index: 1ST, 2ND, 3RD, then TH for every row after.
            if (i == 0)
            {
                driverStr += (i + 1) + "ST";
            }
            else if (i == 1)
            {
                driverStr += (i + 1) + "ND";
            }
            else if (i == 2)
            {
                driverStr += (i + 1) + "RD";
            }
            else {
                driverStr += (i + 1) + "TH";
            }

            rankingStr2 += rankingStr[i];
            if (i < rankingStr.Length - 1)
            {
                rankingStr2 += "\n";
                driverStr += "\n";

            }
            
        }
        // The variable names are crossed over here: rankingLabel gets the places and driverLabel
        // gets the names.
        inter.rankingLabel.text = driverStr;
        inter.driverLabel.text = rankingStr2;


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



        // starCount must not be larger than the stars array, or indexing past its end throws.
        for (int i = 0; i < starCount; i++)
        {
            inter.stars[i].gameObject.SetActive(true);
            inter.stars[i].ResetToPlay();
            inter.stars[i].GetComponent<TweenAlpha>().ResetToPlay();
        }

        inter.reward = rewardCount;
        inter.rewardLabel.text = "+0";
    }

    public static void Hide() {
        inter.gameObject.SetActive(false);
    }


}
