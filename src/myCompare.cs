/*
 * Orders MOD_GRE_FuncItem objects through the non-generic IComparer: higher device codes come
 * first, except that 0x80 precedes 0x81, and items sharing a code run by ascending address.
 */
using System;
using System.Collections;

namespace BradeVel.Drivers.MOD_GRE
{
	public class myCompare : IComparer
	{
		public int Compare(Object x, Object y) 
		{
			if (((MOD_GRE_FuncItem)x).uiDevCode == ((MOD_GRE_FuncItem)y).uiDevCode)
			{
				// For example, addresses 5 and 9 give -4, so 5 comes first.
				return (int)((MOD_GRE_FuncItem)x).uiAddress - (int)((MOD_GRE_FuncItem)y).uiAddress;
			}
			else if (((MOD_GRE_FuncItem)x).uiDevCode==0x80 || ((MOD_GRE_FuncItem)x).uiDevCode==0x81)
			{
				// Only the pair 0x80 and 0x81 sorts ascending: 0x80 before 0x81.
				if ((((MOD_GRE_FuncItem)x).uiDevCode ^ ((MOD_GRE_FuncItem)y).uiDevCode) == 1)
				{
					return (int)((MOD_GRE_FuncItem)x).uiDevCode-(int)((MOD_GRE_FuncItem)y).uiDevCode;
				}
				else
				{
					// Against any other code, descending order holds: x=0x80, y=2 gives -126, so x
					// comes first.
					return (int)((MOD_GRE_FuncItem)y).uiDevCode-(int)((MOD_GRE_FuncItem)x).uiDevCode;
				}
			}
			else if (((MOD_GRE_FuncItem)x).uiDevCode==0 || ((MOD_GRE_FuncItem)x).uiDevCode==1)
			{
				// Codes 0 and 1 sort descending like the rest: x=0, y=1 returns 1, so 1 comes
				// before 0.
				if (((MOD_GRE_FuncItem)x).uiDevCode-((MOD_GRE_FuncItem)y).uiDevCode==1 || ((MOD_GRE_FuncItem)x).uiDevCode-((MOD_GRE_FuncItem)y).uiDevCode==uint.MaxValue)
				{
					return (int)((MOD_GRE_FuncItem)y).uiDevCode-(int)((MOD_GRE_FuncItem)x).uiDevCode;
				}
				else
				{
					return (int)((MOD_GRE_FuncItem)y).uiDevCode-(int)((MOD_GRE_FuncItem)x).uiDevCode;
				}
			}
			else
			{
				return (int)((MOD_GRE_FuncItem)y).uiDevCode-(int)((MOD_GRE_FuncItem)x).uiDevCode;
			}
		}
	}
}
