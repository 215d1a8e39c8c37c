/*
 * Tracks a boss's combined health for the HP bar. Start either listens to one core damage
 * component, copying its current and max health on each change, or subscribes to every listed part
 * and sums their health. HpPercent is derived from these totals, and the BossHP UI found in the
 * scene is hidden once the core, or the last listed part, is destroyed.
 */
using Brivenex.AC.EventArgs;
using Brivenex.AC.PartialDamage;
using Brivenex.AC.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC {
    public class BossManager : MonoBehaviour {
        public List<DamageBehaviour> _bossDamage;
        public ManagePartialDamageBehaviour _bossCoreDamage;
        public float _bossHp;
        public float _bossMaxHp;
        private float _hpPercent;

        /// <summary>
        /// Recomputed on every read from the current totals: parts at 30/50 and 20/50 give totals
        /// of 50 and 100, so 0.5. A max of 0 yields NaN or infinity rather than an exception.
        /// </summary>
        public float HpPercent {
            get {
                _hpPercent = _bossHp / _bossMaxHp;
                return _hpPercent;
            }
        }


        /// <summary>
        /// 初始化一些boss的总体数据
        /// </summary>
        void Start() {
            _hpPercent = 1;
            // An assigned core takes precedence, and the part list is used only when no core is
            // set.
            if (_bossCoreDamage != null) {
                _bossCoreDamage.OnHealthChanged += delegate (object o,
                                                                                                                                        HealthEventArgs e) {
                    _bossHp = (o as ManagePartialDamageBehaviour).CurrentHealth;
                    _bossMaxHp = (o as ManagePartialDamageBehaviour).MaxHealth;
                };

                _bossCoreDamage.OnDestroyed += delegate (object o,
                                                                                                                                          DestroyCharEventArgs e) {
                    var bossHP = UnityEngine.Object.FindObjectOfType<BossHP>();
                    bossHP.SetUIActive(bossHP._bossHpUI, false);
                };
            }
            else {
                //old
                foreach (var boss in _bossDamage) {
                    boss.OnHealthChanged += SC_BossHPChange;
                    _bossHp += boss.CurrentHealth;
                    _bossMaxHp += boss.MaxHealth;
                    boss.OnDestroyed += delegate (object o,
                                                                                                                 DestroyCharEventArgs e) {
                        // Removing the part shrinks the list that BossHpChange sums over, and the
                        // UI stays visible while any part remains.
                        _bossDamage.Remove(o as DamageBehaviour);
                        var bossHP = UnityEngine.Object.FindObjectOfType<BossHP>();
                        bossHP.SetUIActive(bossHP._bossHpUI, _bossDamage.Count != 0);
                    };
                }
            }
        }

        public void SC_BossHPChange(object sender,
                                                                  System.EventArgs e) {
            BossHpChange();
        }

        /// <summary>
        /// Both totals are reset before summing, so each call reflects only the parts still in the
        /// list.
        /// </summary>
        public void BossHpChange() {
            _bossHp = 0;
            _bossMaxHp = 0;
            foreach (var boss in _bossDamage) {
                _bossHp += boss.CurrentHealth;
                _bossMaxHp += boss.MaxHealth;
            }
        }
    }
}
