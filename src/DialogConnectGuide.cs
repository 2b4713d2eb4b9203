using System;
using UnityEngine;
using WuZiLianZhu;

public class DialogConnectGuide : MonoBehaviour
{
    public void Show(Action close)
    {
    }
}
