/*
 * Defines an active prop that heals the player by 20 current health when used and briefly shows an
 * effect at the player. The effect prefab is loaded once through BaseLoader and spawned in
 * OnLoaded. DestroyAddBloodEffect removes it one second later. Coroutines run on the
 * PlayerController because this data object has no MonoBehaviour of its own. Undo takes the 20
 * health back.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using System.Collections.Generic;

using System;
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.Helper;
using System.Collections;
using Brivenex.AC.Data;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class AvalongData : GamePropActive
    {

        /// <summary>
        /// Spawned effect instance. After Destroy, Unity's overloaded null check makes it compare
        /// as null, so the next Do loads a fresh copy.
        /// </summary>
        private UnityEngine.Object effect;
        public AvalongData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                if (_playerDamage != null)
                {
                    _playerDamage.CurrentHealth += 20;
                }

                PlayerController pc = GameObject.FindObjectOfType<PlayerController>();
                if (pc == null) return false;
                // A live effect is toggled off and on to restart it and gets a new one-second
                // timer. Otherwise the prefab is loaded and OnLoaded spawns it.
                if (effect == null)
                    pc.StartCoroutine(Foundation.BaseLoader.Instance.Load("Add blood_1", OnLoaded));
                else
                {
                    (effect as GameObject).SetActive(false);
                    (effect as GameObject).SetActive(true);
                    pc.StartCoroutine(DestroyAddBloodEffect());
                }
            }

            return b;
        }

        /// <summary>
        /// BaseLoader callback. It parents the new instance to the player so it moves with them,
        /// then schedules its removal.
        /// </summary>
        private void OnLoaded(GameObject go)
        {
            PlayerController pc = GameObject.FindObjectOfType<PlayerController>();
            if (pc == null) return;
            effect = GameObject.Instantiate(go, pc.GetPlayerHeadPos(), Quaternion.identity);
            (effect as GameObject).transform.SetParent(pc.transform, false);
            pc.StartCoroutine(DestroyAddBloodEffect());
        }

        IEnumerator DestroyAddBloodEffect()
        {
            yield return new WaitForSeconds(1);
            if (effect != null)
            {
                GameObject.Destroy(effect);
            }
        }

        public override void Undo()
        {
            PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
            if (_playerDamage != null)
            {
                _playerDamage.CurrentHealth -= 20;
            }
        }

        /// <summary>
        /// Runs the base serDo step, then Do, so the heal and effect happen again.
        /// </summary>
        public override void serDo()
        {
            base.serDo();
            this.Do();
        }
    }
}
