/*
 * Cycles an enemy through appearing, attacking, fading out, teleporting and fading back in, driven
 * by one coroutine that loops while the component is enabled. Each phase raises a public event.
 * Start subscribes handlers that switch the colliders, the child point light and the visibility
 * flag. Other code can also listen, for example to OnAttackStateed, which has no handler here.
 * Alpha is changed directly on the Spine skeleton and on the child sprite's material. With the
 * default TransparentTime of 2, one cycle lasts from 17.8 to 21.8 seconds.
 */
using System;
using System.Collections;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC {
    public class EnemyRandomTransparentBehaviour : MonoBehaviour {
        private SkeletonAnimation _skeleton; //本体动画
        private SpriteRenderer _shadowSpriteRenderer; //上粒子动画
        private Collider[] _colliders; //碰撞器
        private Light _pointlight; //控制的灯光
        /// <summary>
        /// Last alpha applied by ChangGameobjectRender; the cycle only ever writes 0 or 1.
        /// </summary>
        private float _currentAlpha = 0.5f;
        [SerializeField] private float _transparentTime = 2; //不透明化的时间
        public bool _isVisible = true;
        #region delegate

        //出现时的代理
        public event EventHandler OnAppearStateed;

        //隐藏时的代理
        public event EventHandler OnHideStateed;

        //攻击时的代理
        public event EventHandler OnAttackStateed;

        //返回待机时的代理
        public event EventHandler OnReturnIdleStateed;

        //控制灯光时的代理
        public event EventHandler OnControlLighted;

        #endregion

        //属性
        public float TransparentTime {
            set { _transparentTime = value; }
            get { return _transparentTime; }
        }

        //是否处于可视化状态
        public bool IsVisible() {
            return _isVisible;
        }

        private void Start() {
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            _shadowSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            // GetComponentsInParent includes this object's own colliders, so they are switched
            // along with the parents'.
            _colliders = GetComponentsInParent<Collider>();
            _pointlight = GetComponentInChildren<Light>();
            // StartCoroutine runs the coroutine up to its first yield at once, so the first idle
            // event is raised before the handlers below are attached.
            StartCoroutine(WaitForChangeTranCoroutine());
            
            //将具体逻辑放在这里，为的就是解耦
            //1)隐藏状态时，将灯光失效
            OnHideStateed += (s, t) => {
                for (int i = 0; i < _colliders.Length; i++) {
                    _colliders[i].enabled = false;
                }
                _pointlight.gameObject.SetActive(false);
                _isVisible = false;
            };

            //2)控制灯光的时候，将灯光激活
            OnControlLighted += (s, t) => {
                _pointlight.gameObject.SetActive(true);
            };

            //3)出现状态的时候，开启所有的碰撞器
            OnAppearStateed += (s, t) => {
                for (int i = 0; i < _colliders.Length; i++) {
                    _colliders[i].enabled = true;
                }
                _isVisible = true;
            };

            //4）回到出现状态的时候,保持灯光打开
            OnReturnIdleStateed += (s, t) => {
                _pointlight.gameObject.SetActive(true);
            };


        }

        private IEnumerator WaitForChangeTranCoroutine() {
            while (enabled) {
                //（回到不透明状态）并保持一段时间
                OnReturnIdleStateedEvent();
                // With TransparentTime T, idle lasts T and attack 2.5T, then 0.8 seconds pass
                // after hiding before the fade to zero alpha.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(TransparentTime));
                //进入攻击状态，部分粒子进入前院，并保持一段时间
                OnAttackStateedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(TransparentTime * 2.5f));
                //进入隐身状态,并保持一段时间(在这个过程中会变换位置,换位置的过程中要将灯光缓慢熄灭)
                OnHideStateedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(0.8f));
                ChangGameobjectRender(0); //将本体变与后院一致
                // The float overload of Random.Range includes both ends, so the enemy stays hidden
                // for 4T to 4T+4 seconds, 8 to 12 with T = 2.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(UnityEngine.Random.Range(TransparentTime * 4, TransparentTime * 4 + 4)));
                // Teleporting happens while alpha is 0 and the colliders are off, before the light
                // comes back.
                GetRandomPoint(); //获取随机的点

                //进入控制灯光状态，将灯光显示出来
                OnControlLightedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(1));

                //进出出现状态，变成不透明前
                ChangGameobjectRender(1);
                OnAppearStateedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(1));

                //（之后重复以上步骤）
            }
        }

        //获取路径节点中的随机一个点
        private void GetRandomPoint() {
            Vector3 lastPoint = Vector3.zero;
            // The int overloads exclude the upper bound, so the requested point has integer x in
            // -14..13 and y in -10..9 before MapHelper snaps it to its nearest point.
            lastPoint = MapHelper.GetNearestPoint(new Vector3(UnityEngine.Random.Range(-14, 14), UnityEngine.Random.Range(-10, 10),
                0));
            transform.position = lastPoint;
        }

        //改变渲染到透明度
        private void ChangGameobjectRender(float currentAlpha) {
            this._currentAlpha = currentAlpha;
            // Alpha is written to the Spine skeleton's colour; the shadow sprite follows through
            // ChangeShaowRender.
            this._skeleton.skeleton.A = this._currentAlpha;

            ChangeShaowRender();
        }


        private void ChangeShaowRender() {
            if (_shadowSpriteRenderer != null) {
                // Color is a struct, so it is copied, changed and assigned back for the change to
                // take effect.
                Color color = _shadowSpriteRenderer.material.color;
                color.a = this._currentAlpha;
                _shadowSpriteRenderer.material.color = color;
            }
        }


        //出现时的事件
        private void OnAppearStateedEvent() {
            if (OnAppearStateed != null) {
                OnAppearStateed.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        //隐藏时的事件
        private void OnHideStateedEvent() {
            if (OnHideStateed != null) {
                OnHideStateed.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        //攻击时的事件
        private void OnAttackStateedEvent() {
            if (OnAttackStateed != null) {
                OnAttackStateed.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        //返回待机时的事件
        private void OnReturnIdleStateedEvent() {
            if (OnReturnIdleStateed != null) {
                OnReturnIdleStateed.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        //控制灯光时的事件
        private void OnControlLightedEvent() {
            if (OnControlLighted != null) {
                OnControlLighted.Invoke(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
