/*
 * Serializable per-level goals and reward, hidden from the Inspector; the target rank defaults to
 * 1.
 */
using UnityEngine;

[System.Serializable]
public  class GameLevelStarData{					//关卡分数数据
	[HideInInspector]				//如果没有HideInInspector的话他还是会被扫描到
	public  int gameTime = 0;									//关卡限制时间
	[HideInInspector]
	public  int winDistance = 0;								//胜利距离
	[HideInInspector]
	public  int targetRanking = 1;								//目标排名
	[HideInInspector]
	public  int rewardMoney = 200;								//过关奖励金钱
}
