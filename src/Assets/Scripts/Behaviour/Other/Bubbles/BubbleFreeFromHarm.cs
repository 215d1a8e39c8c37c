/*
 * Turns this trigger into a safe zone. While a Player-tagged object on layer 17 is inside, its
 * PlayerDamageBehaviour.CanDamage and the scene's LuciferController.IsTheEndResultDamage are set
 * false. Both are set true again when the player leaves. The controller is looked up once at
 * Start, and a missing component or controller is skipped.
 */
using Assets.Scripts.Behaviour.Other.Bubbles;
using Assets.Scripts.Controller.Boss;
using Brivenex.AC;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Bubbles
{
    public class BubbleFreeFromHarm : MonoBehaviour
    {
        LuciferController _luciferController;
        void Start()
        {
            _luciferController = FindObjectOfType<LuciferController>();
        }
        
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.CompareTag("Player") && other.gameObject.layer == 17)
            {
                var damageBehaivour = other.gameObject.GetComponent<PlayerDamageBehaviour>();
                if (damageBehaivour != null)
                {
                    damageBehaivour.CanDamage = false;
                }
                // The field is null when no LuciferController existed at Start; the zone then
                // affects only the player's own damage flag.
                if (_luciferController != null)
                {
                    _luciferController.IsTheEndResultDamage = false;
                }
            }
        }

        void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("Player") && other.gameObject.layer == 17)
            {
                var damageBehaivour = other.gameObject.GetComponent<PlayerDamageBehaviour>();
                if (damageBehaivour != null)
                {
                    damageBehaivour.CanDamage = true;
                }
                if (_luciferController != null)
                {
                    _luciferController.IsTheEndResultDamage = true;
                }
            }
        }
    }
}
