/*
 * A singleton that collects spawn points from XiaoQiangRespawn objects and hands out a random one
 * with a small offset. The list is cleared whenever the scene manager raises its
 * preview-scene-load event, so points from an earlier scene are not reused, and later
 * registrations rebuild it.
 */
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System;
using System.Collections.Generic;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	/// <summary>
	/// 专门用来管理刷新的蜘蛛
	/// </summary>
	public class SpiderRespawnMng
	{

	    readonly List<Vector3> _respawnList = new List<Vector3>();

	    /// <summary>
	    /// Runs once, from the static field initializer, and subscribes to SceneManager.Instance at
	    /// that moment.
	    /// </summary>
	    private SpiderRespawnMng()
	    {
	        SceneManager.Instance.OnPreviewSceneLoad += Reset;
	    }

	    private static readonly SpiderRespawnMng _instance = new SpiderRespawnMng();

	    public static SpiderRespawnMng Instance
	    {
	        get { return _instance; }
	    }

	    void Reset(System.Object sender, System.EventArgs e)
	    {
	        Clear();
	    }

	    public void Clear()
		{			
			_respawnList.Clear();
		}

		public void AddRespawner(XiaoQiangRespawn respawn)
		{
			// Only the position at registration time is stored; later moves of the respawner are
			// not tracked.
			_respawnList.Add(respawn.transform.position);
		}

		public Vector3 GetRespawnPos()
		{
			// With no registered points the result is the origin.
			Vector3 pos = Vector3.zero;
			if(_respawnList !=null && _respawnList.Count >0)
			{
				int randomNum = UnityEngine.Random.Range(0,_respawnList.Count);
				if(_respawnList.Count > randomNum)
				{
					 // Adds up to 2 units of offset on x and y and leaves z unchanged; a point at
					 // (4,1,0) gives a result between (2,-1,0) and (6,3,0).
					 pos = _respawnList[randomNum]+new Vector3(UnityEngine.Random.Range(-2f,2f),UnityEngine.Random.Range(-2f,2f),0);
				}
			}
			
			return pos;
		}


	}
}
