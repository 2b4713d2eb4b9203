/*
 * Integer codes for clear targets, starting at 1 so a default value of 0 matches no member.
 */
using KGFUtility;
using UnityEngine;

namespace WuZiLianZhu
{
	public enum TALVOZOClearModeType
	{
		/// <summary>
		/// Each letter takes four consecutive codes: A is 1 to 4 and G is 25 to 28.
		/// </summary>
		ElementALv3 = 1,
		ElementALv4,
		ElementALv5,
		ElementALv6,
				
		ElementBLv3,
		ElementBLv4,
		ElementBLv5,
		ElementBLv6,

		ElementCLv3,
		ElementCLv4,
		ElementCLv5,
		ElementCLv6,
		
		ElementDLv3,
		ElementDLv4,
		ElementDLv5,
		ElementDLv6,
		
		ElementELv3,
		ElementELv4,
		ElementELv5,
		ElementELv6,
		
		ElementFLv3,
		ElementFLv4,
		ElementFLv5,
		ElementFLv6,
		
		ElementGLv3,
		ElementGLv4,
		ElementGLv5,
		ElementGLv6,
		
		/// <summary>
		/// The specials take codes 29 to 35, so Jelly later lands on 38.
		/// </summary>
		ElementASpecial,
		ElementBSpecial,
		ElementCSpecial,
		ElementDSpecial,
		ElementESpecial,
		ElementFSpecial,
		ElementGSpecial,
		
		ElementAnySpecial,
		ElementAny,
		
		Jelly,
		Stone,
		Caterpillar,
		FlyBug,
		BigGuy }
}
