/*
 * Turns a dropped prop into its game prop when the player leaves its trigger. On the first exit by
 * a Player-tagged collider while Data is set, GamePropsController generates Data and this object
 * is destroyed. _isExit and disabling the component stop a second generation. Delay performs the
 * same steps after 0.4 s.
 */
using System.Collections;
using UnityEngine;
using Brivenex.AC.Prop;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Behaviour.GameProps
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(GamePropsController))]
    public class DropPropsBehaviour : MonoBehaviour
    {

        public GamePropBase Data = null;
        private GamePropsController _ctrl;
        private bool _isExit;

        private void Awake()
        {
            _ctrl = GetComponent<GamePropsController>();
        }

        private void OnTriggerExit(Collider other)
        {
            // An exit by anything else, or with no Data, leaves the drop untouched and still
            // active.
            if (Data == null || !other.CompareTag("Player")) return;
            if (!_isExit)
            {
                _ctrl.GenerateGameProp(Data, true);
                Destroy(gameObject);
            }
            _isExit = true;
            enabled = false;
        }

        private IEnumerator Delay()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.4f));
            _ctrl.GenerateGameProp(Data, true);
            Destroy(gameObject);
        }
    }
}
