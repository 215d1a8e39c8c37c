/*
 * Implements a passive prop that summons a friendly spider next to the player and keeps spiders at
 * respawn points across scene loads. The component side stores MinkData, and DataProperty restores
 * it from an object or from serialized text. When the base activation succeeds, Do starts loading
 * "FriendlySpider" at the player's position and subscribes OnResetPosition to the scene manager's
 * level-loaded event. From then on, each level load moves every FriendlySpiderAiCharController to
 * a position given by SpiderRespawnMng. serDo runs the base step and then Do again.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{

    public class Mink : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, MinkData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                Mink factory = rece as Mink;
                // A failed cast, meaning rece is not a Mink, leaves the prop untouched.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as MinkData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<MinkData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private MinkData _data;

        public MinkData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Setting Data re-runs Initial, so the base prop always sees the current MinkData.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as MinkData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as MinkData;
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
            return "Brivenex.AC.Prop.Mink";
        }
    }

    [Serializable]
    public class MinkData : GamePropPassive
    {
        public MinkData()
        {
        }

        public override bool Do()
        {
            bool bDo = base.Do();
            if(bDo)
            {
                PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

                if (player == null)
                {
                    // Without a player nothing is loaded or subscribed, and the activation reports
                    // failure even though base Do succeeded.
                    return false;
                }

                // The load coroutine runs on the player's MonoBehaviour, so its lifetime is tied
                // to the player object.
                player.StartCoroutine(Foundation.BaseLoader.Instance.Load("FriendlySpider", player.transform.position));
                // Each successful Do adds the handler again, so after two activations the handler
                // runs twice on every level load.
                SceneManager.Instance.OnSceneLevelLoaded += OnResetPosition;
            }
            return bDo;
        }

        private void OnResetPosition(object sender, System.EventArgs arg)
        {
            var aiChars = UnityEngine.Object.FindObjectsOfType<Controller.FriendlySpiderAiCharController>();
            for(int i=0, count = aiChars.Length; i< count; ++i)
            {
                // GetRespawnPos is called once per spider, so each spider gets whatever position
                // that call returns at that moment.
                aiChars[i].gameObject.transform.position = SpiderRespawnMng.Instance.GetRespawnPos();
            }
        }

        public override void serDo()
        {
            base.serDo();
            // Re-applies the effect after the base step, which loads the spider and subscribes the
            // handler again.
            Do();
        }

    }
}
