/*
 * Turns off damage for the bullet it sits on. At Start it sets CanDamage to false on the
 * BulletController of the same GameObject, if there is one.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Bullet;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Damage
{
    public class BombAvoidDamageBehaviour: PropertyReceiver
    {
        private  BulletController _bulletController;

        private void Start()
        {
            _bulletController = GetComponent<BulletController>();
            if (_bulletController != null)
            {
                _bulletController.CanDamage = false;
            }
        }
    }
}
