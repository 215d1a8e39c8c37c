/*
 * Passive prop data that rerolls the player's bullet scale every frame while it is active. A
 * coroutine started on the player sets BulletScale to 2 on a hit and to 1 otherwise. Do starts it
 * and keeps its handle, and Undo stops it and resets the scale to 1.
 */
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class JianNangData : GamePropPassive
    {
        /// <summary>
        /// Threshold compared against an integer roll of 1 to 99. At 25, rolls 1 to 24 pass, which
        /// is 24 of 99 values.
        /// </summary>
        [SerializeField]
        int _ranValue = 25;

        /// <summary>
        /// Runtime handle only, kept out of serialization.
        /// </summary>
        [System.NonSerialized]
        Coroutine _probabilityCoroutine;

        public override bool Do()
        {
            bool isSuccessful = base.Do();
            if (isSuccessful)
            {
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if (player != null)
                {
		            _probabilityCoroutine = player.StartCoroutine(ProbabilityCoroutine());
                }
            }
            return isSuccessful;
        }

        public override void Undo()
        {
			PlayerController player = GameObject.FindObjectOfType<PlayerController>();
			if (player != null)
			{
				if (_probabilityCoroutine != null)
				{
					player.StopCoroutine(_probabilityCoroutine);
					_probabilityCoroutine = null;
				}
				var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
				rangeService.Data.BulletScale = 1;
			}
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }

        IEnumerator ProbabilityCoroutine()
        {
            while (true)
            {
                // Yielding a plain object such as 24 resumes on the next frame in Unity, so this
                // waits one frame, not 24.
                yield return 24;
                int randomNum = UnityEngine.Random.Range(1, 100);
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if(randomNum < _ranValue)
                {
					if (player != null)
					{
						var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
						rangeService.Data.BulletScale = 2;
					}
				}
				else
				{
					if (player != null)
					{
						var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
						rangeService.Data.BulletScale = 1;
					}
				}
            }
        }
    }
}
