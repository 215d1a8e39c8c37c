/*
 * A timed bomb that warns listeners, waits, and then spawns its explosion. Start launches a
 * coroutine that waits CountDown seconds and raises OnBombDestoryed. After DelayGenerateTime more
 * seconds, it creates ExplosionPrefab, passes ExplosionRange to the new explosion, and destroys
 * the bomb. With the defaults the explosion appears 4 + 1.5 = 5.5 seconds after Start.
 * GetPropertySet and the nested property classes let both values be saved and loaded again.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System.Runtime.CompilerServices;

namespace Brivenex.AC.Behaviour.GameProps
{
	public class BombPropsBehaviour : PropertyReceiver
	{



		public GameObject ExplosionPrefab;

		[HideInInspector, SerializeField]
		private float _countDown = 4f;

		[HideInInspector, SerializeField]
		private float _explosionRange = 1.0f;
        //爆炸前的延迟
        public float DelayGenerateTime = 1.5f;
		[ExposeProperty]
		public float CountDown
		{
			get { return this._countDown; }
			set { this._countDown = value; }
		}

		[ExposeProperty]
		public float ExplosionRange
		{
			get { return this._explosionRange; }
			set { this._explosionRange = value; }
		}

        public event System.EventHandler OnBombDestoryed;

		void Start()
		{
			StartCoroutine(_explosionCoroutine());
		}
        

		private IEnumerator _explosionCoroutine()
		{
			yield return new WaitForSeconds(CountDown);

            // Listeners hear about the bomb DelayGenerateTime seconds before the explosion exists.
            OnBombDestoryedEvent();

            yield return new WaitForSeconds(DelayGenerateTime);
			// The explosion takes the prefab's own rotation, not the bomb's.
			Object explosion = Object.Instantiate(ExplosionPrefab, transform.position, ExplosionPrefab.transform.rotation) ;
			
			(explosion as GameObject).GetComponent<ExplosionBehaviour>().ExplosionRange = ExplosionRange;
			Destroy(gameObject);
		}

        private void OnBombDestoryedEvent()
        {
            if (OnBombDestoryed != null)
            {
                OnBombDestoryed(gameObject, System.EventArgs.Empty);
            }
        }

		#region PropertyInfo

		public class CountDownProperty : PropertyData
		{
			public CountDownProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var behaviour = this.rece as BombPropsBehaviour;
				if (behaviour)
				{
					if (bSerialize)
					{
						// Serialized values go through ConverterHelper.getFloatJson. Otherwise
						// Value is unboxed and must hold a float.
						behaviour.CountDown = ConverterHelper.getFloatJson(Value);
					}
					else
					{
						behaviour.CountDown = (float)Value;
					}
				}
			}

		}

		public class ExplosionRangeProperty : PropertyData
		{
			public ExplosionRangeProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var behaviour = this.rece as BombPropsBehaviour;
				if (behaviour)
				{
					if (bSerialize)
					{
						behaviour.ExplosionRange = ConverterHelper.getFloatJson(Value);
					}
					else
					{
						behaviour.ExplosionRange = (float)Value;
					}
				}
			}
		}

		#endregion
		public override PropertySet GetPropertySet()
		{
			// The base call fills propertySet first, so the bomb's two entries come after the
			// inherited ones.
			base.GetPropertySet();
			propertySet.addProperty(new CountDownProperty("CountDown", CountDown));
			propertySet.addProperty(new ExplosionRangeProperty("ExplosionRange", ExplosionRange));
			return propertySet;
		}

		public override string GetFullName()
		{
			// The type name is written out as a literal, so it will not follow a rename of the
			// class or namespace.
			return "Brivenex.AC.Behaviour.GameProps.BombPropsBehaviour";
		}
	}
}
