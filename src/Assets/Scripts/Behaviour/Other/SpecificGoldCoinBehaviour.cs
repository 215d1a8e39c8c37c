/*
 * On start, calls InitialSpecificGoldCoin on the GamePropsController of the same object, which
 * must be present.
 */
using UnityEngine;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Common;

namespace Brivenex.AC.Behaviour.Other
{
    public class SpecificGoldCoinBehaviour : MonoBehaviour
    {
        private void Start()
        {
            GamePropsController gamePropsController = gameObject.GetComponent<GamePropsController>();
            gamePropsController.InitialSpecificGoldCoin();
        }
    }
}
