/*
 * Copies the firing settings set on this object in the inspector into its range-combat service
 * when the object starts. The settings are copied once, so later changes to these fields do not
 * reach the service.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Assets.Scripts.Controller
{
    public class SceneOrgansController : CharBasicController
    {
        private IRangeCombatService _iRangeCombatService;
        private SceneOrgansCombatService _sceneOrgansCombatService;
        public float BaseAngle=90f;
        public Vector3 BulletOffset;
        public bool  ValidFire;
        protected override void Start()
        {
            base.Start();
           // ServiceLocator comes from the base class, and base.Start runs first so the base setup
           // is in place before the lookup.
           _iRangeCombatService= ServiceLocator.GetInstance<IRangeCombatService>();
            // The "as" cast gives null for any other IRangeCombatService implementation; in that
            // case the three settings below are never applied.
            _sceneOrgansCombatService = _iRangeCombatService as SceneOrgansCombatService;
            if (_sceneOrgansCombatService != null)
            {
                _sceneOrgansCombatService.BaseAngle = BaseAngle;
                _sceneOrgansCombatService.BulletOriOffSet = BulletOffset;
                _sceneOrgansCombatService.IsValid = ValidFire;
            }
        }
    }
}
