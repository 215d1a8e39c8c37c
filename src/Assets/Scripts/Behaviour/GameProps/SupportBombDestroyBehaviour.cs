/*
 * Sets up a destructible scene object and spawns a residue effect when its destroy event is
 * raised. Start loads an optional sprite and sets the sorting order and collider box from
 * serialized fields. It then subscribes GenerateDeadResidue to OnSupportBombDestroyed, which other
 * code raises through OnSupportBombDestroyedEvent. OnDestroy rescans the A* pathfinding graphs.
 * Each setting has a PropertyData class that writes it back from stored data, and GetPropertySet
 * lists all seven settings.
 */
using System;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using UnityEngine;
using Brivenex.AC.Helper;
using Astar = AstarPath;

namespace Brivenex.AC.Behaviour.GameProps
{
    /// <summary>
    /// 默认碰撞框中心 0 0 0
    /// 默认碰撞块尺寸 1.3 4.5 2
    /// </summary>
    [SupportSceneSerialize]
    public class SupportBombDestroyBehaviour : PropertyReceiver
    {
        /// <summary>
        /// Resource name under Prefabs/Effect/SceneResidue; if it is null or empty, no residue is
        /// spawned.
        /// </summary>
        [SerializeField]
        private string _deathResiduePrefabs = "StaticDestroy_Residue_Blood";
        /// <summary>
        /// Offset added to this object's position to place the residue.
        /// </summary>
        [SerializeField]
        private Vector3 _deathResiduePosition;
        [SerializeField]
        private float _delayTime = 0.15f;
		/// <summary>
		/// Texture name inside a folder named after this object; if it is empty, the renderer keeps
		/// its current sprite.
		/// </summary>
		[SerializeField]
		private string _curSpritePath;
        [SerializeField]
        private Vector3 _colliderCenter = new Vector3(0, 0, 0);
        [SerializeField]
        private Vector3 _colliderSize = new Vector3(1.3f, 4.5f, 2);
        /// <summary>
        /// Copied to the SpriteRenderer's sortingOrder in Start.
        /// </summary>
        [SerializeField]
        private int _orderInLayer;

        /// <summary>
        /// Both are looked up in Start; either may be missing, and each use checks for that first.
        /// </summary>
        private SpriteRenderer _spriteRenderer;
        private BoxCollider _boxCollider;
        /// <summary>
        /// Start adds the residue handler, so if the event is raised before Start, no residue is
        /// spawned.
        /// </summary>
        public event EventHandler OnSupportBombDestroyed;
         

        public float DelayTime
        {
            get { return _delayTime; }
            set { _delayTime = value; }
        }

        public string DeathResiduePrefabs
        {
            get { return _deathResiduePrefabs; }
            set { _deathResiduePrefabs = value; }
        }

        public Vector3 DeathResiduePosition
        {
            get { return _deathResiduePosition; }
            set { _deathResiduePosition = value; }
        }

        public string CurSpritePath
        {
            get { return _curSpritePath; }
            set { _curSpritePath = value; }
        }

        public int OrderInLayer
        {
            get { return _orderInLayer; }
            set { _orderInLayer = value; }
        }
        public Vector3 ColliderCenter
        {
            get { return _colliderCenter; }
            set { _colliderCenter = value; }
        }
        public Vector3 ColliderSize
        {
            get { return _colliderSize; }
            set { _colliderSize = value; }
        }
        protected void Start()
        {
            // GetComponentInChildren also checks this object itself, not only its children.
            _spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            _boxCollider = GetComponent<BoxCollider>();
            if(_spriteRenderer!=null){
				if(!string.IsNullOrEmpty(CurSpritePath)){
					string name = gameObject.name;
					// Instantiated copies carry a "(Clone)" suffix, which is removed so the folder
					// matches the prefab name, e.g. "Rock(Clone)" gives "Rock".
					if(gameObject.name.Contains("Clone")){
						name = gameObject.name.Replace("(Clone)",string.Empty);
					}

					// Example: name Rock and CurSpritePath Broken load
					// Texture/Scene/CanDestroy/Rock/Broken; if nothing loads as a Texture2D, the
					// sprite is left as it was.
					var texture = Resources.Load(string.Format("Texture/Scene/CanDestroy/{0}/{1}",name, CurSpritePath)) as Texture2D;
					// The new sprite covers the whole texture, with its pivot at the centre.
					if (texture) _spriteRenderer.sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width,texture.height), new Vector2(0.5f, 0.5f));
				}
                // The sorting order is applied even when no sprite path is set.
                _spriteRenderer.sortingOrder = OrderInLayer;
            }
            if (_boxCollider)
            { 
                // These values replace the BoxCollider's scene settings; the step is skipped when
                // this object has no BoxCollider.
                _boxCollider.center = _colliderCenter;
                _boxCollider.size= _colliderSize;
            }

