// Stand-in for the NGUI library's EventDelegate: a method of a component, named as a scene binds it,
// called with no argument.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate d in list.ToArray())
        {
            if (d.target != null)
            {
                EngineLoop.CallMethod(d.target, d.methodName, null);
            }
        }
    }
}
