/*
 * Contact damage as in CloseHurtBehaviour, except that colliders whose object carries a
 * FriendlyPoisionFlyCharController or FriendlySpiderAiCharController are never passed to the base
 * trigger handling.
 */
using Brivenex.AC.Base;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Data;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
    /// <summary>
    /// 近战伤害脚本
    /// </summary>
    [RequireComponent(typeof (BoxCollider))]
    public class TrapCloseHurtBehaviour : CloseHurtBehaviour
    {

		protected override void OnTriggerStay(Collider other)
		{
             // Only the collider's own GameObject is checked, not its parents.
             if (other.gameObject.GetComponent<FriendlyPoisionFlyCharController>() != null) return;
            if (other.gameObject.GetComponent<FriendlySpiderAiCharController>() != null) return;
            base.OnTriggerStay(other);

        }

	}
}
