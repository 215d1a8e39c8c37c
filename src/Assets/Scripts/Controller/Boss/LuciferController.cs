/*
 * Runs a two-stage boss fight. In the first stage it waits 3 seconds and makes sure a bubble
 * object exists. It reuses the object of a BubbleTransfer found in the scene, or else spawns one.
 * While a bubble exists, it drops bursts of feathers near the boss. When the damage behaviour
 * reports near death, the stage switches to Second. That ends the feather loop and starts a timed
 * cycle that raises the create and cancel events. Two public methods raise the attack events.
 * Their handlers deal two timed hits to the player while input is flagged as cancelled, or show a
 * mirrored copy of the player and make the boss undamageable until the aurora is cancelled.
 */
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using Ucss;
using UnityEngine;

namespace Assets.Scripts.Controller.Boss
{
    public class LuciferController : BossController
    {
        /// <summary>
        /// Raised by the stage-two cycle; nothing in this class subscribes to it, so any reaction
        /// lives in subscribers outside it.
        /// </summary>
        public event EventHandler OnCreateTheEndResulted;

        public event EventHandler OnTheEndResultDamageAttacked;

        public event EventHandler OnCreateAurored;

        public event EventHandler OnCancelAurored;

        public event EventHandler OnAurorDamageAttacked;

        private EnemyDamageBehaviour _enemyDamageBehaviour;

        //当前预制件
        public GameObject BubblePrefabs;
        public GameObject FeatherPrefabs;
        /// <summary>
        /// Either the scene's BubbleTransfer object or a spawned bubble; feathers spawn only while
        /// it is non-null, and it is destroyed together with the boss.
        /// </summary>
        private GameObject _currentBubblePrefabs;

        // 阶段类型
        private EnemyStageType _enemyStageType;

        //生成羽毛坐标
        private Vector3 _currentFeatherPostion;

        //生成羽毛 时间
        public float WaitGenersteFeatherTime = 5f;

        //生成羽毛的个数
        public int FeatherCount = 7;

        /// <summary>
        /// Set to true in Start; the The-End-Result attack handler starts its damage coroutine only
        /// while this is true.
        /// </summary>
        public bool IsTheEndResultDamage { get; set; }

        public bool InPutCancel;
        private PlayerController _aimTarget;
        private Behaviour.Other.MarkBehaviour _markBehaviour;
        private Behaviour.Other.Bubbles.BubbleTransfer _bubbleTransfer;

        private IEnumerator _createTheEndResultDamageCortoutine;
        public GameObject TheEndResultDamageEffectPrefab;
        public GameObject AuroraShowPrefab;
        public GameObject TheEndResultShowPrefab;
        public GameObject PlayerMirrorPrefab;
        private GameObject _curPlayerMirrorPrefab;
        private Enemy.PlayerMirrorController _playerMirrorController;
        /// <summary>
        /// Lets the mirror be instantiated once; later aurora attacks reuse it by moving it and
        /// reactivating it.
        /// </summary>
        private bool _isGeneratePlayerMirrorPrefab;

