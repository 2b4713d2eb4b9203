using UnityEngine;

/// <summary>
/// Plain data class for a player's result on one stage: best score, stars and two flags.
/// </summary>
public class TALVOZOStageRecord
{
	public int id;
	public int playerId;
	public int bestScore;
	public int star;
	public bool hard;

	public bool superStar;
}
