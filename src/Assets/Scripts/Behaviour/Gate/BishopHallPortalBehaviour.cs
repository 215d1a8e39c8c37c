/*
 * A hall portal that is enabled only after exactly four groups have been played; its own Awake
 * sets this instead of the base class's Group check.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    [ExecuteInEditMode]
    public class BishopHallPortalBehaviour : HallPortalBehaviour
    {

        private void Awake()
        {
            if (SceneManager.Instance.PlayedGroup.Count == 4)
            {
                IsEnabled = true;
            }
            else
            {
                IsEnabled = false;
            }
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Gate.BishopHallPortalBehaviour";
        }
    }
}