        protected override void Start()
        {
            base.Start();

            _enemyDamageBehaviour = GetComponentInChildren<EnemyDamageBehaviour>();

            _aimTarget = FindObjectOfType<PlayerController>();

            _bubbleTransfer = FindObjectOfType<Behaviour.Other.Bubbles.BubbleTransfer>();

            IsTheEndResultDamage = true;

            _enemyStageType = EnemyStageType.First;

            // The feather loop checks the stage only at the top of each pass, so it stops after
            // its current wait or burst, while the stage-two cycle starts here.
            _enemyDamageBehaviour.OnNearDeaded += (s, t) =>
            {
                _enemyStageType = EnemyStageType.Second;

                StartCoroutine(CreateStateCortoutine());
            };

            StartCoroutine(InitalDataCortoutine());

            // Undoes what the aurora attack handler did, hiding the mirror and letting the boss
            // take damage again.
            OnCancelAurored += (s, t) =>
            {
                _curPlayerMirrorPrefab.SetActive(false);
                _enemyDamageBehaviour.CanDamage = true;
            };

            OnTheEndResultDamageAttacked += (s, t) =>
            {

                //生成TheEndResult 效果
                if (TheEndResultShowPrefab)
                {
                    // The effect appears at the world origin and is removed after 3.5 seconds,
                    // whether or not damage follows.
                    var result = GameObject.Instantiate(TheEndResultShowPrefab, new Vector3(0, 0, 0), TheEndResultShowPrefab.transform.rotation);
                    Destroy(result, 3.5f);
                }

                if (IsTheEndResultDamage)
                {
                    _createTheEndResultDamageCortoutine = CreateTheEndResultDamageCortoutine();

                    StartCoroutine(_createTheEndResultDamageCortoutine);
                }
            };

            OnAurorDamageAttacked += (s, t) =>
            {
                if (AuroraShowPrefab)
                {
                    var result = GameObject.Instantiate(AuroraShowPrefab, new Vector3(0, 4f, 0), AuroraShowPrefab.transform.rotation) as GameObject;
                    Destroy(result, 1.2f);
                }

                //生成玩家镜像预制件
                if (PlayerMirrorPrefab && !_isGeneratePlayerMirrorPrefab)
                {
                    // The y coordinate is negated to reflect the player across the horizontal
                    // axis, for example a player at (3, 2) gives a mirror at (3, -2).
                    _curPlayerMirrorPrefab = GameObject.Instantiate(PlayerMirrorPrefab, new Vector3(_aimTarget.gameObject.transform.position.x, -_aimTarget.gameObject.transform.position.y, 0), PlayerMirrorPrefab.transform.rotation) as GameObject;

                    _curPlayerMirrorPrefab.tag = "Enemy";

                    _isGeneratePlayerMirrorPrefab = true;
                }

                // Needed on every attack because the mirror is created only once and must follow
                // the player's current position.
                _curPlayerMirrorPrefab.transform.position = new Vector3(_aimTarget.gameObject.transform.position.x, -_aimTarget.gameObject.transform.position.y, 0);

                _curPlayerMirrorPrefab.SetActive(true);

                // The boss stays immune while the mirror is shown, until OnCancelAurored restores
                // damage.
                _enemyDamageBehaviour.CanDamage = false;
            };

            _enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GamePropsManager.Instance.UnlockProp("1090");

                GameInfo.Instance.Defeat7Boss(4);

                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_L_112);

                //泡泡销毁
                if (_currentBubblePrefabs != null)
                {
                    Destroy(_currentBubblePrefabs);
                }

                // The extra 0.1 s past the damage behaviour's own delay keeps this object alive
                // slightly longer than that delay.
                Destroy(gameObject, _enemyDamageBehaviour.DestoryDelayTime + 0.1f);
            };

