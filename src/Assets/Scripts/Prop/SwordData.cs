/*
 * On activation, loads a SwordFollow object at the player's position through the base loader. On
 * Undo, it destroys a SwordFollow found in the scene.
 */
using System;
using Brivenex.AC.Controller;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class SwordData : GamePropPassive
    {
        public SwordData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {
                var ply = GameObject.FindObjectOfType<PlayerController>();
				if(ply != null)
				{
					ply.StartCoroutine(Foundation.BaseLoader.Instance.Load("SwordFollow", ply.gameObject.transform.position));
				}
            }

            return isDo;
        }

        public override void Undo()
        {
			base.Undo ();

			// FindObjectOfType returns a single match, so when several swords exist each Undo
			// removes only one.
			SwordFollow sf = GameObject.FindObjectOfType<SwordFollow>();
			if(sf != null)
			{
				GameObject.Destroy(sf.gameObject);
			}
        }

		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}
    }
}
