/*
 * Passive prop data. It raises the player's maximum health, refills current health to the new
 * maximum and shows an effect parented to the player. Undo lowers the maximum again and destroys
 * the effect.
 */
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class KylinData : GamePropPassive
    {
        [SerializeField]
        float addMaxHealth = 40f;

		Object effect;

        public override bool Do()
        {
            bool isSuccessful = base.Do();
            if (isSuccessful)
            {
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if(player == null)
					return false;
                PlayerDamageBehaviour playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                if (playerDamage != null)
                {
                    // Example: a maximum of 100 becomes 140 and current health is set to 140. Undo
                    // brings the maximum back to 100 and leaves current health as it is.
                    playerDamage.MaxHealth += addMaxHealth;
                    playerDamage.CurrentHealth = playerDamage.MaxHealth;
                }
				// The first use loads Add blood through a coroutine, and later uses restart the
				// object by toggling it. After Undo destroys it, Unity's null comparison treats it
				// as null, so the next Do loads a fresh one.
				if(effect == null)
					player.StartCoroutine(Brivenex.AC.Foundation.BaseLoader.Instance.Load("Add blood", OnLoaded));
				else
				{
					(effect as GameObject).SetActive(false);
					(effect as GameObject).SetActive(true);
				}
            }
            return isSuccessful;
        }
		private void OnLoaded(GameObject go)
		{
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
			if (player == null)
				return;
            effect = GameObject.Instantiate(go);
			(effect as GameObject).transform.SetParent(player.transform, false);
        }

        public override void Undo()
        {
			PlayerController player = GameObject.FindObjectOfType<PlayerController>();
			if (player == null)
			{
				return;
			}
			PlayerDamageBehaviour playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
            if (playerDamage != null)
            {
                playerDamage.MaxHealth -= addMaxHealth;
            }
			if (effect != null)
			{
				GameObject.Destroy(effect);
			}
		}
    }
}
