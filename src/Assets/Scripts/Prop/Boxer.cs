/*
 * Defines a passive prop that hides the player inside a box on each preview-scene load. The player
 * is shown again on the first damage, active prop, bomb, mask or aim input. Boxer is the
 * scene-side wrapper that stores a BoxerData and exposes it through a property set for saving and
 * loading; BoxerData holds the effect. Do subscribes InBox to SceneManager.OnPreviewSceneLoad.
 * InBox sets IsVisible to false and hooks the reveal events, and each of those calls Undo to
 * restore visibility and unhook them.
 */
using UnityEngine;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Behaviour.Monster;
using Brivenex.AC.Data;
using Brivenex.AC.Factory;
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

namespace Brivenex.AC.Prop
{
    public class Boxer : GameProp
    {
        [SerializeField]
        private BoxerData _data;

        /// <summary>
        /// Setting Data also runs Initial, so a value restored through DataProperty goes through
        /// the base initialization too.
        /// </summary>
        public BoxerData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as BoxerData;
        }

        public override void Initial(GamePropBase data)
        {
            this._data = data as BoxerData;

            base.Initial(data);
        }


        /// <summary>
        /// The base call fills the inherited propertySet first; this entry, holding the data object
        /// itself, is appended after it.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        /// <summary>
        /// Returns the namespace-qualified class name as a literal, so it has to be changed by hand
        /// if the class is renamed or moved.
        /// </summary>
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Boxer";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BoxerData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Does nothing unless rece is a Boxer. An unserialized value is used as the BoxerData
            /// object directly; a serialized one is parsed as JSON from the value's string form.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as Boxer;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as BoxerData;
                    }
                    else
                    {
                        temp.Data = JsonHelper.DeserializeWithoutD<BoxerData>(this.Value.ToString());
                    }
                }
            }
        }
    }



    [System.Serializable]
    public class BoxerData : GamePropPassive
    {
        /// <summary>
        /// Restore path: after Do re-applies the prop, a player that is already hidden gets InBox
        /// at once, so the reveal handlers are hooked again without waiting for a scene load.
        /// </summary>
        public override void serDo()
        {
            base.serDo();

            this.Do();

            var player = Object.FindObjectOfType<PlayerController>();
            if (player != null && !player.IsVisible)
            {
                InBox(this, System.EventArgs.Empty);
            }
        }

        public override bool Do()
        {
            var bol = base.Do();

            if (bol)
            {
                // Subscribes only when the base accepts the prop. The handler then runs on every
                // later preview-scene load, because Undo does not remove it.
                SceneManager.Instance.OnPreviewSceneLoad += InBox;
            }

            return bol;
        }

        void InBox(object sender, System.EventArgs e)
        {
            var player = Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }

            // When a boss is present, the player is forced visible and no reveal handlers are
            // hooked.
            var boss = Object.FindObjectOfType<Brivenex.AC.Controller.Boss.BossController>();
            if (boss != null)
            {
                player.IsVisible = true;
                return;
            }

            player.IsVisible = false;
            var dam = Object.FindObjectOfType<PlayerDamageBehaviour>();
            if (dam != null)
            {
                dam.OnInjuried += OnDamage;
            }

            var prop = Object.FindObjectOfType<PlayerEquipPropsBehaviour>();
            if (prop != null)
            {
                prop.OnActiveGamePropsUsed += OnUseProp;
                prop.OnBombUsed += OnUseProp;
            }

            var mask = Object.FindObjectOfType<PlayerMaskEquipBehaviour>();
            if (mask != null)
            {
                mask.OnMaskUsed += OnUseProp;
            }

            var aim = player.ServiceLocator.GetInstance<IRangeAimService>() as PlayerRangeAimService;
            if (aim != null)
            {
                aim.OnAimInputed += OnAttacking;
            }
        }

        void OnAttacking(object sender, System.EventArgs e)
        {
            this.Undo();
        }

        void OnUseProp(object sender, System.EventArgs e)
        {
            this.Undo();
        }

        void OnDamage(object sender, System.EventArgs e)
        {
            this.Undo();
        }

        /// <summary>
        /// Removing a handler that was never added is a no-op for C# events, so Undo can run even
        /// after InBox returned early.
        /// </summary>
        public override void Undo()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }
            player.IsVisible = true;

            var dam = Object.FindObjectOfType<PlayerDamageBehaviour>();
            if (dam != null)
            {
                dam.OnInjuried -= OnDamage;
            }

            var prop = Object.FindObjectOfType<PlayerEquipPropsBehaviour>();
            if (prop != null)
            {
                prop.OnActiveGamePropsUsed -= OnUseProp;
                prop.OnBombUsed -= OnUseProp;
            }

            var mask = Object.FindObjectOfType<PlayerMaskEquipBehaviour>();
            if (mask != null)
            {
                mask.OnMaskUsed -= OnUseProp;
            }

            var aim = player.ServiceLocator.GetInstance<IRangeAimService>() as PlayerRangeAimService;
            if (aim != null)
            {
                aim.OnAimInputed -= OnAttacking;
            }
        }
    }
}
