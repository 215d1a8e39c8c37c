/*
 * On start, calls InitialSpecificBomb on the GamePropsController of the same object, which must be
 * present.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other
{
    public class SpecificBombBehaviour : MonoBehaviour
    {
        private void Start()
        {
            GamePropsController gamePropsController = gameObject.GetComponent<GamePropsController>();
            gamePropsController.InitialSpecificBomb();
        }
    }
}
