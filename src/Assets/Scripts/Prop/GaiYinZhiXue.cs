/*
 * Declares the GaiYinZhiXue prop component and its passive data, plus the active prop bases
 * GameAttackPropActive and GamePropActive. GaiYinZhiXueData.Do records its name in
 * Bloodsucker.Instance.propList and refuses a second registration. It then adds an AddSoulStatus
 * to the player's PlayerRangeCombatService and calls Bloodsucker.Instance.Do. Undo removes the
 * AddSoul status and calls Bloodsucker.Instance.Undo. GameAttackPropActive only allows use while
 * the right stick is deflected, and GamePropActive carries an active prop's soul amount.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class GaiYinZhiXue : GameProp
    {
        [SerializeField]
        private GaiYinZhiXueData _data;

        public GaiYinZhiXueData Data
        {
            get { return _data; }
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = (data) as GaiYinZhiXueData;
        }

		public override void Initial(GamePropBase data)
		{
			_data = (data) as GaiYinZhiXueData;
			base.Initial(data);
		}

		public override Common.PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet ;
		}

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.GaiYinZhiXue";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, GaiYinZhiXueData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                GaiYinZhiXue BaseObj = this.rece as GaiYinZhiXue;
                if (BaseObj)
                {
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as GaiYinZhiXueData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<GaiYinZhiXueData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class GaiYinZhiXueData : GamePropPassive
    {

        public GaiYinZhiXueData() {

        }

        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                // The list acts as a guard: the first Do adds the name and continues, while any
                // later Do finds the name and returns false without applying the status again.
                if (!Bloodsucker.Instance.propList.Contains("GaiYinZhiXue"))
                {
                    Bloodsucker.Instance.propList.Add("GaiYinZhiXue");
                }else
                {
                    return false;
                }

                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    return false;
                }

                PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (service == null)
                {
                    // A missing or differently typed service stops the use with false before
                    // Bloodsucker.Instance.Do runs.
                    return false;
                }

                service.AddStatus(new AddSoulStatus());
                Bloodsucker.Instance.Do();
            }

            return ret;
        }

        public override void Undo()
        {
            PlayerController player = Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }
            PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            if (service == null)
            {
                return;
            }
            // Removal is by status type, matching the AddSoulStatus added in Do.
            service.RemoveStatus(Common.StatusType.AddSoul);
            Bloodsucker.Instance.Undo();
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }

    [System.Serializable]
    public class GameAttackPropActive : GamePropActive
    {
        public GameAttackPropActive() { }

        public override bool CanDo()
        {
            // The axis names refer to entries in Unity's input settings, and GetAxis throws for a
            // name that is not defined there.
            float horizontal = Input.GetAxis("Right-Horizontal");
            float vertical = Input.GetAxis("Right-Vertical");
            // Use needs at least one axis at a magnitude of 0.1 or more: horizontal 0.05 with
            // vertical 0.08 returns false, while vertical -0.5 returns true.
            if (Mathf.Abs(vertical) < 0.1 && Mathf.Abs(horizontal) < 0.1)
            {
                return false;
            }
            return true;
        }
    }

    [System.Serializable]
    public class GamePropActive : GamePropBase
    {

        /// <summary>
        /// Defaults to 5 and is serialized, so each instance keeps its own value; this class never
        /// compares it with the player's soul.
        /// </summary>
        [SerializeField] private int _needSoul = 5;

        public GamePropActive() { }

        public int NeedSoul
        {
            get { return _needSoul; }
            set { _needSoul = value; }
        }
    }
    
}
