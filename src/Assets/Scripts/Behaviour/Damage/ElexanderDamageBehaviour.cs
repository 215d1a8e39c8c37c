/*
 * Decides, when this enemy's health runs out, whether it is destroyed or spends an extra life and
 * recovers. CanDestroy passes one MuiltLifeupEventArgs through a pre-reduction event,
 * RecoveryByLifeUp and a post-reduction event. Any step can clear CanDestroy on it. When
 * destruction ends up blocked, RecoveryCoroutine waits four seconds, then re-enables CharBasicCtrl
 * and refills CurrentHealth. CurrentLifeUp, CurrentHealth and CharBasicCtrl.Enabled are the state
 * these steps share.
 */
using Brivenex.AC.EventArgs;
using System.Collections;
using Brivenex.AC.Interface;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC
{
    public class ElexanderDamageBehaviour : EnemyDamageBehaviour, ISupportMuiltLiftup
    {
        /// <summary>
        /// 血量小于0时触发的事件(预扣血量之前)
        /// </summary>
        public event System.EventHandler<MuiltLifeupEventArgs> OnZeroHealthPreviewLifeupReduce;

        /// <summary>
        /// 血量小于0时触发的事件（扣血量之后）
        /// </summary>
        public event System.EventHandler<MuiltLifeupEventArgs> OnZeroHealthLifeupReduced;

        public event System.EventHandler OnLifeUpReduced;

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override void Start()
        {
            base.Start();
        }

        protected override bool Destroy()
        {
            return base.Destroy();
        }

        /// <summary>
        /// 判断角色是否可以销毁
        /// </summary>
        /// <returns>如可销毁，则返回true</returns>
        protected override bool CanDestroy()
        {
            // One args object is shared by both events and by RecoveryByLifeUp, so a handler's
            // change to CanDestroy is seen by every later step.
            var muiltLifeupEventArgs = new MuiltLifeupEventArgs();

            if (null != OnZeroHealthPreviewLifeupReduce)
            {
                //事件触发（扣生命值前）
                OnZeroHealthPreviewLifeupReduce(gameObject, muiltLifeupEventArgs);
            }
            // If health is above zero here, destruction is blocked, and RecoveryByLifeUp then
            // returns without spending a life.
            if (CurrentHealth > 0)
            {
                muiltLifeupEventArgs.CanDestroy = false;
            }
            RecoveryByLifeUp(muiltLifeupEventArgs);
            if (null != OnZeroHealthLifeupReduced)
            {
                //事件触发（扣生命值后）
                OnZeroHealthLifeupReduced(gameObject, muiltLifeupEventArgs);
            }
            // Health is checked again because a post-reduction handler may have changed it.
            if (CurrentHealth > 0)
            {
                muiltLifeupEventArgs.CanDestroy = false;
            }

            // The recovery coroutine starts for any reason destruction was blocked, not only when
            // a life was spent.
            if (!muiltLifeupEventArgs.CanDestroy)
            {
                StartCoroutine(RecoveryCoroutine());
            }
            return muiltLifeupEventArgs.CanDestroy;
        }

        /// <summary>
        /// 恢复
        /// </summary>
        /// <returns>The recovery.</returns>
        private IEnumerator RecoveryCoroutine()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(4f));
            CharBasicCtrl.Enabled = true;
            CurrentHealth = MaxHealth;
        }


        private void RecoveryByLifeUp(MuiltLifeupEventArgs e)
        {
            // A life is spent only while more than one remains. For example, 2 becomes 1; at 1
            // nothing is spent and CanDestroy is left as it was.
            if (CurrentLifeUp > 1)
            {
                if (!e.CanDestroy)
                {
                    return;
                }
                CurrentLifeUp -= 1;
                if (null != OnLifeUpReduced)
                {
                    OnLifeUpReduced(gameObject, System.EventArgs.Empty);
                }
                if (RecoveryPrefab)
                {
                    Instantiate(RecoveryPrefab, transform.position, RecoveryPrefab.transform.rotation);
                }
                // The controller stays disabled until RecoveryCoroutine re-enables it four seconds
                // later.
                CharBasicCtrl.Enabled = false;
                e.CanDestroy = false;
            }
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.ElexanderDamageBehaviour";
        }

        #region 实现接口属性

        /// <summary>
        /// The explicit interface property reads and writes the inherited CurrentLifeUp directly.
        /// </summary>
        int ISupportMuiltLiftup.CurrentLifeUp
        {
            get
            {
                return CurrentLifeUp;
            }
            set
            {
                CurrentLifeUp = value;
            }
        }

        #endregion
    }
}
