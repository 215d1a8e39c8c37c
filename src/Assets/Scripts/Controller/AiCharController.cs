/*
 * Base for AI characters that keeps the IDs of the event doors tied to this character. When the
 * IDamage from ServiceLocator raises OnDestroyed, each listed door found by EventDoorManager is
 * removed and missing doors are skipped. The list is then emptied, so a repeat event removes
 * nothing.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Controller
{
    /// <summary>
    /// AI角色控制器
    /// </summary>
    public abstract class AiCharController : CharBasicController
    {
        /// <summary>
        /// 该角色所属的事件门，角色死亡时通知事件门
        /// </summary>
        [HideInInspector]
        public EventDoorIDs EventDoorIDList = new EventDoorIDs();

        protected override void Start()
        {
            base.Start();
            var damage = ServiceLocator.GetInstance<IDamage>();
            if (damage != null)
            {
                damage.OnDestroyed += (s, e) => RemoveFromEventDoors();
            }
        }

        private void RemoveFromEventDoors()
        {
            foreach (var id in EventDoorIDList.IDs)
            {
                var door = EventDoorManager.Instance.FindEventDoor(id);
                if (door != null)
                {
                    door.Remove();
                }
            }
            EventDoorIDList.IDs.Clear();
        }

        /// <summary>
        /// Serializable so Unity still saves the ID list while HideInInspector keeps it out of
        /// view.
        /// </summary>
        [Serializable]
        public class EventDoorIDs
        {
            public List<int> IDs = new List<int>();
        }
    }
}
