/*
 * Holds one achievement's id, name, description, icon index and achieved flag, which starts false.
 * Subclasses override IsSuccess to decide whether the achievement's condition holds.
 */
using UnityEngine;

// achievement base class


using Brivenex.AC.Common;

public class AchievementBase
{
	public AchievementType m_id;
	public string m_strName;
	public string m_strDescription;
	public bool   m_bAchieved;
	public int    m_iIconImage;

	public AchievementBase(
		AchievementType id,
		string name, 
		string desc,
		int icon)
	{
		m_id			 = id;
		m_strName		 = name;
		m_strDescription = desc;
		m_bAchieved		 = false;
		m_iIconImage	 = icon;
	}
	
	public virtual bool IsSuccess()
	{
		return true;
	}
};
