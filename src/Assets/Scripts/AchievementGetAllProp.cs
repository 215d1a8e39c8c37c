/*
 * Achievement that succeeds only when GamePropsManager's prop lock reports every prop unlocked; in
 * every other case IsSuccess returns false.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;

//  Get All Prop

public class AchievementGetAllProp : AchievementBase 
{

	public AchievementGetAllProp(AchievementType id, string name, string desc, int icon): 
		base(id, name, desc, icon )
	{
	}
	
	public override bool IsSuccess()
	{
		bool id = GamePropsManager.Instance.propLock.IsAllPropUnlocked();
		if (id)
			return true;
		return false;
	}
}
