/*
 * Plain data for one ranking row: user id, rank number, head name, player name, and four
 * per-player counts and a score.
 */
using UnityEngine;


public class RankItemStuct {
	public int userID;
	public int rankNum;
	public string headName;
	public string playerName;
	public int startCount;
	public int rainbowCount;
	public int wingCount;
	public int endlessScore;

	/// <summary>
	/// All four counts and the score default to 0 when omitted.
	/// </summary>
	public RankItemStuct(int newUserID, int newRankNum, string newHeadName, string newPlayerName, int newStartCount = 0, int newRainbowCount = 0,
	    int newWingCount = 0, int newEndlessScore = 0) {
		userID = newUserID;
		rankNum = newRankNum;
		headName = newHeadName;
		playerName = newPlayerName;
		startCount = newStartCount;
		rainbowCount = newRainbowCount;
		wingCount = newWingCount;
		endlessScore = newEndlessScore;
	}
}
