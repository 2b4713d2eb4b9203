/*
 * Plain data class for the log of one stage attempt, with its times kept as strings.
 */
using UnityEngine;

public class TALVOZOStageLog
{
	public int stageid;
	public int difficulty;
	public int stepNumber; //本关消除元素次数
	public string beginTime;
	public string endTime;
	public int leftNumber; // 剩余未消除元素的数量
	public int status;   //通关状态
	
}
