using System;
using UnityEngine;

/// <summary>
/// The countdown of a time-limit stage: reports the seconds left every second and calls time-up once
/// they run out.
/// </summary>
public class GameLogicTimer : MonoBehaviour
{
    static GameLogicTimer _sharedGameLogicTimer;

    public static GameLogicTimer sharedGameLogicTimer()
    {
        if (_sharedGameLogicTimer == null)
        {
            _sharedGameLogicTimer = new GameObject("GameLogicTimer").AddComponent<GameLogicTimer>();
        }
        return _sharedGameLogicTimer;
    }

    float _remain;
    Action<float> _update;
    Action _timeUp;

    public void StartCountDown(float seconds, Action<float> update, Action timeUp)
    {
        _remain = seconds;
        _update = update;
        _timeUp = timeUp;
        CancelInvoke();
        _update(_remain);
        Invoke("tick", 1f);
    }

    void tick()
    {
        _remain = Math.Max(0, _remain - 1f);
        _update(_remain);
        if (_remain <= 0)
            _timeUp();
        else
            Invoke("tick", 1f);
    }
}
