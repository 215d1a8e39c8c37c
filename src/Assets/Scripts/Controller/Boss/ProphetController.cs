namespace Assets.Scripts.Controller.Boss
{
    using System;
    using System.Collections;
    using System.Linq;
    using System.Collections.Generic;
    using Assets.Scripts.Behaviour.Enemy;
    using Assets.Scripts.Behaviour.Other;
    using Assets.Scripts.Controller.BrimstoneFire;
    using Assets.Scripts.Controller.Magic;
    using Brivenex.AC;
    using Brivenex.AC.Common;
    using Brivenex.AC.Controller;
    using Brivenex.AC.Controller.Boss;
    using Brivenex.AC.Controller.Enemy;
    using Brivenex.AC.EventArgs;
    using Brivenex.AC.Helper;
    using Brivenex.AC.Interface;
    using Brivenex.AC.Manager;
    using Brivenex.AC.Service.AI;
    using UnityEngine;
    using Random = UnityEngine.Random;

    /// <summary>
    /// The Prophet controller script.
    /// </summary>
    public class ProphetController : BossController
    {
        #region Fields

        /// <summary>
        /// the enemy damage behaviour
        /// </summary>
        private EnemyDamageBehaviour _enemyDamageBehaviour;

        /// <summary>
        /// the combat target finding ai
        /// </summary>
        private CombatTargetFindingAi _combatTargetFindingAi;

        /// <summary>
        /// is busy flag
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// The current stage execute coroutine reference.
        /// </summary>
        private IEnumerator _executeFirstStageCortoutine;

        /// <summary>
        /// The current stage execute coroutine reference.
        /// </summary>
        private IEnumerator _executeSecondStageCortoutine;

        /// <summary>
        /// The current stage execute coroutine reference.
        /// </summary>
        private IEnumerator _executeThirdStageCortoutine;

        /// <summary>
        /// The current stage execute coroutine reference.
        /// </summary>
        private IEnumerator _executeFourthStageCortoutine;

        /// <summary>
        /// the prophet mirror Prefab
        /// </summary>
        public GameObject MirrorPrefab;

        /// <summary>
        /// the cur mirror pre fab
        /// </summary>
        private GameObject _curMirrorPrefab;

        /// <summary>
        /// The fire burst prefabs.
        /// </summary>
        public GameObject FireBurstPrefab;

        /// <summary>
        /// The fire burst count.
        /// </summary>
        public int FireBurstCount;

        /// <summary>
        /// the warning fire burst prefab
        /// </summary>
        public GameObject WarningFireBurstPrefab;

        /// <summary>
        /// the first stage warning fire burst prefab
        /// </summary>
        private GameObject _curWarningFirePreFab;

        /// <summary>
        /// the character target
        /// </summary>
        private GameObject _playTarget;

        /// <summary>
        /// the move service
        /// </summary>
        private IMoveService _moveService;

        /// <summary>
        /// the bat prefabs
        /// </summary>
        public GameObject BatPrefabs;

        /// <summary>
        /// the prophet Bir Fire prefab
        /// </summary>
        public GameObject BirFirePrefabs;

        /// <summary>
        /// the real Prophet Bir Fire prefabs
        /// </summary>
        private GameObject _realBirFirePrefabs;

        /// <summary>
        /// the mirror l fire prefabs
        /// </summary>
        private GameObject _mirrorlBirFirePrefabs;

        /// <summary>
        /// the is generate flag
        /// </summary>
        private bool _isGenerate;

        /// <summary>
        /// the last target position one
        /// </summary>
        private Vector3 _lastTargetPositionOne;

        /// <summary>
        /// the last target position two
        /// </summary>
        private Vector3 _lastTargetPositionTwo;

        /// <summary>
        /// the enemy move service
        /// </summary>
        private IMoveService _enemymoveService;

        /// <summary>
        /// the real body target
        /// </summary>
        private GameObject _realBodyTarget;

        /// <summary>
        /// the is fire ball flag
        /// </summary>
        private bool _isFireBall;

        /// <summary>
        /// The create magic coroutine reference.
        /// </summary>
        private IEnumerator _createMagicPrefabsCoroutine;

        /// <summary>
        /// The cur spell prefabs.
        /// </summary>
        private GameObject CurSpellPrefabs;

        /// <summary>
        /// the light prefabs
        /// </summary>
        public GameObject LightPrefabs;

        /// <summary>
        /// The create magic or bir prefabs coroutine.
        /// </summary>
        private IEnumerator _createMagicOrBirPrefabsCoroutine;

        /// <summary>
        /// the cur light
        /// </summary>
        private GameObject _curLight;

        /// <summary>
        /// the last target light position
        /// </summary>
        private Vector3 _lastTargetLightPosition;

        /// <summary>
        /// the last target position
        /// </summary>
        private Vector3 _lastTargetPosition;

        /// <summary>
        /// the enemy change direction behaviour
        /// </summary>
        private EnemyChangeDirectionBehaviour _enemyChangeDirectionBehaviour;

        /// <summary>
        /// the enemy follow char behaviour
        /// </summary>
        private EnemyFollowCharBehaviour _enemyFollowCharBehaviour;

        /// <summary>
        /// the enemy controller
        /// </summary>
        public EnemyController EnemyController;

        /// <summary>
        /// the is magic
        /// </summary>
        private bool _isMagic;

        /// <summary>
        /// the fire decay result list
        /// </summary>
        private List<Vector3> _lastFireBurstList = new List<Vector3>();

        /// <summary>
        /// the enemy old list
        /// </summary>
        private List<MarkBehaviour> _enemyOldList = new List<MarkBehaviour>();

        /// <summary>
        /// the real body name
        /// </summary>
        private string _realBodyName = "Real_Body";

        /// <summary>
        /// Time for the target to respond to create fire decay prefabs.
        /// </summary>
        public float WaitForCreateMagicTime = 1f;

        #endregion

        #region Properties

        /// <summary>
        /// Get or sets a value indicating whether the bat is attacking.
        /// </summary>
        public bool IsBatAttacking { get; set; }

        /// <summary>
        /// Get or sets a value indicating whether the IsAattackBirFire.
        /// </summary>
        public bool IsAttackBirFire { get; set; }

        /// <summary>
        /// Get the stage of the current enemy.
        /// </summary>
        public EnemyStageType CurrentEnemyStageType = EnemyStageType.First;

        /// <summary>
        /// The old enemy stage type.
        /// </summary>
        private EnemyStageType _oldEnemyStageType = EnemyStageType.First;
        /// <summary>
        /// Spell indices already drawn in the current cycle; it holds at most three entries.
        /// </summary>
        private List<int> newRandNumber = new List<int>();

        #endregion

        /// <summary>
        /// the start method.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Registers the target finding service only if nothing has registered it yet.
            if (!ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(autoresolve: true);
            }

            this._combatTargetFindingAi = ServiceLocator.GetInstance<CombatTargetFindingAi>();
            // A PlayerController must be in the scene when Start runs.
            this._playTarget = FindObjectOfType<PlayerController>().gameObject;
            this._moveService = FindObjectOfType<PlayerController>().ServiceLocator.GetInstance<IMoveService>();
            MarkBehaviour[] temp = GetComponentsInChildren<MarkBehaviour>();
            this._enemyOldList = temp.ToList();
            // A child MarkBehaviour named "Real_Body" must exist. Otherwise FirstOrDefault returns
            // null and reading gameObject throws.
            this._realBodyTarget = this._enemyOldList.FirstOrDefault(item => item.name == this._realBodyName).gameObject;
            this._enemyChangeDirectionBehaviour = this._realBodyTarget.GetComponent<EnemyChangeDirectionBehaviour>();
            this._enemymoveService = this._realBodyTarget.GetComponent<CharBasicController>().ServiceLocator.GetInstance<IMoveService>();
            this._enemyDamageBehaviour = this.GetComponentInChildren<EnemyDamageBehaviour>();
            this._enemyDamageBehaviour.OnHealthChanged += new EventHandler<HealthEventArgs>(this.ProphetOnHealthChanged);
            this._enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                DeathDestroyBirFirePrefabs();
                // The fire effects are destroyed at once. The boss object itself goes after its
                // damage behaviour's delay plus 0.1 seconds, for example 2.1 seconds for a delay
                // of 2.
                Destroy(this.gameObject, this._enemyDamageBehaviour.DestoryDelayTime + 0.1f);
                GameInfo.Instance.DefeatProphet();
                GameInfo.Instance.UnlockRed();
                GamePropsManager.Instance.UnlockProp("1138");
                GamePropsManager.Instance.UnlockProp("1106");
                GamePropsManager.Instance.UnlockProp("1108");
                GamePropsManager.Instance.UnlockProp("1068");
                GamePropsManager.Instance.UnlockProp("1058");
                GamePropsManager.Instance.UnlockProp("1202");
                GamePropsManager.Instance.UnlockProp("1204");
                GamePropsManager.Instance.UnlockProp("1184");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_P_120);
            };
            this.StartCoroutine(this.InitaldataCortoutine());
            this.OnStageChangeed += new EventHandler(this.ProphetOnStageChangeed);
            this.OnBirFireAttackCompleteed += (s, t) =>
            {
                this.StopBrimstoneFire();
            };
            this.OnSprinkleBirFireAttacked += (s, t) =>
            {
                this.GenateBirmstoneFire();
            };
            this.OnGenerateBatSkillEffected += (s, t) =>
            {
                this.ExecuteBatSkill();
            };
            this.OnStageSeconded += (s, t) =>
            {
                this._enemyFollowCharBehaviour = this.gameObject.GetComponentInChildren<EnemyFollowCharBehaviour>();

            };
            // Expects the fire effect created during the third stage, and moves it onto the body's
            // current position.
            this.OnFourthSprinkleBirFireAttacked += (s, t) =>
            {
                this._realBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = true;
                this._realBirFirePrefabs.transform.position = this._realBodyTarget.transform.position;
            };
            this.OnFourthBirFireAttackCompleteed += (s, t) =>
            {
                if (this._realBirFirePrefabs != null)
                {
                    this._realBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = false;
                }
                // Setting _isMagic makes the next fourth-stage cycle cast a spell instead of
                // another fire attack.
                this._isMagic = true;
            };
        }

        /// <summary>
        /// the init data coroutine
        /// </summary>
        /// <returns>
        ///  the enumerator
        /// </returns>
        private IEnumerator InitaldataCortoutine()
        {
            // The first stage, the stage polling and the facing loop all start only after a 4
            // second delay.
            yield return this.StartCoroutine(UtilHelper.WaitForSeconds(4f));
            this.ExecuteFirstStage();
            // Both stage fields start as First, so polling raises nothing until health moves the
            // stage. That is why the first stage is started directly above.
            this.StartCoroutine(this.ExecuteStagesCortoutine());
            this.StartCoroutine(this.FixDir());
        }

        /// <summary>
        /// Set the orientation of the character
        /// </summary>
        /// <returns>
        /// Enumerator
        /// </returns>
        private IEnumerator FixDir()
        {
            while (this.enabled)
            {
                if (this._combatTargetFindingAi != null && this._playTarget)
                {
                    this._lastTargetPositionOne = this._combatTargetFindingAi.TargetPosition;
                    var dir = ConverterHelper.Vector3ToDir(-this._combatTargetFindingAi.TargetDir);
                    this.SetDir(dir);
                    var distance = Vector3.Distance(this._realBodyTarget.transform.position, this._playTarget.transform.position);
                    // This is checked every 0.5 seconds. While the player stays within 8 units,
                    // two bat effects spawn per second, and each is destroyed after 3 seconds,
                    // leaving up to six at once.
                    if (distance < 8f)
                    {
                        this.ExecuteBatSkill();
                    }
                }

                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(0.5f));
            }
        }

        /// <summary>
        /// Wait for the Brimstone Fire to complete playing the animation.
        /// </summary>
        /// <returns>
        /// IEnumerator
        /// </returns>
        private IEnumerator WaitForCompleteCortoutine()
        {
            yield return null;
            this.StopBrimstoneFire();
            yield return 1;
            if (this._enemyFollowCharBehaviour != null)
            {
                this._enemyFollowCharBehaviour.CanRun = true;
            }
            this.IsAttackBirFire = false;
        }

        #region Event handler

        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnStageChangeed;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnStageFirsted;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnStageSeconded;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnStageThirded;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnStageFourthed;

        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnSpellMagicAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnBatSkillAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnGenerateBatSkillEffected;

        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnBirFireAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnBirFireAttackCompleteed;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnSprinkleBirFireAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnFourthBirFireAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnFourthSprinkleBirFireAttacked;
        /// <summary>
        /// event de controler
        /// </summary>
        public event EventHandler OnFourthBirFireAttackCompleteed;
        #endregion

        #region Event executors

        /// <summary>
        /// Executes when the enemy changeed the stage.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The Event Argument.
        /// </param>
        private void ProphetOnStageChangeed(object sender, EventArgs e)
        {
            // Each case stops the previous stage's loop before starting its own. The loops also
            // end by themselves once the stage value no longer matches. Any is ignored.
            switch (this.CurrentEnemyStageType)
            {
                case EnemyStageType.Any:
                    break;
                case EnemyStageType.First:
                    this.ExecuteFirstStage();
                    break;
                case EnemyStageType.Second:
                    this.StopCoroutine(this._executeFirstStageCortoutine);
                    // The fire burst loop started here runs while the component is enabled, so it
                    // continues through the third and fourth stages.
                    this.StartCoroutine(this.AllCreatFireBurstCortoutine());
                    this.ExecuteSecondStage();
                    break;
                case EnemyStageType.Third:
                    this.StopCoroutine(this._executeSecondStageCortoutine);
                    this.ExecuteThirdStage();
                    break;
                case EnemyStageType.Fourth:
                    this.StopCoroutine(this._executeThirdStageCortoutine);
                    this.ExecuteFourthStage();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Executes when the enemy state changeed.
        /// </summary>
        private void OnStateChangeedEvent()
        {
            if (this.OnStageChangeed != null)
            {
                this.OnStageChangeed.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy state first.
        /// </summary>
        private void OnStageFirstedEvent()
        {
            if (this.OnStageFirsted != null)
            {
                this.OnStageFirsted.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy state second.
        /// </summary>
        private void OnStageSecondedEvent()
        {
            if (this.OnStageSeconded != null)
            {
                this.OnStageSeconded.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy state third.
        /// </summary>
        private void OnStageThirdedEvent()
        {
            if (this.OnStageThirded != null)
            {
                this.OnStageThirded.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy state fourth.
        /// </summary>
        private void OnStageFourthedEvent()
        {
            if (this.OnStageFourthed != null)
            {
                this.OnStageFourthed.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy spell magic attacked.
        /// </summary>
        private void OnSpellMagicAttackedEvent()
        {
            if (this.OnSpellMagicAttacked != null)
            {
                this.OnSpellMagicAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy bat skill attacked.
        /// </summary>
        private void OnBatSkillAttackedEvent()
        {
            if (this.OnBatSkillAttacked != null)
            {
                this.OnBatSkillAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy generate bat skill effect.
        /// </summary>
        public void OnGenerateBatSkillEffectedEvent()
        {
            if (this.OnGenerateBatSkillEffected != null)
            {
                this.OnGenerateBatSkillEffected.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy Bir Fire attack.
        /// </summary>
        private void OnBirFireAttackedEvent()
        {
            if (this.OnBirFireAttacked != null)
            {
                this.OnBirFireAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy Bir Fire attack complete.
        /// </summary>
        public void OnBirFireAttackCompleteedEvent()
        {
            if (this.OnBirFireAttackCompleteed != null)
            {
                this.OnBirFireAttackCompleteed.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy Bir Fire sprinkle attack.
        /// </summary>
        public void OnSprinkleBirFireAttackedEvent()
        {
            if (this.OnSprinkleBirFireAttacked != null)
            {
                this.OnSprinkleBirFireAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy fourth Bir Fire attack.
        /// </summary>
        private void OnFourthBirFireAttackedEvent()
        {
            if (this.OnFourthBirFireAttacked != null)
            {
                this.OnFourthBirFireAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy fourth Bir Fire sprinkle attack.
        /// </summary>
        public void OnFourthSprinkleBirFireAttackedEvent()
        {
            if (this.OnFourthSprinkleBirFireAttacked != null)
            {
                this.OnFourthSprinkleBirFireAttacked.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Executes when the enemy Fourth Bir Fire attack complete.
        /// </summary>
        public void OnFourthBirFireAttackCompleteedEvent()
        {
            if (this.OnFourthBirFireAttackCompleteed != null)
            {
                this.OnFourthBirFireAttackCompleteed.Invoke(this.gameObject, EventArgs.Empty);
            }
        }

        #endregion

        #region Stages

        /// <summary>
        /// The prophet health change attack
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void ProphetOnHealthChanged(object sender, HealthEventArgs e)
        {
            // The stage is recomputed from the current ratio on every change. Example: 70 of 100
            // gives 0.7, the second stage; 25 of 100 gives the fourth.
            var temp = e.NewHealth / e.MaxHealth;
            if (temp >= 0.8)
            {
                this.CurrentEnemyStageType = EnemyStageType.First;
            }
            else if (temp >= 0.6)
            {
                this.CurrentEnemyStageType = EnemyStageType.Second;
            }
            else if (temp >= 0.3)
            {
                this.CurrentEnemyStageType = EnemyStageType.Third;
            }
            else
            {
                this.CurrentEnemyStageType = EnemyStageType.Fourth;
            }
        }

        /// <summary>
        /// the execute stages coroutine
        /// </summary>
        /// <returns> the IEnumerator</returns>
        private IEnumerator ExecuteStagesCortoutine()
        {
            while (this.enabled)
            {
                if (this._oldEnemyStageType == this.CurrentEnemyStageType)
                {
                    // A plain integer yield makes Unity resume on the next frame. The number is
                    // not a delay, so the stage is polled every frame.
                    yield return 4;
                }
                else
                {
                    // Stage changes are found by polling, so several health changes within one
                    // frame produce a single event for the latest stage.
                    this.OnStateChangeedEvent();
                    this._oldEnemyStageType = this.CurrentEnemyStageType;
                    yield return 2;
                }
            }
        }

        /// <summary>
        /// the execute first stage
        /// </summary>
        private void ExecuteFirstStage()
        {
            this._executeFirstStageCortoutine = this.ExecuteFirstStageCortoutine();
            this.StartCoroutine(this._executeFirstStageCortoutine);
        }

        /// <summary>
        /// the execute second stage
        /// </summary>
        private void ExecuteSecondStage()
        {
            // Hides the spell light left over from the first stage.
            if (this._curLight)
            {
                this._curLight.gameObject.SetActive(false);
            }
            // Added before OnStageSecondedEvent because the OnStageSeconded handler in Start looks
            // this component up.
            this._realBodyTarget.AddComponent<EnemyFollowCharBehaviour>();
            this.OnStageSecondedEvent();
            this._executeSecondStageCortoutine = this.ExecuteSecondStageCortoutine();
            this.StartCoroutine(this._executeSecondStageCortoutine);
        }

        /// <summary>
        /// the execute third stage
        /// </summary>
        private void ExecuteThirdStage()
        {
            this._executeThirdStageCortoutine = this.ExecuteThirdStageCortoutine();
            this.StartCoroutine(this._executeThirdStageCortoutine);
            this.StartCoroutine(this.ExecuteMirrorCortoutine());
        }

        /// <summary>
        /// the execute fourth stage
        /// </summary>
        private void ExecuteFourthStage()
        {
            if (this._realBodyTarget != null)
            {
                // Removing the follow behaviour stops the body from chasing the player during the
                // fourth stage.
                Destroy(this._realBodyTarget.GetComponent<EnemyFollowCharBehaviour>());
            }
            // Deactivating the mirror also deactivates the fire effect parented to it. The body is
            // moved to the origin.
            this.DisappearMirror();
            this.StopBrimstoneFire();
            this._executeFourthStageCortoutine = this.ExecuteFourthStageCortoutine();
            this.StartCoroutine(this._executeFourthStageCortoutine);
        }

        /// <summary>
        /// the execute first stage coroutine
        /// </summary>
        /// <returns> the IEnumerator</returns>
        private IEnumerator ExecuteFirstStageCortoutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.First)
            {
                // The loop waits twice WaitForCreateMagicTime, and each cast also spans two waits.
                // With the default of 1 second, a cast starts every 2 seconds and the light shows
                // for 1 second before the spell lands.
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime * 2));
                this._createMagicPrefabsCoroutine = this.CreateMagicPrefabsCoroutine();
                this.StartCoroutine(this._createMagicPrefabsCoroutine);
            }
        }

        /// <summary>
        /// the execute second stage coroutine
        /// </summary>
        /// <returns> the IEnumerator</returns>
        private IEnumerator ExecuteSecondStageCortoutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.Second)
            {
                // This loop only paces and raises no attack. CanPlayBatSkillAttack always returns
                // true, so each pass waits 3.3 seconds, or a single frame while IsBatAttacking is
                // set.
                if (this.IsBatAttacking)
                {
                    yield return 4;
                }
                else
                {
                    while (!this.CanPlayBatSkillAttack())
                    {
                        yield return 1;
                    }
                    yield return new WaitForSeconds(3.3f);
                }
            }
        }

        /// <summary>
        /// the execute third stage coroutine
        /// </summary>
        /// <returns> the IEnumerator</returns>
        private IEnumerator ExecuteThirdStageCortoutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.Third)
            {
                // Waits a frame while a fire attack is running, or until ExecuteMirrorCortoutine
                // has created the mirror, since PlayBrimstoneFire reads the mirror position.
                if (this.IsAttackBirFire || this._curMirrorPrefab == null)
                {
                    yield return 4;
                }
                else
                {
                    // Polls every frame until the alignment test passes. PlayBrimstoneFire raises
                    // OnBirFireAttacked on success, and the loop then pauses 3.3 seconds.
                    while (!this.CanPlayBirFire())
                    {
                        yield return null;
                    }

                    yield return new WaitForSeconds(3.3f);
                }
            }
        }

        /// <summary>
        /// the execute mirror coroutine
        /// </summary>
        /// <returns>the IEnumerator </returns>
        private IEnumerator ExecuteMirrorCortoutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.Third)
            {
                // An integer yield waits one frame. The mirror is therefore repositioned every
                // frame while the third stage lasts, and first appears one frame after the stage
                // begins.
                yield return 5;
                this.CreateMirror();
            }
        }

        /// <summary>
        /// the can play bat skill attack method
        /// </summary>
        /// <returns> the bool</returns>
        private bool CanPlayBatSkillAttack()
        {
            return true;
        }

        /// <summary>
        /// the can play bat Bir Fire method
        /// </summary>
        /// <returns> the bool</returns>
        private bool CanPlayBirFire()
        {
            return this.PlayBrimstoneFire();
        }

        /// <summary>
        /// the execute fourth stage coroutine
        /// </summary>
        /// <returns> the IEnumerator</returns>
        private IEnumerator ExecuteFourthStageCortoutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.Fourth)
            {
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime * 2));
                this._createMagicPrefabsCoroutine = this.CreateMagicOrBirPrefabsCoroutine();
                this.StartCoroutine(this._createMagicPrefabsCoroutine);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// the death destroy BirFire prefab method
        /// </summary>
        private void DeathDestroyBirFirePrefabs()
        {
            if (this._realBirFirePrefabs != null)
            {
                Destroy(this._realBirFirePrefabs);
            }
            if (this._mirrorlBirFirePrefabs != null)
            {
                Destroy(this._mirrorlBirFirePrefabs);
            }
        }

        /// <summary>
        /// the stop BinFire method
        /// </summary>
        private void StopBrimstoneFire()
        {
            if (this._realBirFirePrefabs != null)
            {
                this._realBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = false;
            }
            if (this._mirrorlBirFirePrefabs != null)
            {
                this._mirrorlBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = false;
            }
        }

        /// <summary>
        /// the play BrimstoneFire method
        /// </summary>
        /// <returns>the play BrimstoneFire</returns>
        private bool PlayBrimstoneFire()
        {
            // Each slope is y divided by x, measured from the world origin, so equal slopes mean
            // the points lie on one line through the origin. CreateMirror places the mirror at the
            // body's reflection through the origin, so the test asks whether the player stands on
            // the body–mirror line, within 0.05. Example: body (4, 2) and mirror (-4, -2) both
            // give 0.5; a player at (6, 3.02) gives about 0.503 and the attack fires.
            var realSlope = this._realBodyTarget.transform.position.y / this._realBodyTarget.transform.position.x;
            var targetSlope = this._playTarget.transform.position.y / this._playTarget.transform.position.x;
            Vector3 mirrorPosion = this._curMirrorPrefab.transform.position;
            var mirrorSlope = mirrorPosion.y / mirrorPosion.x;
            // If any x is exactly 0, the float division gives infinity or NaN, every difference is
            // then infinity or NaN, and the test is false.
            if (Mathf.Abs(realSlope - targetSlope) < 0.05f && Mathf.Abs(mirrorSlope - targetSlope) < 0.05f)
            {
                this.OnBirFireAttackedEvent();
                return true;
            }

            return false;
        }

        /// <summary>
        /// the genate BirFire
        /// </summary>
        private void GenateBirmstoneFire()
        {
            // Both fire effects are created once and parented to the body and the mirror so they
            // move with them. Later calls only switch them back on. The mirror must already exist.
            if (!this._isGenerate)
            {
                this._realBirFirePrefabs = Instantiate(this.BirFirePrefabs, this._realBodyTarget.transform.position, this.BirFirePrefabs.transform.rotation) as GameObject;
                this._realBirFirePrefabs.transform.SetParent(this._realBodyTarget.transform);
                this._mirrorlBirFirePrefabs = Instantiate(this.BirFirePrefabs, this._curMirrorPrefab.transform.position, this.BirFirePrefabs.transform.rotation) as GameObject;
                this._mirrorlBirFirePrefabs.transform.SetParent(this._curMirrorPrefab.gameObject.transform);
                this._isGenerate = true;
            }
            if (this._realBirFirePrefabs != null)
            {
                this._realBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = true;
            }
            if (this._mirrorlBirFirePrefabs != null)
            {
                this._mirrorlBirFirePrefabs.GetComponent<BrimstoneFireController>().IsPlayBirFire = true;
            }
        }

        /// <summary>
        /// the disppear mirror method
        /// </summary>
        private void DisappearMirror()
        {
            if (this._curMirrorPrefab != null)
            {
                this._curMirrorPrefab.SetActive(false);
            }
            // The body is placed at the world origin, a position CreateMirror treats as a special
            // case.
            this._realBodyTarget.transform.position = new Vector3(0, 0, 0);
        }

        /// <summary>
        /// the create mirror method
        /// </summary>
        private void CreateMirror()
        {
            var realBodyTargetTrans = this._realBodyTarget.transform;
            var xuReal = realBodyTargetTrans.position.x;
            var xucReal = realBodyTargetTrans.position.y;
            // The mirror is created once, parented to this object, and only moved on later calls.
            if (this._curMirrorPrefab == null)
            {
                this._curMirrorPrefab = Instantiate(this.MirrorPrefab, this.gameObject.transform.position, this.MirrorPrefab.transform.rotation) as GameObject;
                this._curMirrorPrefab.transform.SetParent(this.gameObject.transform);
            }

            Vector3 currentLocation = this._curMirrorPrefab.transform.position;
            // With the body at the origin, the mirror takes the body's full position and overlaps
            // it. Otherwise x and y are negated and the mirror keeps its own z. Example: a body at
            // (3, -1) puts the mirror at (-3, 1).
            if (xuReal == 0 && xucReal == 0)
            {
                currentLocation = realBodyTargetTrans.position;
            }
            else
            {
                currentLocation.x = -xuReal;
                currentLocation.y = -xucReal;
            }
            this._curMirrorPrefab.transform.position = currentLocation;
        }

        /// <summary>
        /// the execute bat skill method
        /// </summary>
        private void ExecuteBatSkill()
        {
            // Application.isPlaying keeps the effect from being instantiated outside play mode.
            if (this.BatPrefabs && Application.isPlaying)
            {
                var currentDir = this.EnemyController.CurrentDir;
                var currentRotation = new Vector3();
                switch (currentDir)
                {
                    case DirectionType.Left:
                        currentRotation = new Vector3(0, -90f, 0f);
                        break;
                    case DirectionType.Down:
                        currentRotation = new Vector3(90f, 0f, 0f);
                        break;
                    case DirectionType.Right:
                        currentRotation = new Vector3(0, 90f, 0f);
                        break;
                    case DirectionType.Up:
                        currentRotation = new Vector3(-90f, 0f, 0f);
                        break;
                }
                // Spawned BatOffset above the body, 4 units up by default. A direction not listed
                // in the switch leaves zero rotation.
                GameObject item = Instantiate(this.BatPrefabs, this._realBodyTarget.transform.position + this.BatOffset, Quaternion.identity) as GameObject;

                if (currentDir == DirectionType.Up)
                {
                    // The prefab root must carry both a ParticleSystem and a Renderer. The sorting
                    // layer names must match layers defined in the project.
                    item.GetComponent<ParticleSystem>().gameObject.GetComponent<Renderer>().sortingLayerName = "OverLay";
                }
                else
                {
                    item.GetComponent<ParticleSystem>().gameObject.GetComponent<Renderer>().sortingLayerName = "Effect";
                }

                item.transform.rotation = Quaternion.Euler(currentRotation);
                Destroy(item, 3f);
            }
        }

        /// <summary>
        /// the bat offset
        /// </summary>
        public Vector3 BatOffset = new Vector3(0f, 4, 0);

        /// <summary>
        ///  create the all mirror fireburst coroutine reference
        /// </summary>
        /// <returns>the   create the  mirror fireburst coroutine</returns>
        private IEnumerator AllCreatFireBurstCortoutine()
        {
            // A new burst is scheduled every 0.1 seconds, and each lands 2 seconds later and lives
            // 4 seconds. That is about 10 per second, with around 40 alive at once.
            while (this.enabled)
            {
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(0.1f));
                this.StartCoroutine(this.CreatFireBurstCortoutine());
            }
        }

        /// <summary>
        ///  create the all mirror fireburst coroutine reference
        /// </summary>
        /// <returns>the   create the  mirror fireburst coroutine</returns>
        private IEnumerator CreatFireBurstCortoutine()
        {
            // The target position is captured before the 2 second wait, so the burst lands where
            // the target stood, not where it is now.
            var lastTargetPosition = this._combatTargetFindingAi.TargetTransform.Position;
            this._lastTargetPositionOne = lastTargetPosition;
            yield return this.StartCoroutine(UtilHelper.WaitForSeconds(2f));
            var fireBurstTwo = Instantiate(this.FireBurstPrefab, new Vector3(lastTargetPosition.x, lastTargetPosition.y, -1f), Quaternion.identity);
            Destroy(fireBurstTwo, 4f);
        }

        /// <summary>
        /// creates the magic prefabs. 
        /// </summary>
        /// <returns>An IEnumerator. </returns>
        private IEnumerator CreateMutilMagicPrefabsCoroutine()
        {
            while (this.CurrentEnemyStageType == EnemyStageType.Fourth)
            {
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime * 2));
                this._createMagicOrBirPrefabsCoroutine = this.CreateMagicPrefabsCoroutine();
                this.StartCoroutine(this._createMagicOrBirPrefabsCoroutine);
            }
        }

        /// <summary>
        /// creates the magic or bir prefabs coroutine.  
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        private IEnumerator CreateMagicOrBirPrefabsCoroutine()
        {
            // The fourth stage alternates. Without _isMagic this raises OnFourthBirFireAttacked,
            // and the completion handler in Start sets _isMagic, so the next cycle casts a spell
            // and clears it again.
            if (this._isMagic == true)
            {
                if (this._curLight)
                {
                    this._curLight.gameObject.SetActive(true);
                }
                this.OnSpellMagicAttackedEvent();
                this.CreateLight();
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime));
                this.CreateMagicPrefabs();
                if (this._curLight)
                {
                    this._curLight.gameObject.SetActive(false);
                }
                yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime));
                this._isMagic = false;
            }
            else
            {
                this.OnFourthBirFireAttackedEvent();
            }

            if (this._createMagicOrBirPrefabsCoroutine != null)
            {
                this.StopCoroutine(this._createMagicOrBirPrefabsCoroutine);
            }
        }

        /// <summary>
        /// creates the magic prefabs coroutine.  
        /// </summary>
        /// <returns>An IEnumerator.</returns>
        private IEnumerator CreateMagicPrefabsCoroutine()
        {
            if (this._curLight)
            {
                this._curLight.gameObject.SetActive(true);
            }
            this.OnSpellMagicAttackedEvent();
            this.CreateLight();
            yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime));
            this.CreateMagicPrefabs();
            if (this._curLight)
            {
                this._curLight.gameObject.SetActive(false);
            }
            yield return this.StartCoroutine(UtilHelper.WaitForSeconds(this.WaitForCreateMagicTime));
            this._isMagic = false;
            if (this._createMagicPrefabsCoroutine != null)
            {
                this.StopCoroutine(this._createMagicPrefabsCoroutine);
            }
        }

        /// <summary>
        /// the create light method
        /// </summary>
        private void CreateLight()
        {
            // Resources.Load returns null for a path that does not resolve, and CreateMagicPrefabs
            // then skips spawning.
            this.CurSpellPrefabs = Resources.Load<GameObject>(this.GetRandomPrefabsPath());
            // Positions are captured when the light appears, one unit below the target. The spell
            // spawns there after the wait, at z 0, while the light sits at z -1.
            this._lastTargetLightPosition = new Vector3(this._combatTargetFindingAi.TargetPosition.x, this._combatTargetFindingAi.TargetPosition.y - 1f, -1f);
            this._lastTargetPosition = new Vector3(this._combatTargetFindingAi.TargetPosition.x, this._combatTargetFindingAi.TargetPosition.y - 1f, 0f);
            // One light is created on the first cast and reused, moved to each new target spot.
            if (this._curLight == null)
            {
                this._curLight = Instantiate(this.LightPrefabs, this._lastTargetLightPosition, this.LightPrefabs.transform.rotation) as GameObject;
            }

            this._curLight.gameObject.transform.position = this._lastTargetLightPosition;
        }

        /// <summary>
        /// the create magic prefabs method
        /// </summary>
        private void CreateMagicPrefabs()
        {
            if (this.CurSpellPrefabs != null)
            {
                GameObject magicPrefabs = null;
                magicPrefabs = Instantiate(this.CurSpellPrefabs, this._lastTargetPosition, this.CurSpellPrefabs.transform.rotation) as GameObject;
                magicPrefabs.transform.position = this._lastTargetPosition;
                // The tag must be defined in the project's tag list; Unity throws when an
                // undefined tag is assigned.
                magicPrefabs.tag = "Enemy";
            }
        }

        /// <summary>
        /// Gets the magic prefab path.
        /// </summary>
        /// <param name="prefabName">
        /// Name of the prefab.
        /// </param>
        /// <returns>
        /// The magic prefab.
        /// </returns>
        private static string GetMagicPrefabPath(string prefabName)
        {
            // Yields paths such as "Prefabs/Magic/IceMagic", which Resources.Load resolves
            // relative to a Resources folder, without a file extension.
            return string.Format(string.Format("{0}", "Prefabs/Magic/") + "{0}", prefabName);
        }

        /// <summary>
        /// the get random prefabs path
        /// </summary>
        /// <returns> the get random prefabs path</returns>
        private string GetRandomPrefabsPath()
        {
            // Random.Range with int arguments excludes the upper bound, so values are 0, 1 or 2,
            // one per spell in the switch below.
            int randomValueTemp = Random.Range(0, 3);
            // Until all three indices are recorded, a repeat is rejected by redrawing, so a cycle
            // uses each spell once. When the list is full it is cleared and the current draw is
            // returned without being recorded, so the next call starts a fresh cycle. Example: 2,
            // 0, 1, then any value, then a new cycle.
            if (this.newRandNumber.Count < 3)
            {
                if (this.newRandNumber.Contains(randomValueTemp))
                {
                    // The recursion ends only when an index not yet in the list is drawn.
                    return this.GetRandomPrefabsPath();
                }
                else
                {
                    this.newRandNumber.Add(randomValueTemp);
                }
            }
            else
            {
                this.newRandNumber.Clear();
            }

            var path = string.Empty;
            switch (randomValueTemp)
            {
                case 0: path = GetMagicPrefabPath("FireMagicLate"); break;
                case 1: path = GetMagicPrefabPath("IceMagic"); break;
                case 2: path = GetMagicPrefabPath("ElectricMagic"); break;
                default:
                    break;
            }

            return path;
        }
        #endregion
    }
}
