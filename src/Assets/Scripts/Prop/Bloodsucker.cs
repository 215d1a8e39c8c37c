/*
 * Keeps one shared, eagerly created instance. Its propList acts as a registry of prop names: Cloak
 * records its name there to block a second activation, and Clear empties it. The class also has
 * helpers that attach a prefab under the player and choose the player's Spine skin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Audio;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Helper;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Service.RangeCombat;
using KnockbackFramework;
using Brivenex.AC.Behaviour.Boss;
using BehaviorDesigner.Runtime;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Analytics;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class Bloodsucker
    {
        public bool bSuc = false;
        public List<string> propList = new List<string>();
        private Vector3 OffsetPosition = new Vector3(0, -1f, 0);
        public static Bloodsucker Instance { get { return _instance; } }
        /// <summary>
        /// Created once when the class is first used, so Instance always returns this same object.
        /// </summary>
        private static readonly Bloodsucker _instance = new Bloodsucker();
        public void Do()
        {
        }
        /// <summary>
        /// Parents the copy to the player so it follows it, then places it 0.6 units below the
        /// player's origin. Nothing happens when there is no PlayerController in the scene.
        /// </summary>
        private void OnLoaded(GameObject go)
        {
            var player = Object.FindObjectOfType<PlayerController>();

            if (player == null)
                return;

            var obj = Object.Instantiate(go);

            obj.transform.parent = player.gameObject.transform;
            obj.transform.localPosition = new Vector3(0, -0.6f, 0);

            obj.AddComponent<PlayerSpineAnimController>();
        }

        IEnumerator SetSkin()
        {
            // Yielding a plain value resumes on the next frame, so the lookups below run one frame
            // later.
            yield return 1;

            var mask = Object.FindObjectOfType<PlayerMaskEquipBehaviour>();
            var ctl = Object.FindObjectOfType<PlayerController>();
            var anim = ctl.gameObject.GetComponentInChildren<SkeletonAnimation>();

            // Skin order: 'Box' while the player is hidden, otherwise the equipped mask's
            // TextureId, otherwise 'Defaults'.
            if (!ctl.IsVisible)
            {
                anim.skeleton.SetSkin("Box");
            }
            else
            {
                if (mask.CurrentMask != null)
                {
                    anim.skeleton.SetSkin(mask.CurrentMask.TextureId);
                }
                else
                {
                    anim.skeleton.SetSkin("Defaults");
                }
            }
        }
        public void Undo()
        {

        }

        public void Clear() 
        {
            propList.Clear();
        }
    }
}
