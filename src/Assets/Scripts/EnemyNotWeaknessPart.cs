/*
 * Sets the attack value of any player bullet entering this collider to zero, so hits on this part
 * carry no damage.
 */
using UnityEngine;
using Brivenex.AC.Controller.Bullet;
using System;

namespace Brivenex.AC {
    public class EnemyNotWeaknessPart : MonoBehaviour {

        void OnTriggerEnter(Collider other) {
            if (other.tag.Equals("PlayerBullet")) {
                BulletController bullet = other.gameObject.GetComponent<BulletController>();
                // Objects tagged PlayerBullet without a BulletController are left unchanged.
                if (bullet != null) {
                    bullet.Attack = 0;
                }
            }
        }

       

    }
}
