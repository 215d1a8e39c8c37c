using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class LionData : GamePropPassive
    {
        [SerializeField]    int Probability = 20;

        public override bool Do()
        {
            bool isSuccessful = base.Do();
            if (isSuccessful)
            {
                PlayerController ctl = GameObject.FindObjectOfType<PlayerController>();
                if(ctl == null)
					return false;
				ctl.ServiceLocator.GetInstance<Interface.IDamage>().OnInjuried += (o, e) => {
                    if (Probability> UnityEngine.Random.Range(1, 100))
                    {
                        // 创建掉落物
                        GameFactory.CreateGameProps(ctl.transform.position + new Vector3(0,-2,0), Brivenex.AC.Manager.GamePropsManager.Instance.GetZeroBombData(0));
                    }
                };
            }
            return isSuccessful;
        }

        public override void Undo()
        {
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }
    }
}
