/*
 * Three wall-tile enums whose zero defaults are Primary, Empty and Empty.
 */
using UnityEngine;
using System;

namespace WuZiLianZhu
{
	public enum WallTileType
	{ 
		Primary,
		Medium,
		Hight
	}

	public enum WallTileLevel
	{
		Empty,
		Single,
		Double,
		Treble
	}

	public enum WallEquipType
	{ 
		Empty,
		Shield
	}
}
