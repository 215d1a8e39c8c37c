/*
 * Keeps this UIPanel above the others. Each time the parent enemy's health changes, it reads the
 * depths of the first two panels found at Start and sets its own depth one higher than the larger.
 * The panel array is captured once, so panels created later are not counted, and it can include
 * this panel itself.
 */
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class UpdateBossUIDepth : MonoBehaviour
    {
        private UIPanel _uIPanel;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private UIPanel[] _obj;
        private void Start()
        {
            _uIPanel = GetComponent<UIPanel>();
            _enemyDamageBehaviour = GetComponentInParent<EnemyDamageBehaviour>();
            _obj = FindObjectsOfType<UIPanel>();

            _enemyDamageBehaviour.OnHealthChanged += _enemyDamageBehaviour_OnHealthChanged;
        }

        private void _enemyDamageBehaviour_OnHealthChanged(object sender, HealthEventArgs e)
        {
            // With fewer than two panels, the depth is left unchanged.
            if (_obj.Length >= 2)
            {
                int i = 0;
                int j = 1;
                // A destroyed panel falls back to the default of 0 or 1.
                if (_obj[0] != null)
                {
                    i = _obj[0].gameObject.GetComponent<UIPanel>().depth;
                }

                if (_obj[1] != null)
                {
                    j = _obj[1].gameObject.GetComponent<UIPanel>().depth;
                }

                // For example, depths 3 and 5 give this panel 6; if one of the two is this panel,
                // its depth rises on every health change.
                int max = Mathf.Max(i, j);
                _uIPanel.depth = max + 1;
            }
        }
    }
}
