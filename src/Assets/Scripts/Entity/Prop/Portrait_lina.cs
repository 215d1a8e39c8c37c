/*
 * Turns each player shot into soul points on the scene's DrainSoulBehaviour once the prop's
 * passive data is activated. Portrait_lina holds a Portrait_linaData instance, and its nested
 * DataProperty writes that instance back into the prop when property data is loaded, either
 * directly or from JSON. Portrait_linaData.Do hooks RestoreMP onto the ranged combat service's
 * OnReadyFired event and SoulFulled onto OnSoulFull, and Undo removes both. While soul is below
 * maximum, a shot also spawns a temporary "Add blue_1" effect on the player, which is destroyed
 * after two seconds, when soul fills, or on Undo.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using System;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class Portrait_lina : GameProp
    {
        /// <summary>
        /// Carries the prop's data through the property set; LoadData targets the object in rece
        /// and does nothing when that is not a Portrait_lina.
        /// </summary>
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, Portrait_linaData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                Portrait_lina factory = rece as Portrait_lina;
                if(factory)
                {
                    // When bSerialize is false, Value already holds a Portrait_linaData object;
                    // otherwise Value is read as JSON text and deserialized into a new instance.
                    if (!bSerialize)
                    {
                        factory.Data = Value as Portrait_linaData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<Portrait_linaData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private Portrait_linaData _data;

        /// <summary>
        /// Assigning runs Initial, so the base prop is re-initialized with the new data, whereas
        /// SetData only stores the reference.
        /// </summary>
        public Portrait_linaData Data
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
            _data = data as Portrait_linaData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as Portrait_linaData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Registers the current data under "DataProperty" so DataProperty.LoadData can restore
            // it later.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Portrait_lina";
        }
    }

    [Serializable]
    public class Portrait_linaData : GamePropPassive
    {
        private UnityEngine.Object effect;

        [SerializeField]
        private int _restoreMP = 3;//回复的魔力值=_restoreMP * 子弹数量


        public Portrait_linaData()
        {
        }

        /// <summary>
        /// Handlers are attached only when base.Do succeeds, and it returns false with nothing
        /// hooked if the scene has no PlayerController.
        /// </summary>
        public override bool Do()
        {
            bool bDo = base.Do();
            if(bDo)
            {
                PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

                if (player == null)
                {
                    return false;
                }

                //判断玩家使用的射击方法
                Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
                // RestoreMP now runs on every OnReadyFired until Undo removes it.
                serice.OnReadyFired += RestoreMP;

                DrainSoulBehaviour behaviour = UnityEngine.Object.FindObjectOfType<DrainSoulBehaviour>();
                if (behaviour != null)
                {
                    behaviour.OnSoulFull += SoulFulled;
                }
            }
            return bDo;
        }


        /// <summary>
        /// The loader calls this with the loaded asset; the copy is created at the player's head
        /// position, parented to the player and scheduled for removal.
        /// </summary>
        private void OnLoaded(GameObject go)
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

            if (player == null)
            {
                return;
            }

            effect = UnityEngine.Object.Instantiate(go, player.GetPlayerHeadPos(), Quaternion.identity);
            (effect as GameObject).transform.SetParent(player.transform, false);

            player.StartCoroutine(DestroyEffect());
        }

        private void RestoreMP(object sender, System.EventArgs arg)
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

            if (player == null)
            {
                return;
            }

            DrainSoulBehaviour mp = UnityEngine.Object.FindObjectOfType<DrainSoulBehaviour>();
            if (mp == null)
            {
                return;
            }

            // Unity's null check is true once the effect has been destroyed, so a later shot can
            // spawn a new one; none spawns while soul is full.
            if (effect == null && mp.CurrentSoul != mp.MaxSoul)
            {
                //获取到点,生成对应的特效
                player.StartCoroutine(BaseLoader.Instance.Load("Add blue_1", OnLoaded));
            }

            Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;

            Service.RangeShot.PlayerRandomSpiralShotService sericePr = serice.RangeShotService as Service.RangeShot.PlayerRandomSpiralShotService;

            // The random spiral shot service counts bullets with PengHuBulletNum, and every other
            // shot service with BulletNum.
            if (sericePr != null)
            {
                // Aim modes are tested from sixteen directions down to one, so the widest active
                // mode sets the multiplier: for example, BulletNum 2 with FourDirectionAim and the
                // default _restoreMP of 3 adds 2 * 3 * 4 = 24 soul.
                if (serice.Data.SixteenDirectionAim)
                {
                    mp.CurrentSoul += serice.Data.PengHuBulletNum * _restoreMP * 16;
                }
                else if (serice.Data.FourDirectionAim)
                {
                    mp.CurrentSoul += serice.Data.PengHuBulletNum * _restoreMP * 4;
                }
                else if (serice.Data.DoubleAim)
                {
                    mp.CurrentSoul += serice.Data.PengHuBulletNum * _restoreMP * 2;
                }
                else
                {
                    mp.CurrentSoul += serice.Data.PengHuBulletNum * _restoreMP;
                }
            }
            else
            {
                if (serice.Data.SixteenDirectionAim)
                {
                    mp.CurrentSoul += serice.Data.BulletNum * _restoreMP * 16;
                }
                else if (serice.Data.FourDirectionAim)
                {
                    mp.CurrentSoul += serice.Data.BulletNum * _restoreMP * 4;
                }
                else if (serice.Data.DoubleAim)
                {
                    mp.CurrentSoul += serice.Data.BulletNum * _restoreMP * 2;
                }
                else
                {
                    mp.CurrentSoul += serice.Data.BulletNum * _restoreMP;
                }
            }
        }

        private IEnumerator DestroyEffect()
        {
            // The effect lasts two seconds unless SoulFulled or Undo destroys it first.
            yield return new WaitForSeconds(2);

            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }

        /// <summary>
        /// Removes the effect as soon as soul reaches its maximum.
        /// </summary>
        private void SoulFulled(object sender, System.EventArgs e)
        {
            //销毁特效

            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }

        /// <summary>
        /// Reverses Do by looking up the player and behaviour again, detaching both handlers, then
        /// destroying any active effect.
        /// </summary>
        public override void Undo()
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (player != null)
            {
                Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
                if (serice != null)
                {
                    serice.OnReadyFired -= RestoreMP;
                }
            }

            DrainSoulBehaviour behaviour = UnityEngine.Object.FindObjectOfType<DrainSoulBehaviour>();
            if (behaviour != null)
            {
                behaviour.OnSoulFull -= SoulFulled;
            }

            //销毁特效

            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
        }

        /// <summary>
        /// Runs base.serDo and then Do, so the event handlers are attached again.
        /// </summary>
        public override void serDo()
        {
            base.serDo();
            Do();
        }

    }
}
