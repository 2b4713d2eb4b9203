using System;
using UnityEngine;
using WuZiLianZhu;

public class DialogGameCombo : MonoBehaviour
{
    public void Show(int num, float delay)
    {
    }
}
