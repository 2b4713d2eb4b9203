/*
 * Static helpers for UI text: countdown strings built from localized unit labels, a gem cost
 * derived from seconds, NGUI color tags for affordability, and roman numerals for 1 to 5.
 */
using UnityEngine;

using TTPGameKit;
using WuZiLianZhu;

static class UILogicTools
{
	public static string GetSecToTimeStr(float time)
	{
		string timeText = string.Empty;
		string day = LocalTextManager.SharedTextManager().GetText(113);
		string hour = LocalTextManager.SharedTextManager().GetText(114);
		string minute = LocalTextManager.SharedTextManager().GetText(115);
		string sec = LocalTextManager.SharedTextManager().GetText(116);

		// The float is split into whole days, hours, minutes and seconds; any fraction of a second
		// is dropped by the int casts.
		int leftDay = (int)(time / (86400));
		int leftHour = (int)((time - leftDay * 86400) / (3600));
		int leftMinute = (int)((time - leftDay * 86400 - leftHour * 3600) / 60);
		int leftSec = (int)(time - leftDay * 86400 - leftHour * 3600 - leftMinute * 60);
		int count = 0;

		// At most two units are shown, largest first. Days and hours are always added when
		// nonzero, minutes and seconds only while fewer than two parts exist. Example: 90061 s
		// gives 1 day and 1 hour, and the 1 minute and 1 second are dropped; 0 s gives "0" plus
		// the seconds label.
		if(leftDay > 0)
		{
			timeText += leftDay.ToString() + day;
			count++;
		}

		if(leftHour > 0)
		{
			timeText += leftHour.ToString() + hour;
			count++;
		}
		if(leftMinute > 0 && count < 2)
		{
			timeText += leftMinute.ToString() + minute;
			count++;
		}
		if((leftSec > 0 && count < 2) || (leftSec == 0 && count == 0))
		{
			timeText += leftSec.ToString() + sec;
			count++;
		}
		return timeText;
	}

	/// <summary>
	/// Same split and two-unit rule as GetSecToTimeStr, but with labels taken from text ids 138 to
	/// 141.
	/// </summary>
	public static string GetSecToTimeOfLimitStr(float time)
	{
		string timeText = string.Empty;
		string day = LocalTextManager.SharedTextManager().GetText(138);
		string hour = LocalTextManager.SharedTextManager().GetText(139);
		string minute = LocalTextManager.SharedTextManager().GetText(140);
		string sec = LocalTextManager.SharedTextManager().GetText(141);

		int leftDay = (int)(time / (86400));
		int leftHour = (int)((time - leftDay * 86400) / (3600));
		int leftMinute = (int)((time - leftDay * 86400 - leftHour * 3600) / 60);
		int leftSec = (int)(time - leftDay * 86400 - leftHour * 3600 - leftMinute * 60);
		int count = 0;

		if(leftDay > 0)
		{
			timeText += leftDay.ToString() + day;
			count++;
		}

		if(leftHour > 0)
		{
			timeText += leftHour.ToString() + hour;
			count++;
		}
		if(leftMinute > 0 && count < 2)
		{
			timeText += leftMinute.ToString() + minute;
			count++;
		}
		if((leftSec > 0 && count < 2) || (leftSec == 0 && count == 0))
		{
			timeText += leftSec.ToString() + sec;
			count++;
		}
		return timeText;
	}

	public static uint GetSkipGem(float time)
	{
		// Cost is 2% of the seconds, truncated, plus one. Example: 120 s gives 2.4, truncated to
		// 2, so 3 gems; 0 s still costs 1.
		uint gem = (uint)(time * 0.02f) + 1;
		return gem;
	}

	public static string GetResoureColor(int myResoure, int costResoure)
	{
		// Equal amounts count as affordable and get the first tag.
		if(myResoure >= costResoure)
		{
			return "[00ec00]";
		}
		return "[ff0000]";
	}

	public static string GetRomeNum(int num)
	{
		if(num == 1)
			return "I";
		if(num == 2)
			return "II";
		if(num == 3)
			return "III";
		if(num == 4)
			return "IV";
		if(num == 5)
			return "V";
		// Any value outside 1 to 5 gives null.
		return null;

	}
}
