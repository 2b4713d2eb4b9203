/*
 * Plain record of one achievement's type, level and progress values.
 */
using UnityEngine;
using KGFSettingsManager;

public class AchievementItemStuct
{
    public int type;
    public int level;
    public int progress;
}
