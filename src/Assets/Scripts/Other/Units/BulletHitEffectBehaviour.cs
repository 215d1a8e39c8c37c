/*
 * Spawns a pooled hit effect where a bullet dies, sized to match the bullet. The handler on the
 * sibling BulletController's collision-destroy event fetches HitEffect from BulletObjectPool at
 * the bullet's position and multiplies the effect's scale by BulletScale.
 */
using UnityEngine;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Common;

namespace Brivenex.AC.Other.Units
{
    public class BulletHitEffectBehaviour : MonoBehaviour
    {
        public GameObject HitEffect;

        BulletController _bulletCtrl;
        // Use this for initialization
        void Start()
        {
            _bulletCtrl = GetComponent<BulletController>();
            if (_bulletCtrl != null)
            {
                _bulletCtrl.OnBulletCollisionDestroy += delegate(object s, System.EventArgs t)
                {
                    if(HitEffect)
                    {
                        bool isNewObject = false;
                        GameObject effectObj = SingletonMonoBehaviour<BulletObjectPool>.Instance.GetGameObject(HitEffect, transform.position, Quaternion.identity, ref isNewObject);
                        // Multiplies the object's current scale; for example, (1, 1, 1) with a
                        // BulletScale of 2 becomes (2, 2, 2).
                        effectObj.transform.localScale = effectObj.transform.localScale * _bulletCtrl.BulletScale;
                    }
                };
            }
        }
    }
}
