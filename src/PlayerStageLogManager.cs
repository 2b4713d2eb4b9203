using UnityEngine;
using TTPGameKit;

/// <summary>
/// Logs a stage's play: its start, each step, and how it ended with the empty cells left.
/// </summary>
public class PlayerStageLogManager
{
    public enum TALVOZOGameEndType
    {
        Quit,
        Restart,
        Sucess,
        Lose,
    }

    int _stageId;
    TALVOZOStageDifficulty _stageDifficulty;
    int _stepCount;

    public void SetStageStartLog(int stageId, TALVOZOStageDifficulty stageDifficulty)
    {
        _stageId = stageId;
        _stageDifficulty = stageDifficulty;
        _stepCount = 0;
        TTPLogger.Log("stage " + stageId + " " + stageDifficulty + " start");
    }

    public void AddStageStep()
    {
        _stepCount++;
    }

    public void SetStageEndLog(int emptyTileCount, TALVOZOGameEndType endType)
    {
        TTPLogger.Log("stage " + _stageId + " " + _stageDifficulty + " " + endType + " after " + _stepCount + " steps, " + emptyTileCount + " empty tiles");
    }
}
