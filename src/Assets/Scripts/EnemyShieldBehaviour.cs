/*
 * Resizes a shield's box collider to per-direction size and center values whenever the holder's
 * facing changes. Start reads the EnemyController from the inspector-assigned Parent and takes the
 * BoxCollider from this object. If either Parent or the controller is missing, it logs an error
 * and returns without starting the watcher. ChangeDirection then polls the holder's CurrentDir
 * every frame and applies the matching pair from the eight public vectors.
 */
using System;
using System.Collections;
using Brivenex.AC.Controller.Enemy;
using UnityEngine;
using Brivenex.AC.Common;

/* 如果敌人含有盾牌，那么盾牌的碰撞体会随着朝向的变化而改变Size和Center属性。
 * 可以解决盾牌与前景物体朝向的遮挡问题（如有诸如此类的问题，可以勾选enabled来测试和调整）
 */
namespace Assets.Scripts.Behaviour.Enemy {
    public class EnemyShieldBehaviour : MonoBehaviour {

        private EnemyController _enemyCtrl;//盾牌持有者
        public GameObject Parent;//拖入盾牌持有者对象
        private DirectionType _currentDirEnum;//方向
        public BoxCollider CurBoxCollider;//盾牌的碰撞器

        //盾牌不同方向的碰撞体属性
        public Vector3 UpShieldColSize;
        public Vector3 UpShieldColCenter;
        public Vector3 DownShieldColSize;
        public Vector3 DownShieldColCenter;
        public Vector3 LeftShieldColSize;
        public Vector3 LeftShieldColCenter;
        public Vector3 RightShieldColSize;
        public Vector3 RightShieldColCenter;

        // Use this for initialization
        void Start() {
            //如果盾牌持有者为空，则提示
            if (Parent == null) {
                Debug.LogError("请设置该盾牌的持有者Parent");
                return;
            }

            _enemyCtrl = Parent.GetComponent<EnemyController>();

            //如果拖入的对象不含有监听脚本
            if (_enemyCtrl == null) {
                Debug.LogError("该盾牌持有者不包含CharAnimationController");
                return;
            }

       
            // The starting facing is only recorded, not applied, so the inspector size and center
            // stay until the first change.
            _currentDirEnum = _enemyCtrl.CurrentDir;
            // Any collider assigned to CurBoxCollider in the inspector is replaced by the one on
            // this object.
            CurBoxCollider = this.gameObject.GetComponent<BoxCollider>();

            //实时监听盾牌持有者的朝向
            StartCoroutine(ChangeDirection());

        }

        //实时监听盾牌持有者的朝向
        private IEnumerator ChangeDirection() {
            while (enabled) {
                //如果敌人的朝向没有改变
                if (_currentDirEnum == _enemyCtrl.CurrentDir) {
                    // Any plain yield value waits one frame.
                    yield return 1;//等待一帧
                    continue;
                }

                //如果盾牌持有者的朝向改变
                yield return null;
                switch (_enemyCtrl.CurrentDir) {
                    case DirectionType.Down:
                        CurBoxCollider.size = DownShieldColSize;
                        CurBoxCollider.center = DownShieldColCenter;
                        break;
                    case DirectionType.Left: 
                        CurBoxCollider.size = LeftShieldColSize;
                        CurBoxCollider.center = LeftShieldColCenter;
                        break;
                    case DirectionType.Right:
                        CurBoxCollider.size = RightShieldColSize;
                        CurBoxCollider.center = RightShieldColCenter;
                        break;
                    case DirectionType.Up:
                        CurBoxCollider.size = UpShieldColSize;
                        CurBoxCollider.center = UpShieldColCenter;
                        break;
                    default:
                        // A facing outside the four cases throws, which ends this coroutine and
                        // the shield stops following.
                        throw new ArgumentOutOfRangeException();
                }
                // Recording the applied facing means the collider is rewritten only on the next
                // change, not every frame.
                _currentDirEnum = _enemyCtrl.CurrentDir;
            }
        }
    }
}
