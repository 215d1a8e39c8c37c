/*
 * Lets an enemy with EnemyMultiPointAI spawn a randomly chosen prefab beside itself whenever that
 * AI raises OnDealWithOtherThinged. The handler picks a target, raises OnPlantTargeted and starts
 * PlantCoroutine. That coroutine shows a ground effect, waits PlantTime in total, then
 * instantiates the target two units to the side and adds it to the AI's EnemySet. PlantTime is
 * also published through the PropertyReceiver property set and restored by PlantTimeProperty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC {
    //修正敌人种植逻辑
    //  1.敌人（Boss）的预制体中包含<EnemyMultiPointAI>脚本时 添加属性保持友好  当前的种植目标 在初始化中添加种植事件
    //  2.具体的种植逻辑： 1）检查当前的目标目标是否有效；2） 播放裂地的特效；3）根据纪录的位置实例化相应的目标
    internal class EnemyPlantBehaviour : PropertyReceiver {
        public List<GameObject> PlantTargetSet; //需要执行的种植目标列表
        private GameObject CurrentPlantTarget;//这个是当前执行的种植目标
        public event EventHandler OnPlantTargeted; //触发到攻击时的逻辑
        private IEnumerator _plantCoroutine; //执行种植的协程
        [HideInInspector]
        [SerializeField]
        private float _plantTime = 0.5f; //种植物的播放时间
        private EnemyMultiPointAI _enemyMultiPointAI; //敌人路径点脚本
        private CharBasicController _charBasicController;
        private IMoveService _moveService;
        private CombatTargetFindingAi _combatTargetFindingAi;
        public GameObject Ground_FracturingEffect; //裂地特效
        bool isLeftPlant = false; //当前左侧还是右侧种植植物

        //左侧部署把勾玉
        public bool IsLeftPlant {
            get { return isLeftPlant; }
            set { isLeftPlant = value; }
        }

        [ExposeProperty]
        public float PlantTime {
            get { return _plantTime; }
            // Zero or negative values are replaced by 0.8, so setting -1 or 0 stores 0.8; values
            // loaded through PlantTimeProperty pass through this check too.
            set { _plantTime = value > 0 ? value : 0.8f; }
        }

        private void Start() {
            // An inspector-assigned list is kept; only a missing one is replaced by an empty list.
            if (PlantTargetSet == null) {
                PlantTargetSet = new List<GameObject>();
            }
            _enemyMultiPointAI = GetComponent<EnemyMultiPointAI>();
            _charBasicController = GetComponent<CharBasicController>();

            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>()) {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _moveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();

            // Without EnemyMultiPointAI nothing is subscribed and this component never plants.
            if (_enemyMultiPointAI != null) {
                _enemyMultiPointAI.OnDealWithOtherThinged += (s, t) => {
                    CurrentPlantTarget = GetRandomTarget();
                    // A fresh coroutine is created for each event and kept in _plantCoroutine so
                    // it can stop itself at the end; a null target starts nothing and raises no
                    // event.
                    _plantCoroutine = PlantCoroutine();

                    if (CurrentPlantTarget != null) {
                        OnPlantTargetedEvent();
                        StartCoroutine(_plantCoroutine);
                    }
                };
            }
        }
     
        private IEnumerator PlantCoroutine() //种植的协程
        {
            if (!CurrentPlantTarget) {
                LoggerEx.LogWarning(this, "种植目标不能为空");
                yield break;
            }
            Vector3 plantPostion = new Vector3();
            // The spawn point is 2 units along x from the body: right by default, left when
            // IsLeftPlant is set.
            if (!IsLeftPlant) {
                plantPostion = gameObject.transform.position + new Vector3(2f, 0, 0);
            }
            else {
                plantPostion = gameObject.transform.position + new Vector3(-2f, 0, 0);
            }
            // This 0.1 second wait and the PlantTime - 0.1 wait below add up to PlantTime, so with
            // the default 0.5 the prefab appears half a second after the event.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));
            if (Ground_FracturingEffect) {
                // _rand is the index last picked by GetRandomTarget; index 0 puts the effect 1.8
                // units below the spawn point, any other index 1 unit below, and each effect is
                // destroyed after 2 seconds.
                if (_rand == 0) {
                    var groundFracturingEffect = Instantiate(Ground_FracturingEffect, plantPostion + new Vector3(0, -1.8f, -0.5f), Quaternion.identity) as GameObject;
                    Destroy(groundFracturingEffect, 2f);
                }
                else {
                    var groundFracturingEffect = Instantiate(Ground_FracturingEffect, plantPostion + new Vector3(0, -1, -0.5f), Quaternion.identity) as GameObject;
                    Destroy(groundFracturingEffect, 2f);
                }
            }
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_plantTime - 0.1f));
            // Destroyed entries are pruned before adding, so earlier dead enemies do not pile up
            // in EnemySet.
            _enemyMultiPointAI.EnemySet.RemoveAll(item => item == null);
            GameObject instance = Instantiate(CurrentPlantTarget, plantPostion, Quaternion.identity) as GameObject;
            _enemyMultiPointAI.EnemySet.Add(instance);
            StopCoroutine(_plantCoroutine);
        }
        int _rand = 0;
        private GameObject GetRandomTarget() //获取随机的种植目标
        {
            GameObject result = null;
            // With two or more targets the index is drawn from 0 to Count-1 and stored in _rand;
            // with exactly one, index 0 is used and _rand keeps its previous value. An empty list
            // makes the indexer throw.
            if (PlantTargetSet.Count > 1) {
                _rand = UnityEngine.Random.Range(0, PlantTargetSet.Count);
                result = PlantTargetSet[_rand];
            }
            else {
                result = PlantTargetSet[0];
            }
            return result;
        }

        private void OnPlantTargetedEvent() {
            if (OnPlantTargeted != null) {
                OnPlantTargeted.Invoke(gameObject, System.EventArgs.Empty);
            }
        }



        /// <summary>
        /// The base call is made first, and PlantTime is then appended to propertySet under the
        /// name the loader reads.
        /// </summary>
        public override PropertySet GetPropertySet() {
            base.GetPropertySet();
            propertySet.addProperty(new PlantTimeProperty("PlantTime", PlantTime));
            return propertySet;
        }

        /// <summary>
        /// Returns this class's fully qualified name as a fixed string.
        /// </summary>
        public override string
            GetFullName() {
            return "Brivenex.AC.EnemyPlantBehaviour";
        }

     

      
        public class PlantTimeProperty : PropertyData {
            public PlantTimeProperty(string name, float dirType) {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// The value is applied only if the receiver is an EnemyPlantBehaviour. Serialized data
            /// is parsed from JSON and anything else is cast straight to float; the PlantTime
            /// setter then clamps either result.
            /// </summary>
            public override void LoadData() {
                var obj = rece as EnemyPlantBehaviour;
                if (obj) {
                    if(bSerialize) {
                        obj.PlantTime = ConverterHelper.getFloatJson(Value); 
                    }
                    else {
                        obj.PlantTime = (float)Value;
                    }
                }
            }
        }
    }
}
