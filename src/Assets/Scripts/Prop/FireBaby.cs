/*
 * Declares the FireBaby prop component together with two passive data types. FireBabyData loads a
 * FireBaby object when used and destroys one when undone. FireData adds a fire status to the
 * player's range combat service and removes the fire status again on Undo. Both replay Do from
 * serDo after the base hook, so that call repeats the load or the status add. The component stores
 * its FireBabyData and restores it through DataProperty.LoadData.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivenex.AC.Prop
{
    public class FireBaby : GameProp
    {
        [SerializeField]
        private FireBabyData _data;

        public FireBabyData Data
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
            _data = (data) as FireBabyData;
        }

		public override void Initial(GamePropBase data)
		{
			_data = (data) as FireBabyData;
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
            return "Brivenex.AC.Prop.FireBaby";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, FireBabyData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                FireBaby BaseObj = this.rece as FireBaby;
                if (BaseObj)
                {
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as FireBabyData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<FireBabyData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class FireBabyData : GamePropPassive
    {
        public FireBabyData() { }
        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player != null)
                {
                    // The loader coroutine is hosted on the player because the data object cannot
                    // run coroutines, and the world origin is passed to the loader.
                    player.StartCoroutine(Foundation.BaseLoader.Instance.Load("FireBaby", Vector3.zero));
                }
            }

            return ret;
        }

        public override void Undo()
        {
            // FindObjectOfType returns a single instance, so each Undo destroys at most one
            // FireBabyController even if several exist.
            base.Undo();
            FireBabyController baby = Object.FindObjectOfType<FireBabyController>();
            if (baby != null)
            {
                // Destroying the GameObject removes the whole spawned object, not just its
                // controller component.
                GameObject.Destroy(baby.gameObject);
            }
        }

        public override void serDo()
        {
            base.serDo();
            // Replays Do, so the prefab is loaded again.
            Do();
        }
    }

    [System.Serializable]
    public class FireData : GamePropPassive
    {

        public FireData() { }

        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    // Returns false with no status added when the scene has no player.
                    return false;
                }

                PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (service != null)
                {
                    // A new FireStatus instance is created on every successful Do.
                    service.AddStatus(new FireStatus(3));
                }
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
            if (service != null)
            {
                // Removal is keyed by StatusType.Fire rather than by the instance added in Do.
                service.RemoveStatus(Common.StatusType.Fire);
            }
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
