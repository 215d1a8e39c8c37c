/*
 * Reports a health change as old, new and maximum values, all with public setters. A drop from 100
 * to 80 with a maximum of 100 arrives as 100, 80, 100.
 */
using System;

namespace Brivenex.AC.EventArgs
{
    public class HealthEventArgs : System.EventArgs
    {
        public HealthEventArgs(float oldHealth, float newHealth, float maxHealth)
        {
            OldHealth = oldHealth;
            NewHealth = newHealth;
            MaxHealth = maxHealth;
        }

        public float MaxHealth { get; set; }

        public float OldHealth { get; set; }

        public float NewHealth { get; set; }
    }
}
