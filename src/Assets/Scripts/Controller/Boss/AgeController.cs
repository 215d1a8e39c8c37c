/*
 * Runs the Age boss as a stage machine driven by health, with spider summoning. Health updates
 * from EnemyDamageBehaviour set CurrentEnemyStageType from the health ratio. In the second stage,
 * each further drop of 15% of max health starts a wave of spiders at the CornerPosition points.
 * ExecuteStagesCortoutine polls the stage once a frame and raises OnStageChangeed, whose handler
 * sends a centre wave on entering the first or third stage. One centre wave is also sent 5 seconds
 * after Start, and every summon stays in _callUpChar until destroyed.
 */
using Brivenex.AC.Behaviour.Boss.Age;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss-岁月
    /// </summary>
    public class AgeController : BossController
    {
        /// <summary>
        /// Set only by AgeOnHealthChanged; both this and _oldEnemyStageType start at First, so no
        /// stage event is raised when the boss spawns.
        /// </summary>
        public EnemyStageType CurrentEnemyStageType = EnemyStageType.First;
        /// <summary>
        /// The last stage that ExecuteStagesCortoutine reported; a stage event fires only when
        /// CurrentEnemyStageType differs from it.
        /// </summary>
        private EnemyStageType _oldEnemyStageType = EnemyStageType.First;

        /// <summary>
        /// 敌人损伤行为
        /// </summary>
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        /// <summary>
        /// 生成蜘蛛位置协同程序
        /// </summary>
        private IEnumerator _generateSpiderOriPosCortoutine;
        /// <summary>
        /// 蜘蛛等角位置协同程序
        /// </summary>
        private IEnumerator _generateSpiderCornerPosCortoutine;
        /// <summary>
        /// 蜘蛛预置体
        /// </summary>
        public string SpiderPrefab = "Spider";
        /// <summary>
        /// 第一次召唤数量
        /// </summary>
        public int SpiderCount = 4;
        /// <summary>
        /// 召唤数量最大限制
        /// </summary>
        public int MaxLimitSpiderCount = 30;
        /// <summary>
        /// 最小半径
        /// </summary>
        public float MinRadius = 1f;
        /// <summary>
        /// 最大半径
        /// </summary>
        public float MaxRadius = 1.6f;
        /// <summary>
        /// 如果召唤多次的话等待时间
        /// </summary>
        public float WaitForGenerateMutilTime = 1.5f;
        /// <summary>
        /// 等比角位置
        /// </summary>
        public List<Vector3> CornerPosition = new List<Vector3>();
        /// <summary>
        /// 阶段变化时的最后血量
        /// </summary>
        private float _lastHealth;
        /// <summary>
        /// 当前Health比例
        /// </summary>
        public float CurrentHealthRate = 0.15f;

        /// <summary>
        /// 阶段变化事件
        /// </summary>
        public event EventHandler OnStageChangeed;
        /// <summary>
        /// 当前血量减少比例变化事件
        /// </summary>
        public event EventHandler OnCurrentByRateChangeed;
        /// <summary>
        /// 召唤角色事件
        /// </summary>
        public event EventHandler OnCallUped;
        /// <summary>
        /// 生成蜘蛛事件
        /// </summary>
        public event EventHandler OnGenerateSpidered;
        /// <summary>
        /// 召唤的怪物
        /// </summary>
        readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>();

        /// <summary>
        /// The stage poller starts before OnStageChangeed gets its handler, which is harmless
        /// because at spawn the stages match and the poller has already yielded.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            if (_enemyDamageBehaviour != null)
            {
                // Every health change re-derives the stage and may start a corner wave.
                _enemyDamageBehaviour.OnHealthChanged += AgeOnHealthChanged;
                _enemyDamageBehaviour.OnDestroyed += (s, t) =>
                {
                    // On defeat, unlocks a game prop and a Steam achievement by their ids.
                    GamePropsManager.Instance.UnlockProp("1192");
                    SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_A_124);
                };
            }

            StartCoroutine(ExecuteStagesCortoutine());
            // The field keeps this opening centre wave, which GenerateSpiderOriPosCortoutine
            // passes to StopCoroutine when it finishes.
            _generateSpiderOriPosCortoutine = GenerateSpiderOriPosCortoutine();
            StartCoroutine(_generateSpiderOriPosCortoutine);
            OnStageChangeed += AgeController_OnStageChangeed;
        }

        /// <summary>
        /// 阶段变化时监听
        /// </summary>
        void AgeController_OnStageChangeed(object sender, System.EventArgs e)
        {
            // First is reached again only if health climbs back to 80% or more; Second spawns
            // nothing here because its waves come from AgeOnHealthChanged.
            switch (CurrentEnemyStageType)
            {
                case EnemyStageType.Any:
                    break;
                case EnemyStageType.First:
                    StartCoroutine(GenerateSpiderOriPosCortoutine());
                    break;
                case EnemyStageType.Second:
                    break;
                case EnemyStageType.Third:
                    StartCoroutine(GenerateSpiderOriPosCortoutine());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 生成蜘蛛
        /// </summary>
        private void GenerateSpiders()
        {
            // Loads the prefab named by SpiderPrefab from Resources under Prefabs/Boss/Age on each
            // call.
            var divSpider =
                Resources.Load($"Prefabs/Boss/Age/{SpiderPrefab}") as GameObject;
            for (int i = 0; i < SpiderCount; i++)
            {
                // Each spider goes on a ring around the boss: a random integer angle from 0 to 359
                // fed to Mathf.Cos and Mathf.Sin, at a radius between MinRadius and MaxRadius.
                int angle = UnityEngine.Random.Range(0, 360);
                float radius = UnityEngine.Random.Range(MinRadius, MaxRadius);
                var instance = Instantiate(divSpider,
                    transform.position + new Vector3(
                        Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0),
                    Quaternion.identity) as GameObject;

                // Each summon is tracked in _callUpChar and removed when it raises OnDestroyed, so
                // the list's count is the number of live summons that the corner-wave cap checks.
                var icc = instance.GetInterface();
                _callUpChar.Add(icc);
                icc.OnDestroyed += (o, e) => _callUpChar.Remove(icc);
            }
        }

        /// <summary>
        /// 从IDis位置使用中心方式召唤一次生物
        /// </summary>
        private IEnumerator GenerateSpiderOriPosCortoutine()
        {
            // The 5-second wait comes before OnCallUped fires and the spiders appear, for the
            // opening wave and for each stage-change wave alike.
            yield return new WaitForSeconds(5f);

            OnCallUpedEvent();
            var divSpider =
                Resources.Load($"Prefabs/Boss/Age/{SpiderPrefab}") as GameObject;
            for (int i = 0; i < SpiderCount; i++)
            {
                // Spiders spawn at the boss's height, each offset between -0.9 and 1.1 units along
                // x.
                var instance =
                    Instantiate(divSpider,
                        transform.position + new Vector3(UnityEngine.Random.Range(-0.9f, 1.1f), 0,
                            0), Quaternion.identity) as GameObject;

                var icc = instance.GetInterface();
                _callUpChar.Add(icc);
                icc.OnDestroyed += (o, e) => _callUpChar.Remove(icc);
            }

            StopCoroutine(_generateSpiderOriPosCortoutine);
        }

        /// <summary>
        /// 从四周召唤一次生物
        /// </summary>
        private IEnumerator GenerateSpiderCornerPosCortoutine()
        {
            yield return new WaitForSeconds(0.01f);

            var divSpider =
                Resources.Load($"Prefabs/Boss/Age/{SpiderPrefab}") as GameObject;
            // Corners are handled in turn: each waits WaitForGenerateMutilTime, raises OnCallUped,
            // then spawns SpiderCount spiders 0.1 s apart. With 4 corners, SpiderCount 4 and the
            // 1.5 s default, that is 16 spiders over about 0.01 + 4 × (1.5 + 0.4) = 7.61 s. An
            // empty CornerPosition spawns nothing.
            for (int i = 0; i < CornerPosition.Count; i++)
            {
                yield return new WaitForSeconds(WaitForGenerateMutilTime);
                OnCallUpedEvent();

                for (int j = 0; j < SpiderCount; j++)
                {
                    yield return new WaitForSeconds(0.1f);

                    var instance =
                        Instantiate(divSpider,
                            CornerPosition[i] +
                            new Vector3(UnityEngine.Random.Range(-0.9f, 1.1f), 0, 0),
                            Quaternion.identity) as GameObject;

                    var icc = instance.GetInterface();
                    _callUpChar.Add(icc);
                    icc.OnDestroyed += (o, e) => _callUpChar.Remove(icc);
                }
            }

            StopCoroutine(_generateSpiderCornerPosCortoutine);
        }

        /// <summary>
        /// 宿主血量发生变化事件
        /// </summary>
        private void AgeOnHealthChanged(object sender, Brivenex.AC.EventArgs.HealthEventArgs e)
        {
            // The ratio picks the stage: 0.8 and above is First, 0.2 up to 0.8 is Second, below
            // 0.2 is Third. With MaxHealth 1000, 800 is still First and 199 is Third.
            float rate = e.NewHealth / e.MaxHealth;

            if (rate >= 0.8f)
            {
                CurrentEnemyStageType = EnemyStageType.First;
                // _lastHealth is held at the 80% mark while in First and is the base the first
                // corner wave is measured from; it stays 0 until a first-stage update sets it.
                _lastHealth = e.MaxHealth * 0.8f;
            }
            else if (rate >= 0.2f)
            {
                // With MaxHealth 1000 the first wave fires at or below 650, and _lastHealth then
                // moves to that health, so the next fires 150 lower. The summon cap is checked
                // once before a wave starts, not per spider.
                CurrentEnemyStageType = EnemyStageType.Second;
                //扣减的血量小于_lastHealth-总血量的15%且召唤数量未超过上限时会触发
                if (e.NewHealth <= _lastHealth - e.MaxHealth * 0.15f && _callUpChar.Count <= MaxLimitSpiderCount)
                {
                    // Each wave gets a fresh iterator in the field, replacing the reference to any
                    // earlier wave still running.
                    _generateSpiderCornerPosCortoutine = GenerateSpiderCornerPosCortoutine();
                    StartCoroutine(_generateSpiderCornerPosCortoutine);
                    _lastHealth = e.NewHealth;
                }
            }
            else
            {
                // Third also gets a centre wave through the stage handler once the poller sees the
                // change.
                CurrentEnemyStageType = EnemyStageType.Third;
            }
        }

        //触发当前阶段变化事件
        private IEnumerator ExecuteStagesCortoutine()
        {
            // Loops only while the component is enabled. Yielding a plain integer resumes on the
            // next frame, so stage changes are checked every frame.
            while (enabled)
            {
                if (_oldEnemyStageType == CurrentEnemyStageType)
                {
                    yield return 4;
                    continue;
                }

                // Raised before _oldEnemyStageType is updated; handlers read the new
                // CurrentEnemyStageType.
                OnStateChangeedEvent();

                _oldEnemyStageType = CurrentEnemyStageType;
                yield return 2;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Destroys every SpiderSplitBehaviour object in the scene through its
            // CharBasicController, not only those this boss summoned.
            var cocoon = FindObjectsOfType<SpiderSplitBehaviour>();
            if (cocoon != null)
                foreach (SpiderSplitBehaviour item in cocoon)
                {
                    CharBasicController component = item.GetComponent<CharBasicController>();
                    component.Destroy();
                }
        }


        #region Frame

        /// <summary>
        /// 阶段变化事件函数
        /// </summary>
        private void OnStateChangeedEvent()
        {
            // Each raiser here does nothing without subscribers and passes the boss GameObject as
            // sender.
            if (OnStageChangeed != null)
                OnStageChangeed(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// 当前血量比例变化事件函数
        /// </summary>
        private void OnCurrentByRateChangeedEvent()
        {
            if (OnCurrentByRateChangeed != null)
                OnCurrentByRateChangeed(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// 召唤函数
        /// </summary>
        private void OnCallUpedEvent()
        {
            if (OnCallUped != null)
                OnCallUped(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// 生成蜘蛛事件函数
        /// </summary>
        public void OnGenerateSpideredEvent()
        {
            if (OnGenerateSpidered != null)
                OnGenerateSpidered(gameObject, System.EventArgs.Empty);
        }

        #endregion
    }
}
