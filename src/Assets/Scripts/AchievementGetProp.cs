/*
 * Achievement subclass whose IsSuccess returns true unconditionally; its constructor passes every
 * argument to AchievementBase.
 */
using UnityEngine;
using Brivenex.AC.Common;

public class AchievementGetProp : AchievementBase
{
	public AchievementGetProp(AchievementType id, string name, string desc, int icon): 
		base(id, name, desc, icon )
	{
	}
	
	public override bool IsSuccess()
	{
		return true;
	}
}
