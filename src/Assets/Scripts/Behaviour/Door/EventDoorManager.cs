/*
 * Single global registry of event doors that hands out IDs and looks doors up by them. Doors add
 * themselves on load and remove themselves by ID when destroyed. Lookups scan the list in
 * insertion order.
 */
using System.Collections.Generic;
using Brivenex.AC.Behaviour.Door;
using UnityEngine;

/// <summary> 事件门管理器  请使用此全局管理器脚本访问Door相关内容 </summary>
public class EventDoorManager
{
	//存放事件门脚本的列表
	public List<EventDoorBehaviour> doorList = new List<EventDoorBehaviour>( );

    /// <summary>
    /// Next ID to hand out. It starts at 0 and is incremented after each assignment.
    /// </summary>
    public int eventDoorCurID; 
	private static readonly EventDoorManager _instance = new EventDoorManager( );

	public static EventDoorManager Instance
	{
		get { return _instance; }
	}

	/// <summary>供外部调用，将Door添加到管理器中</summary>
	/// <param name="door"></param>
	public void AddEventDoor(EventDoorBehaviour door)
	{
		doorList.Add( door );
		// A door whose ID is already set, for example restored from saved data, keeps that ID.
		if( door.ID < 0 )
		{
			door.ID = eventDoorCurID++;
		}
	}

	/// <summary>供外部调用，移除管理器中的Door脚本</summary>
	/// <param name="id"></param>
	public void RemoveEventDoor(int id)
	{
		EventDoorBehaviour door = FindEventDoor( id );
		if( door != null )
		{
			doorList.Remove( door );
		}
	}

	/// <summary>通过ID查找管理器中的Door脚本</summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public EventDoorBehaviour FindEventDoor(int id)
	{
		// Returns the first door with a matching ID, or null when none matches.
		EventDoorBehaviour target = null;
		foreach( var door in doorList )
		{
			if( door.ID == id )
			{
				target = door;
				break;
			}
		}

		return target;
	}
}