            OnSupportBombDestroyed += (s, t) =>
            {
                GenerateDeadResidue();              
            };
        }

        //生成死亡残留物
        private void GenerateDeadResidue()
        {
            if (!string.IsNullOrEmpty(DeathResiduePrefabs))
            {
                UnityEngine.Object deadResidue = Resources.Load(string.Format("Prefabs/Effect/SceneResidue/{0}", DeathResiduePrefabs));
                // The residue appears at this object's position plus DeathResiduePosition, with no
                // rotation, and is destroyed 2.5 seconds later.
                var residue = Instantiate(deadResidue, transform.position + DeathResiduePosition, Quaternion.identity) as GameObject;
                Destroy(residue, 2.5f);
            }
        }
        void OnDestroy()
        {
            // Does nothing when the scene has no AstarPath; otherwise Scan recalculates its graphs
            // when this object is destroyed.
            Astar astar = GameObject.FindObjectOfType<Astar>();
            if (astar != null)
            {
                astar.Scan();
            }
        }




        /// <summary>
        /// 调用支持摧毁脚本"OnSupportBombDestroyed"事件
        /// 统一调用OnSupportBombDestroy的方法
        /// </summary>
        public void OnSupportBombDestroyedEvent()
        {
            if (OnSupportBombDestroyed != null)
            {
                // The sender is this GameObject and the event args are empty; with no subscribers,
                // the call is skipped.
                OnSupportBombDestroyed(gameObject, System.EventArgs.Empty);
            }
        }
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Each name here matches the property that the nested class's LoadData writes.
            propertySet.addProperty(new DeathResiduePrefabsProperty("DeathResiduePrefabs", DeathResiduePrefabs));
            propertySet.addProperty(new DeathResiduePositionProperty("DeathResiduePosition", DeathResiduePosition));
            propertySet.addProperty(new DelayTimeProperty("DelayTime", DelayTime));
            propertySet.addProperty(new CurSpritePathProperty("CurSpritePath", CurSpritePath));
            propertySet.addProperty(new OrderInLayerProperty("OrderInLayer", OrderInLayer));
            propertySet.addProperty(new ColliderCenterProperty("ColliderCenter", ColliderCenter));
            propertySet.addProperty(new ColliderSizeProperty("ColliderSize", ColliderSize));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.GameProps.SupportBombDestroyBehaviour";
        }

        public class DeathResiduePrefabsProperty : PropertyData
        {
            public DeathResiduePrefabsProperty(string name, string dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // The serialized form is turned into a string with ToString; otherwise
                        // Value as string gives null for anything that is not a string.
                        obj.DeathResiduePrefabs = Value.ToString();
                    }
                    else
                    {
                        obj.DeathResiduePrefabs = Value as string;
                    }
                }
            }
        }

        public class DelayTimeProperty : PropertyData
        {
            public DelayTimeProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // The serialized form is read with ConverterHelper.getFloat; otherwise a
                        // boxed float is unboxed.
                        obj.DelayTime = ConverterHelper.getFloat(Value);
                    }
                    else
                    {
                        obj.DelayTime = (float)Value;
                    }
                }
            }
        }


        public class DeathResiduePositionProperty : PropertyData
        {
            public DeathResiduePositionProperty(string name, Vector3 dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // A Vector3 is stored as text and parsed by
                        // JsonHelper.DeserializeWithoutD; otherwise a boxed Vector3 is unboxed.
                        obj.DeathResiduePosition = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        obj.DeathResiduePosition = (Vector3)Value;
                    }
                }
            }

        }

		public class CurSpritePathProperty : PropertyData
		{
			public CurSpritePathProperty(string name,string dirType)
			{
				Name = name;
				Value = dirType;
			}
			public override void LoadData()
			{
				SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
				if (obj)
				{
					if (bSerialize)
					{
						obj.CurSpritePath = Value.ToString();
					}
					else
					{
						obj.CurSpritePath = (string)Value;
					}
				}
			}
		}

		public class OrderInLayerProperty : PropertyData
        {
			public OrderInLayerProperty(string name, int  dirType)
			{
				Name = name;
				Value =dirType;
			}
			public override void LoadData()
			{
				SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
				if (obj)
				{
					if (bSerialize)
					{
						// The serialized form is read as an integer by ConverterHelper.getInt;
						// otherwise a boxed int is unboxed.
						obj.OrderInLayer = ConverterHelper.getInt(Value);
					}
					else
					{
						obj.OrderInLayer = (int)Value;
					}
				}
			}
		}

        public class ColliderCenterProperty : PropertyData
        {
            public ColliderCenterProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // Same text-or-boxed rule as DeathResiduePosition; the value reaches the
                        // BoxCollider only when Start next runs.
                        obj.ColliderCenter = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        obj.ColliderCenter = (Vector3)Value;
                    }
                }
            }
        }
        public class ColliderSizeProperty : PropertyData
        {
            public ColliderSizeProperty(string name, Vector3 Obj)
            {
                Name = name;
                Value = Obj;
            }
            public override void LoadData()
            {
                SupportBombDestroyBehaviour obj = rece as SupportBombDestroyBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        // Same rule as ColliderCenter; Start copies the result onto the
                        // BoxCollider size.
                        obj.ColliderSize = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        obj.ColliderSize = (Vector3)Value;
                    }
                }
            }
        }
    }
}
