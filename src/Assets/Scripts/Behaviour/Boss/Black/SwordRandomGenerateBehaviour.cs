/*
 * Shows a warning effect at the sword's spot, then turns on its close-range damage after a delay.
 * Start destroys the object after 2 seconds and runs the coroutine. The coroutine creates
 * WarningAnim and removes it 0.2 seconds before WaitForTime ends. It then sets CanCloseDamage on a
 * CloseHurtBehaviour if one is present.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Behaviour.GameProps;

namespace Assets.Scripts.Behaviour.Boss.Black
{
    public class SwordRandomGenerateBehaviour : MonoBehaviour
    {
        public GameObject WarningAnim;
    
        private CloseHurtBehaviour _closeHurtBehaviour;

        /// <summary>
        /// With the default of 0.5, the warning lives 0.3 seconds; values above 2 mean the object
        /// is destroyed before damage is enabled.
        /// </summary>
        public float WaitForTime = 0.5f;

        void Start()
        {
            _closeHurtBehaviour = GetComponent<CloseHurtBehaviour>();
            // The 2-second lifetime is fixed and does not depend on WaitForTime.
            Destroy(gameObject, 2);
            StartCoroutine(WaitForRemoveDamageCortoutine());
        }
        IEnumerator WaitForRemoveDamageCortoutine()
        {
            GameObject Obj = Instantiate(WarningAnim, transform.position, WarningAnim.transform.rotation) as GameObject;
            Destroy(Obj, WaitForTime - 0.2f);
            yield return new WaitForSeconds(WaitForTime);

            // The null check lets a prefab lack CloseHurtBehaviour; such a sword only shows the
            // warning.
            if (_closeHurtBehaviour != null)
            {
                _closeHurtBehaviour.CanCloseDamage = true;
            }
        }

        IEnumerator WaitForRandomCortoutine()
        {
            yield return new WaitForSeconds(WaitForTime);
            Destroy(gameObject, 1.5f);

        }
        Vector3 GetRandomPoint()
        {
            Vector3 _randomPoint = Vector3.zero;
            // Integer Range gives x in -14 to 13 and y in -10 to 9, and the point is then snapped
            // through MapHelper.GetNearestPoint.
            _randomPoint = MapHelper.GetNearestPoint(new Vector3(UnityEngine.Random.Range(-14, 14), UnityEngine.Random.Range(-10, 10), 0));
            return _randomPoint;
        }
    }
}
