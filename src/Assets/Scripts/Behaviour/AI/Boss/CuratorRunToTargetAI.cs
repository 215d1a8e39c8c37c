/*
 * Runs a boss's timed attack cycle that alternates a yellow-eyes phase and a red-eyes phase,
 * announcing each through events for other components to handle. SwitchEyesCortoutine waits
 * SwitchTime whenever the boss is not busy, then sets _isBusy and raises OnSwitchEyesed, whose
 * handler picks the phase from _isRedEyes. A yellow phase frees the boss itself after a delay. A
 * red phase stays busy until an iTween dash completes or a third move-end arrives. Dashes start
 * when OnMoveToTargetedEvent is called, and the move-end count rises when OnMoveToTargetEndedEvent
 * is called.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.AI;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.AI;
using UnityEngine;
using ABrivenex.AC.Manager;

namespace Assets.Scripts.Behaviour.AI.Boss
{
    public class CuratorRunToTargetAI : AiBase
    {
        public float SwitchTime = 5f;
        public float ShootMoveSpeed = 15f;
        public float ShootMoveTime = 0.5f;

        private CombatTargetFindingAi _combatTargetFindingAi;
        /// <summary>
        /// Pauses the switching loop; cleared by a finished yellow phase, by a completed dash, or
        /// by the third move end.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Picks the next phase; it starts false, so the first phase is yellow.
        /// </summary>
        private bool _isRedEyes;
        Vector3 lastPosition;
        private int _shootTimes;
		private SoundManager _soundManager;
		public string soundShootName="Curator_Shoot";
		public string soundDeadName = "Curator_Death";

        public event EventHandler OnSwitchEyesed;
        public event EventHandler OnRedEyesAttacked;

        public event EventHandler OnYellowEyesAttacked;

        public event EventHandler OnAttackTargeted;

        public event EventHandler OnMoveToTargeted;

        public event EventHandler OnMoveToTargetEnded;

        void Start()
        {
            // Register the target finder only when the locator lacks one, then fetch it.
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            OnSwitchEyesed += (s, t) => StartCoroutine(IsRedEyesAtttackCortoutine());
			this._soundManager = this.GetComponent<SoundManager> ();
            // Each move request copies the finder's current target into lastPosition and dashes
            // there, playing the shoot sound when a SoundManager is present.
            OnMoveToTargeted += (s, t) =>
            {
                //向下移动 
                lastPosition = _combatTargetFindingAi.TargetPosition;
                MoveToTarget(lastPosition);
				if (this._soundManager) 
					this._soundManager.PlaySound(this.soundShootName, false);
            };
            OnMoveToTargetEnded += (s, t) =>
            {
                // Counts finished moves. Counts 1 and 2 change nothing; at 3 the counter resets
                // and both flags clear, so the next phase is yellow.
                _shootTimes++;
                if (_shootTimes > 2)
                {
                    _isRedEyes = false;
                    _isBusy = false;
                    _shootTimes = 0;
                }
            };
            this.StartCoroutine(this.SwitchEyesCortoutine());
        }

        IEnumerator SwitchEyesCortoutine()
        {
            // The loop exits once the component is seen disabled, which ends the cycle.
            while (enabled)
            {
                if (_isBusy)
                {
                    // A plain number waits one frame, so a busy boss is re-checked every frame.
                    yield return 4;
                }
                else
                {
                    // Wait the full SwitchTime before each phase, and mark busy before raising the
                    // event so the loop starts no second phase meanwhile.
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(SwitchTime));
                    _isBusy = true;
                    OnSwitchEyesedEvent();
                }
            }
        }

        IEnumerator IsRedEyesAtttackCortoutine()
        {
            // A red phase only raises its event and leaves _isBusy set for the move handlers to
            // clear.
            if (_isRedEyes)
            {
                OnRedEyesAttackedEvent();
            }
            else
            {
                OnYellowEyesAttackedEvent();
                // With SwitchTime 5 this waits 3 seconds, then arms red and frees the loop, which
                // waits another 5 seconds before the red phase.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(SwitchTime - 2));
                _isRedEyes = true;
                _isBusy = false;
            }
        }

        void MoveToTarget(Vector3 curPosition)
        {
            // iTween reads these keys from the table; on completion it calls AnimationNoAnNoim on
            // this GameObject by name, so renaming that method breaks the callback.
            var hashTable = new Hashtable();
            hashTable.Add("position", curPosition);
            hashTable.Add("easeType", iTween.EaseType.easeInOutExpo);
            hashTable.Add("speed", ShootMoveSpeed);
            hashTable.Add("time", ShootMoveTime);
            hashTable.Add("oncomplete", "AnimationNoAnNoim");
            hashTable.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, hashTable);
        }


        void MoveToTargetNoAnimation(Vector3 curPosition)
        {
            var hashTable = new Hashtable();
            hashTable.Add("position", curPosition);
            hashTable.Add("easeType", iTween.EaseType.easeInOutExpo);
            hashTable.Add("speed", ShootMoveSpeed);
            hashTable.Add("time", ShootMoveTime);
            hashTable.Add("oncomplete", "AnimationNoAnNoim");
            hashTable.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, hashTable);
        }

        void Animation()
        {
            Vector3 curPosition = lastPosition;
            if (lastPosition.x > 0 && lastPosition.y > 0)
            {
                curPosition = new Vector3(-lastPosition.x, -lastPosition.y, 0);
            }
            else if (lastPosition.x > 0 && lastPosition.y < 0)
            {
                curPosition = new Vector3(-lastPosition.x, lastPosition.y, 0);
            }
            else if (lastPosition.x < 0 && lastPosition.y < 0)
            {
                curPosition = new Vector3(lastPosition.x, lastPosition.y, 0);
            }
            else if (lastPosition.x < 0 && lastPosition.y > 0)
            {
                curPosition = new Vector3(lastPosition.x, -lastPosition.y, 0);
            }
            else
            {
                curPosition = new Vector3(UnityEngine.Random.Range(-20, 20), UnityEngine.Random.Range(-12, 12), 0);
            }
            MoveToTargetNoAnimation(curPosition);

        }

        void AnimationNoAnNoim()
        {
            // A completed dash keeps the next phase red and resumes the switching loop; only the
            // third move end switches back to yellow.
            _isRedEyes = true;
            _isBusy = false;
        }

        void OnSwitchEyesedEvent()
        {
            if (OnSwitchEyesed != null)
                OnSwitchEyesed(gameObject, EventArgs.Empty);
        }

        void OnRedEyesAttackedEvent()
        {
            if (OnRedEyesAttacked != null)
                OnRedEyesAttacked(gameObject, EventArgs.Empty);

        }

        void OnYellowEyesAttackedEvent()
        {
            if (OnYellowEyesAttacked != null) OnYellowEyesAttacked(gameObject, EventArgs.Empty);
        }

        public void OnMoveToTargetedEvent()
        {
            if (OnMoveToTargeted != null)
                OnMoveToTargeted(gameObject, EventArgs.Empty);
        }

        public void OnMoveToTargetEndedEvent()
        {
            if (OnMoveToTargetEnded != null)
                OnMoveToTargetEnded(gameObject, EventArgs.Empty);
        }
    }
}
