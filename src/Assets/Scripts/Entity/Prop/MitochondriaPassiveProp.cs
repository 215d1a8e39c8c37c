/*
 * Implements a passive prop that refills the player's soul meter over time and shows an effect
 * above the player's head while the meter is not full. Do starts the RestoreMP coroutine and keeps
 * its enumerator so that Undo can stop the same instance. It also subscribes SoulFulled to
 * DrainSoulBehaviour.OnSoulFull when that behaviour exists. Each second the loop adds _addMP to
 * CurrentSoul. When no effect is present and the soul is below MaxSoul, it loads "Add blue_1", and
 * OnLoaded attaches it to the player. The effect object is destroyed when the soul fills and on
 * Undo.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using System;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [SupportSceneSerialize]
    public class MitochondriaPassiveProp : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, MitochondriaData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                MitochondriaPassiveProp factory = rece as MitochondriaPassiveProp;
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as MitochondriaData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<MitochondriaData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private MitochondriaData _data;

        [ExposeProperty]
        public MitochondriaData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as MitochondriaData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as MitochondriaData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.MitochondriaPassiveProp";
        }
    }

    [Serializable]
    public class MitochondriaData : GamePropPassive
    {
        /// <summary>
        /// Soul added per one-second tick; with the default 0.5, ten ticks add 5.0.
        /// </summary>
        [SerializeField]
        private float _addMP = 0.5f;

        /// <summary>
        /// Holds the instantiated effect; while it is null, or destroyed, the loop may load a new
        /// one.
        /// </summary>
        private UnityEngine.Object effect;
        /// <summary>
        /// Nothing here sets this false, so the loop ends only when Undo stops the enumerator.
        /// </summary>
        private bool bLoop = true;
        [NonSerialized]
        private IEnumerator _restoreMP;

        public MitochondriaData()
        {
        }

        public override bool Do()
        {
            // The enumerator is stored before it starts so that StopIE in Undo receives the same
            // instance; a second Do overwrites the stored reference.
            BrivenexCoroutine.StartIE(_restoreMP = RestoreMP());
            DrainSoulBehaviour behaviour = UnityEngine.Object.FindObjectOfType<DrainSoulBehaviour>();
            if (behaviour != null)
            {
                // The subscription is made only if a DrainSoulBehaviour already exists when Do
                // runs; one that appears later is not hooked.
                behaviour.OnSoulFull += SoulFulled;
            }

            return true;
        }

        private void SoulFulled(object sender, System.EventArgs e)
        {
            //销毁特效

            if (effect != null)
            {
                // Unity's overloaded == treats a destroyed object as null, so after this the loop
                // can spawn a new effect once the soul drops below max again.
                UnityEngine.Object.Destroy(effect);
            }
        }

        public override void Undo()
        {
            base.Undo();
            // Stops the coroutine through the reference kept in Do.
            BrivenexCoroutine.StopIE(_restoreMP);

            //销毁特效

            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }

        private IEnumerator RestoreMP()
        {
            while (bLoop)
            {
                DrainSoulBehaviour mp = UnityEngine.Object.FindObjectOfType<DrainSoulBehaviour>();
                if (mp == null)
                {
                    // Waits one frame and tries again, so the loop idles until a
                    // DrainSoulBehaviour appears.
                    yield return null;
                    continue;
                }

                // The effect is requested only when none exists and the meter is not at its
                // maximum.
                if(effect == null && mp.CurrentSoul != mp.MaxSoul)
                {
                    //获取到点,生成对应的特效
                    Vector3 vPos = new Vector3(0, 2.64f, 0);
                    PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
                    // Loading runs as a coroutine on the player, and OnLoaded receives the loaded
                    // prefab.
                    player.StartCoroutine(BaseLoader.Instance.Load("Add blue_1", OnLoaded));
                }

                // The addition happens every tick whether or not an effect was requested.
                mp.CurrentSoul += _addMP;

                yield return new WaitForSeconds(1);
            }
        }

        private void OnLoaded(GameObject go)
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            // Instantiated at the head position and then parented with worldPositionStays false,
            // so that position vector is kept as a local offset from the player.
            effect = UnityEngine.Object.Instantiate(go, player.GetPlayerHeadPos(), Quaternion.identity);
            (effect as GameObject).transform.SetParent(player.transform, false);
        }

        public override void serDo()
        {
            base.serDo();
            // Re-runs Do after the base step, which starts a new coroutine and subscribes
            // SoulFulled again.
            Do();
        }

    }
}
