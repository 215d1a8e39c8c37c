/*
 * Drives the Spine skeletons under a boss object from damage, colour and ranged-combat events.
 * Awake finds the damage and character components and collects every SkeletonAnimation in the
 * children. It then subscribes to the damage and colour events, so both components must exist on
 * this object or a parent before it wakes. Start later reaches the scene's partial-damage manager
 * to get its ranged-combat service. Each time that service is ready to fire, Start's handler marks
 * it valid.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Interface;
using Brivenex.AC.PartialDamage;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Boss
{
    public class BeelzebubSpineAnimController : MonoBehaviour
    {
        protected const string DeathAnimationName = "Death";

        private bool _isParent;
        private IDamage _damage;
        private ICharBasicController _charBasic;
        private IRangeCombatService _rangeCombatService;
        private EnemyNormalCombatService _enemyNormalCombatService;

        private SkeletonAnimation[] _skeleton;

        private void Awake()
        {
            _damage = GetComponent<DamageBehaviour>();
            // With no DamageBehaviour on this object, both the damage source and the character
            // controller are taken from the parents, so the two lookups stay on the same level.
            if (_damage == null)
            {
                _damage = GetComponentInParent<DamageBehaviour>();
                _isParent = true;
                _charBasic = GetComponentInParent<CharBasicController>();
            }
            else
            {
                _charBasic = GetComponent<CharBasicController>();
            }

            _skeleton = GetComponentsInChildren<SkeletonAnimation>();

            _damage.OnPreviewDestroy += OnPreviewDestroy;
            _charBasic.OnColorChanged += OnColorChanged;
        }

        private void Start()
        {
            _rangeCombatService = FindObjectOfType<ManagePartialDamageBehaviour>().GetComponent<CharBasicController>().ServiceLocator.GetInstance<IRangeCombatService>();
            if (_rangeCombatService != null)
            {
                _enemyNormalCombatService = _rangeCombatService as EnemyNormalCombatService;
                _rangeCombatService.OnReadyFired += delegate
                {
                    _enemyNormalCombatService.Valid = true;
                };
            }
        }


        protected virtual void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {
            foreach (var item in _skeleton)
            {
                // Death goes on track 0 of every collected skeleton and does not loop.
                item.state.SetAnimation(0, DeathAnimationName, false);
            }
        }

        private void OnColorChanged(object sender, ColorEventArgs e)
        {
            foreach (var item in _skeleton)
            {
                // Only red, green and blue are copied, so each skeleton keeps its own alpha.
                var color = e.Color;
                item.skeleton.R = color.r;
                item.skeleton.G = color.g;
                item.skeleton.B = color.b;
            }
        }
    }
}
