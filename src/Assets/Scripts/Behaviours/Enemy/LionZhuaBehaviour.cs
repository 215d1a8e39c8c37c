/*
 * Runs a single overhead paw enemy: it parks above the map at height _LionHigh, waits a random
 * entry delay, plays a yell, then loops forever while enabled. Each pass hovers, waits LoopTime
 * seconds, picks a snapped random map point, shows a warning marker there, and tweens the paw down
 * onto it. When the tween finishes, OnPawAttacked fires (playing the attack sound) and a ground
 * effect spawns. The trip back up runs only when OnPawMoveBackedEvent is raised; its tween ends by
 * raising OnReturnDownked.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Manager;
using Brivenex.AC.Helper;
using ABrivenex.AC.Manager;

namespace Brivenex.AC.Behaviour.Enemy
{
    public class LionZhuaBehaviour : MonoBehaviour
    {
        private Vector3 TargetPos;
        public GameObject GroundEffect;
        /// <summary>
        /// The last chosen strike point, shared by the loop and the move-back handler, which both
        /// use its x to place the paw overhead; it starts as the zero vector, so the first hover is
        /// at x 0.
        /// </summary>
        private Vector3 _curPos;
        private CameraFollowBehaviour _cameraFollowBehaviour;
        private Camera _camera;
        public GameObject WarningAnimPrefab;
        /// <summary>
        /// The most recent warning instance from CreateWarningAnim; the move-back handler fades and
        /// shrinks it, and it is destroyed 4.5 seconds after it was created either way.
        /// </summary>
        public GameObject _curWarnAnimPrefab;

        /// <summary>
        /// Half-extents of the random strike area; GetRandomPoint draws x in [-_mapWith, _mapWith)
        /// and y in [-_mapHeigh, _mapHeigh).
        /// </summary>
        [SerializeField]
        private int _mapWith = 14;
        [SerializeField]
        private int _mapHeigh = 10;
        [SerializeField]
        private int _LionHigh = 40;
        public float DelayTime = 0.1f;
        public float MoveTime = 0.5f;
        public float MoveSpeed = 5f;
        public iTween.EaseType ItweenEaseType = iTween.EaseType.linear;
        public int LoopTime = 30;

        private ABrivenex.AC.Manager.SoundManager _soundManager;

        /// <summary>
        /// 等待慢动作
        /// </summary>
        public float WaitPawAttackTime = 5f;
        /// <summary>
        /// 摄像机震动时间
        /// </summary>
        public float ShakeCameraTimeX = 0.1f;
        public float ShakeCameraTimeY = 0.1f;
        public float ShakeCameraTotalTime = 2f;
        private void Start()
        {
            // If another instance already exists, the newcomer destroys its whole game object and
            // returns before any setup, so no second attack loop starts.
            if (FindObjectsOfType<LionZhuaBehaviour>().Length > 1)
            {
                Destroy(this.gameObject);
                return;
            }

            // Parks the paw off screen above the origin until the first strike moves it.
            transform.position = new Vector3(0, _LionHigh, 0);
            _soundManager = GetComponent<ABrivenex.AC.Manager.SoundManager>();
            _cameraFollowBehaviour = FindObjectOfType<CameraFollowBehaviour>();
            _camera = _cameraFollowBehaviour.GetComponent<Camera>();
            StartCoroutine(InitalDataCortoutine());
            // Handlers are attached after the entry coroutine starts, but that coroutine waits at
            // least DelayTime before any strike, so no event can fire before they are in place.
            this.OnPawAttacked += (s, t) => { 
               if (_soundManager != null)
                {
                    _soundManager.PlaySound(soundAttackName, false);
                }
            };
            // Fades and shrinks the current warning marker, then tweens the paw back up above the
            // last strike x; that tween's completion raises OnReturnDownked.
            this.OnPawMoveBacked += (s, t) =>
            {
                iTween.FadeTo(_curWarnAnimPrefab, iTween.Hash("alpha", 1, "time", 1, "looptype", iTween.LoopType.none));
                iTween.ScaleTo(_curWarnAnimPrefab, Vector3.zero, 0.5f);
                Vector3 curPos = new Vector3(_curPos.x, _LionHigh, 0);
                MoveToTargetBack(curPos);
            };
        }


        private void ShakeCamera()
        {
            if (_camera)
            {
                // ShakeCameraTimeX and ShakeCameraTimeY are passed as the shake amount on each
                // axis, and ShakeCameraTotalTime as its duration; nothing happens when no camera
                // was found.
                iTween.ShakePosition(_camera.gameObject, new Vector3(ShakeCameraTimeX, ShakeCameraTimeY, 0), ShakeCameraTotalTime);
            }
        }
        //扑击后面的返回复位
        private void MoveToTargetBack(Vector3 curPosition)
        {
            Hashtable movefog = new Hashtable();
            movefog.Add("position", curPosition);
            movefog.Add("easeType", ItweenEaseType);
            movefog.Add("speed", MoveSpeed);
            movefog.Add("time", MoveTime);
            // iTween calls AnimationEndBack on this object by name when the upward move ends, so
            // renaming that method breaks the return notification.
            movefog.Add("oncomplete", "AnimationEndBack");
            movefog.Add("oncompletetarget", this.gameObject);
            iTween.MoveTo(this.gameObject, movefog);
        }

        //扑击狮爪移动
        private void MoveToTarget(Vector3 curPosition)
        {
            Hashtable movefog = new Hashtable();
            movefog.Add("position", curPosition);
            movefog.Add("easeType", ItweenEaseType);
            movefog.Add("speed", MoveSpeed);
            movefog.Add("time", MoveTime);
            movefog.Add("oncomplete", "AnimationEnd");
            movefog.Add("oncompletetarget", this.gameObject);
            iTween.MoveTo(this.gameObject, movefog);
        }

        //扑击后会触发
        private void AnimationEnd()
        {

            OnPawAttackedEvent();
           
            //生成跳跃地面特效
            if (GroundEffect)
            {
                
                // The dust effect sits 1.4 units below the strike point and is destroyed after 1.3
                // seconds.
                GameObject obj = Instantiate(GroundEffect, _curPos + new Vector3(0, -1.4f, 0), Quaternion.identity) as GameObject;
                Destroy(obj, 1.3f);
            }
        }

        //返回完毕
        private void AnimationEndBack()
        {
            OnReturnDownkedEvnet();
        }
        //生成一个预警的动画
        private void CreateWarningAnim()
        {
            if (WarningAnimPrefab)
            {
                // The marker spawns 1 unit below the target. Only the latest instance is kept in
                // the field, so an earlier marker is reachable only through its own timed Destroy.
                _curWarnAnimPrefab = Instantiate(WarningAnimPrefab, TargetPos + new Vector3(0, -1, 0), Quaternion.identity) as GameObject;
                iTween.FadeTo(_curWarnAnimPrefab, iTween.Hash("alpha", 180, "time", 1, "looptype", iTween.LoopType.none));

                Destroy(_curWarnAnimPrefab, 4.5f);
            }
        }

        /// <summary>
        /// The entry wait is a float draw between DelayTime and DelayTime + 2 seconds, so the
        /// default of 0.1 gives 0.1 to 2.1 seconds, before the yell and the attack loop.
        /// </summary>
        private IEnumerator InitalDataCortoutine()
        {
            //进场等待时间
            yield return new WaitForSeconds(Random.Range(DelayTime, DelayTime + 2));
            if (_soundManager != null)
            {
                _soundManager.PlaySound(soundYellName, false);
            }
            StartCoroutine(TurnAttackCortoutine());

        }
        private Vector3 GetRandomPoint()
        {

            // These are integer draws, so the maximum is excluded: with 14 and 10, x is in -14..13
            // and y in -10..9 before MapHelper.GetNearestPoint snaps the point.
            return MapHelper.GetNearestPoint(new Vector3(Random.Range(-_mapWith, _mapWith), Random.Range(-_mapHeigh, _mapHeigh), 0));
        }
        private IEnumerator TurnAttackCortoutine()
        {
            // enabled is checked only at the top of each pass; disabling the component lets the
            // current pass finish and then ends the loop.
            while (enabled)
            {
                transform.position = new Vector3(_curPos.x, _LionHigh, 0);
                yield return new WaitForSeconds(LoopTime);
                TargetPos = GetRandomPoint();
                _curPos = TargetPos;
                // The paw jumps above the new target before the warning appears, so it drops
                // straight down.
                transform.position = new Vector3(_curPos.x, _LionHigh, 0);
                CreateWarningAnim();
                yield return new WaitForSeconds(0.4f);
                // After the 0.4 second warning lead, the paw drops onto the target; the loop then
                // waits WaitPawAttackTime seconds before the next pass resets the height.
                MoveToTarget(_curPos);
                //等待慢动作
                yield return new WaitForSeconds(WaitPawAttackTime);
            }


        }
        private string soundAttackName = "Zeke_Attack";
        private string soundYellName = "Zeke_Yell";

        #region 事件
        //扑击
        public event System.EventHandler OnPawAttacked;
        private void OnPawAttackedEvent()
        {
            if (OnPawAttacked != null)
            {
                // The sender passed to handlers is the game object, not this component.
                OnPawAttacked(this.gameObject, System.EventArgs.Empty);
            }
        }

        //扑击后面的返回
        public event System.EventHandler OnPawMoveBacked;
        /// <summary>
        /// This is the only raiser of OnPawMoveBacked, and it is public, so whatever ends the
        /// slow-motion pause must call it to send the paw back up.
        /// </summary>
        public void OnPawMoveBackedEvent()
        {
            if (OnPawMoveBacked != null)
            {
                OnPawMoveBacked(this.gameObject, System.EventArgs.Empty);
            }
        }


        public event System.EventHandler OnReturnDownked;
        private void OnReturnDownkedEvnet()
        {
            if (OnReturnDownked != null)
            {
                OnReturnDownked(this.gameObject, System.EventArgs.Empty);
            }
        }
        #endregion

    }
}
