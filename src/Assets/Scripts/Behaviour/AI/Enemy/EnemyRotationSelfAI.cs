/*
 * Spawns Count copies of CallUpTarget evenly spaced on a circle of Radius around this object in
 * the XY plane, and parents them to it. Each spawned controller's OnDestroyed feeds
 * OnRecordEnemyed. That handler lowers Count and tweens the remaining KillerBeeController children
 * to new, evenly spaced slots. When Count reaches 0, this object is destroyed after 1 s. Count,
 * Angle and Speed are exposed through the property set, and each nested PropertyData class writes
 * its stored value back through LoadData. Start must compute Angle from Count before the spawn
 * coroutine places anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Assets.Scripts.Behaviour.AI.Enemy
{
    /// <summary>
    /// 虫洞的召唤
    /// </summary>
    public class EnemyRotationSelfAI : PropertyReceiver
    {
        //需要召唤的目标
        public GameObject CallUpTarget;

        /// <summary>
        /// Overwritten in Start and in ReorderEnemy, so a serialized value here only lasts until
        /// Start runs.
        /// </summary>
        [SerializeField, HideInInspector]
        private float _angle;

        public float Radius;

        [SerializeField, HideInInspector]
        private float _count = 5f;

        [HideInInspector, SerializeField]
        private float _speed = 4f;

        //移动的时间
        public float ItweenTime = 0.5f;

        //寻找时间间隔
        public float WaitForFindTargetTime = 0.5f;

        //缓动的类型
        public iTween.EaseType IweenEaseType = iTween.EaseType.linear;

        /// <summary>
        /// Reassigned for every spawned instance, so after spawning it refers to the last one
        /// created.
        /// </summary>
        private CharBasicController _charBasicController;

        private List<CharBasicController> _callUpChar = new List<CharBasicController>();

        public event EventHandler OnRecordEnemyed;

        [ExposeProperty]
        public float Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        [ExposeProperty]
        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
            }
        }

        [ExposeProperty]
        public float Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                _speed = value;
            }
        }

        private void Start()
        {
            // Count is a float, so this is float division: Count 5 gives 72° between neighbours.
            Angle = 360 / Count;
            StartCoroutine(DivideInitalCortoutine());
            OnRecordEnemyed += (s, t) =>
            {
                // Removes the controller held in _charBasicController, which is the last instance
                // spawned.
                _callUpChar.Remove(_charBasicController);
                Count--;
                // Count, not the list size, decides whether the ring is rebuilt or the spawner
                // removes itself.
                if (Count > 0)
                {
                    ReorderEnemy();
                }
                else
                {
                    Destroy(gameObject, 1f);
                }
            };
        }

        private IEnumerator DivideInitalCortoutine()
        {
            // Yielding a plain number makes a Unity coroutine resume on the next frame, so
            // spawning starts one frame after Start.
            yield return 100;
            for (int i = 0; i < Count; i++)
            {
                // With Angle 72 and Radius 2, instance i=1 lands at about (0.62, 1.90, 0) from
                // this object's position.
                var instance = Instantiate(CallUpTarget, transform.position + new Vector3(Mathf.Cos(Angle * i * Mathf.Deg2Rad) * Radius, Mathf.Sin(Angle * i * Mathf.Deg2Rad) * Radius, 0), Quaternion.identity) as GameObject;
                instance.transform.SetParent(transform);
                instance.tag = "Enemy";
                _charBasicController = instance.GetInterface();
                _callUpChar.Add(_charBasicController);
                // Every destruction of a spawned character reaches OnRecordEnemyed through
                // OnRecordEnemyedEvent.
                _charBasicController.OnDestroyed += (o, e) => OnRecordEnemyedEvent();
            }

        }

        /// <summary>
        /// Builds an iTween argument table for one move and starts the tween on the given object.
        /// </summary>
        private void MoveToTarget(GameObject CurObj, Vector3 CurPos)
        {
            Hashtable args = new Hashtable();
            args.Add("Position", CurPos);
            args.Add("easeType", IweenEaseType);
            args.Add("speed", Speed);
            args.Add("time", ItweenTime);
            iTween.MoveTo(CurObj, args);
        }

        private void ReorderEnemy()
        {
            // Slots come from the children that currently carry KillerBeeController, not from
            // _callUpChar or Count.
            var enemySet = GetComponentsInChildren<KillerBeeController>();

            if (enemySet.Length > 0)
            {
                // Integer division: 7 children give Angle 51, so slots sit 51° apart.
                Angle = 360 / enemySet.Length;

                for (int i = 0; i < enemySet.Length; i++)
                {
                    var CurPos = transform.position + new Vector3(Mathf.Cos(Angle * i * Mathf.Deg2Rad) * Radius, Mathf.Sin(Angle * i * Mathf.Deg2Rad) * Radius, 0);
                    MoveToTarget(enemySet[i].gameObject, CurPos);
                }
            }
        }

        /// <summary>
        /// Carries the value in Value; LoadData parses it from JSON when bSerialize is set,
        /// otherwise casts it, and writes it to Angle.
        /// </summary>
        public class AngleProperty : PropertyData
        {
            public AngleProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemyRotationSelfAI eris = rece as EnemyRotationSelfAI;
                if (eris != null)
                {
                    if (bSerialize)
                    {
                        eris.Angle = Brivenex.AC.Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eris.Angle = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as AngleProperty, writing to Count.
        /// </summary>
        public class CountProperty : PropertyData
        {
            public CountProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemyRotationSelfAI eris = rece as EnemyRotationSelfAI;
                if (eris != null)
                {
                    if (bSerialize)
                    {
                        eris.Count = Brivenex.AC.Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eris.Count = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as AngleProperty, writing to Speed.
        /// </summary>
        public class SpeedProperty : PropertyData
        {
            public SpeedProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemyRotationSelfAI eris = rece as EnemyRotationSelfAI;
                if (eris != null)
                {
                    if (bSerialize)
                    {
                        eris.Speed = Brivenex.AC.Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eris.Speed = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the event only while this component is enabled, so deaths that happen while it is
        /// disabled do not lower Count.
        /// </summary>
        private void OnRecordEnemyedEvent()
        {
            if (OnRecordEnemyed != null && enabled)
            {
                OnRecordEnemyed(gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls the base first, then appends Count, Angle and Speed to the inherited propertySet.
        /// </summary>
        public override Brivenex.AC.Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            this.propertySet.addProperty(new CountProperty("Count", Count));
            this.propertySet.addProperty(new AngleProperty("Angle", Angle));
            this.propertySet.addProperty(new SpeedProperty("Speed", Speed));
            return this.propertySet;
        }

        /// <summary>
        /// Hard-coded string, so it does not follow a rename of the class or its namespace.
        /// </summary>
        public override string GetFullName()
        {
            return "Assets.Scripts.Behaviour.AI.Enemy.EnemyRotationSelfAI";
        }
    }
}
