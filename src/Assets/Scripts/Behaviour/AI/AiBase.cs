/*
 * Base for AI behaviours: each getter looks up its component on the first call and keeps it, so
 * later calls skip the search, and ServiceLocator reaches the owning character's service container
 * through the cached controller.
 */
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using LawSoft.Ioc.Interface;
using UnityEngine;

namespace Brivenex.AC.Behaviour.AI
{
    /// <summary>
    /// AI行为基类，提供角色控制器、服务容器与寻路组件
    /// </summary>
    public abstract class AiBase : PropertyReceiver
    {
        private ICharBasicController _charBasic;

        private Transform _tr;

        private PathFindingAi _pathFindingAi;

        /// <summary>
        /// 所属角色控制器
        /// </summary>
        public ICharBasicController CharBasic
        {
            get { return _charBasic ?? (_charBasic = GetComponent<ICharBasicController>()); }
        }

        /// <summary>
        /// 所属角色的服务容器
        /// </summary>
        public ISimpleIoc ServiceLocator
        {
            // Goes through CharBasic, so the first access also finds the controller; this needs an
            // ICharBasicController on the same GameObject.
            get { return CharBasic.ServiceLocator; }
        }

        public Transform Tr
        {
            get { return _tr ?? (_tr = transform); }
        }

        public PathFindingAi PathFindingAi
        {
            get { return _pathFindingAi ?? (_pathFindingAi = GetComponent<PathFindingAi>()); }
        }
    }
}