            // A bubble already in the scene is taken over, so the init coroutine spawns a new one
            // only when none was found.
            if (_bubbleTransfer != null)
            {
                _currentBubblePrefabs = _bubbleTransfer.gameObject;
            }
        }

        //初始化数据协程
        private IEnumerator InitalDataCortoutine()
        {
            yield return new WaitForSeconds(3f);

            if (_currentBubblePrefabs == null)
            {
                // The integer overload of Random.Range excludes its maximum, so the x offset is a
                // whole number from -8 to 7, placed 7 units below the boss.
                _currentBubblePrefabs = GameObject.Instantiate(BubblePrefabs, transform.position + new Vector3(UnityEngine.Random.Range(-8, 8), -7, 0),
                BubblePrefabs.transform.rotation) as GameObject;
            }

            StartCoroutine(CreateFeatherCortoutine());
        }

        //生成羽毛的协程
        private IEnumerator CreateFeatherCortoutine()
        {
            // Each pass waits WaitGenersteFeatherTime and then spawns FeatherCount feathers 0.2 s
            // apart; with the defaults of 5 s and 7 feathers, one pass takes about 6.4 s.
            while (_enemyStageType == EnemyStageType.First)
            {
                yield return new WaitForSeconds(WaitGenersteFeatherTime);

                if (_currentBubblePrefabs != null)
                {
                    for (int i = 0; i < FeatherCount; i++)
                    {
                        yield return new WaitForSeconds(0.2f);
                        GetFeatherPosition();

                        GameObject.Instantiate(FeatherPrefabs, _currentFeatherPostion, FeatherPrefabs.transform.rotation);
                    }
                }
            }
        }

        //计算羽毛掉落的位置
        private void GetFeatherPosition()
        {
            // The float overload includes both ends, so feathers land 0 to 2.1 units to the right
            // and within 3 units above or below the boss.
            _currentFeatherPostion = gameObject.transform.position + new Vector3(UnityEngine.Random.Range(0f, 2.1f), UnityEngine.Random.Range(-3f, 3f), 0);
        }

        //创建2阶段所有状态的协程
        private IEnumerator CreateStateCortoutine()
        {
            // One cycle waits 5–8 s, raises the create-The-End-Result event, waits 5–8 s, raises
            // create-aurora, then cancels the aurora 10 s later, so a cycle takes 20–26 s.
            while (_enemyStageType == EnemyStageType.Second)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 8f));
                OnCreateTheEndResultedEvent();

                yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 8f));
                OnCreateAuroredEvent();

                yield return new WaitForSeconds(10f);
                OnCancelAuroredEvent();
            }
        }

        //生成The End ResultDamage协程
        private IEnumerator CreateTheEndResultDamageCortoutine()
        {
            // The static flag stays set for both hits; OnDestroy also clears it, because Unity
            // stops this coroutine when the object is destroyed and the reset at its end would
            // never run.
            InputHelper.InPutCancel = true;
            yield return new WaitForSeconds(1f);

            var go = GameObject.Instantiate(TheEndResultDamageEffectPrefab, _aimTarget.transform.position, TheEndResultDamageEffectPrefab.transform.rotation) as GameObject;
            // Parenting makes the effect follow the player for its 1.5 s lifetime.
            go.transform.SetParent(_aimTarget.transform);
            Destroy(go, 1.5f);

            // Each hit deals 20, so the attack deals 40 in total over about 2 seconds.
            DamageData.ApplyDamage(_aimTarget.gameObject, null, 20f, new DamageTypeSpecial());

            yield return new WaitForSeconds(1f);

            var gox = GameObject.Instantiate(TheEndResultDamageEffectPrefab, _aimTarget.transform.position, TheEndResultDamageEffectPrefab.transform.rotation) as GameObject;
            gox.transform.SetParent(_aimTarget.transform);
            Destroy(gox, 1.5f);

            DamageData.ApplyDamage(_aimTarget.gameObject, null, 20f, new DamageTypeSpecial());

            InputHelper.InPutCancel = false;

            // Uses the reference stored by the attack handler to stop this coroutine.
            StopCoroutine(_createTheEndResultDamageCortoutine);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clears the input flag in case the boss is destroyed while the damage coroutine is
            // mid-run.
            InputHelper.InPutCancel = false;
        }

        //触发事件
        private void OnCreateTheEndResultedEvent()
        {
            if (OnCreateTheEndResulted != null)
            {
                OnCreateTheEndResulted(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnCreateAuroredEvent()
        {
            if (OnCreateAurored != null)
            {
                OnCreateAurored(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnCancelAuroredEvent()
        {
            if (OnCancelAurored != null)
            {
                OnCancelAurored(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Public so that code outside this class can trigger the aurora attack; its handler is
        /// subscribed in Start.
        /// </summary>
        public void OnAurorDamageAttackedEvent()
        {
            if (OnAurorDamageAttacked != null)
            {
                OnAurorDamageAttacked(gameObject, System.EventArgs.Empty);
            }
        }

        public void OnTheEndResultDamageAttackedEvent()
        {
            if (OnTheEndResultDamageAttacked != null)
            {
                OnTheEndResultDamageAttacked(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
