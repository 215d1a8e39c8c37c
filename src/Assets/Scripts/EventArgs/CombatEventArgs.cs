/*
 * Carries attack, bullet speed and bullet live values for an event. The setters are public, so any
 * handler holding these arguments can change them.
 */
using System;

namespace Brivenex.AC.EventArgs
{
    public class CombatEventArgs : System.EventArgs
    {
        public CombatEventArgs(float attack, float bulletSpeed, float bulletLive)
        {
            Attack = attack;
            BulletSpeed = bulletSpeed;
            BulletLive = bulletLive;
        }

        public float Attack { get; set; }

        public float BulletSpeed { get; set; }

        public float BulletLive { get; set; }
    }
}
