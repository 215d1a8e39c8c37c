/*
 * Animates the Father_Babel boss and keeps six eye objects attached to bones of its Spine
 * skeleton. Start spawns the eyes once at bones L1–L3 and R1–R3, and Update moves each one onto
 * its bone every frame. The boss controller's brimstone-fire event plays the attack. That
 * animation's Spine event asks the controller to generate the fire, and its completion returns to
 * idle. On death, the death animation plays and its Fire event spawns a fire effect.
 */
using Brivenex.AC.Service.RangeCombat;
using Spine;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Boss
{
    public class Father_BabelAnimController : CharSpineAnimController
    {
        private EnemyNormalCombatService _enemyNormalCombatService;

        /// <summary>
        /// When set, the combat service is marked valid as soon as it is ready to fire, without
        /// waiting on an animation event.
        /// </summary>
        public bool NoEventAttack;
        public GameObject AddEyePrefab;

        /// <summary>
        /// LCurEye0–2 follow bones L1–L3 and RCurEye0–2 follow R1–R3; a field stays null when its
        /// bone is not found.
        /// </summary>
        private GameObject LCurEye0;
        private GameObject LCurEye1;
        private GameObject LCurEye2;

        private GameObject RCurEye0;
        private GameObject RCurEye1;
        private GameObject RCurEye2;

        private Controller.Boss.Father_BabelController _father_BabelController;

        /// <summary>
        /// True from the start of a brimstone attack until its track completes.
        /// </summary>
        private bool _isAttacking;

        public GameObject DeadFireEffect;

        /// <summary>
        /// World offset added to this transform's position where the death fire effect spawns.
        /// </summary>
        public Vector3 EffectOffset;


        protected override void Start()
        {
            base.Start();
            _father_BabelController = GetComponentInParent<Controller.Boss.Father_BabelController>();

            if(RangeCombatService!=null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire;
            }

            // The attack handler is attached only when the parent controller exists.
            if (_father_BabelController && !_isAttacking)
            {
                _father_BabelController.OnBirmStoneFireAttacked += delegate
                {

                    _isAttacking = true;

                    var track = SetAnimation(AttackAnimation,false,false,true);

                    if(track !=null)
                    {
                        track.Event += Track_Event;
                        track.Complete +=Track_Complete;
                    }

                    

                };
            }

            AddEye();

        }

        private void Track_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttacking = false;
            // Returns to IdleAnimation once the attack track finishes.
            SetAnimation(IdleAnimation,true,false,true);
        }

        protected override void Update()
        {
            // Eyes are re-placed every frame so they follow the bones as the skeleton animates.
            UpdatePosition(LCurEye0, "L1");
            UpdatePosition(LCurEye1, "L2");
            UpdatePosition(LCurEye2, "L3");

            UpdatePosition(RCurEye0, "R1");
            UpdatePosition(RCurEye1, "R2");
            UpdatePosition(RCurEye2, "R3");

        }

        private void AddEye()
        {
            var l1 = Skeleton.skeleton.FindBone("L1");
            if(l1!=null)
            {
                // Bone world coordinates are scaled by this transform's local scale and offset by
                // its position; rotation is not applied. A bone at (2, 3) with scale 0.5 and
                // position (10, 0, 0) lands at (11, 1.5, 0).
                LCurEye0 = Instantiate(AddEyePrefab, new Vector3(l1.WorldX * transform.localScale.x, l1.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                LCurEye0.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                LCurEye0.transform.localScale = new Vector3(1,1,1);
                LCurEye0.transform.SetParent(transform);
            }

            var l2 = Skeleton.skeleton.FindBone("L2");
            if (l2 != null)
            {
                LCurEye1 = Instantiate(AddEyePrefab, new Vector3(l2.WorldX * transform.localScale.x, l2.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                LCurEye1.transform.SetParent(transform);
                // The second and third eyes on each side are tilted 41 degrees, positive on the
                // left and negative on the right. They shrink to 0.9 and 0.6 of full size.
                LCurEye1.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 41));
                LCurEye1.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }


            var l3 = Skeleton.skeleton.FindBone("L3");
            if (l3 != null)
            {
                LCurEye2 = Instantiate(AddEyePrefab, new Vector3(l3.WorldX * transform.localScale.x, l3.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                LCurEye2.transform.SetParent(transform);
                LCurEye2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 41));
                LCurEye2.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }

            var r1 = Skeleton.skeleton.FindBone("R1");
            if(r1!=null)
            {
                RCurEye0 = Instantiate(AddEyePrefab, new Vector3(r1.WorldX * transform.localScale.x, r1.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                RCurEye0.transform.SetParent(transform);
                RCurEye0.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                RCurEye0.transform.localScale = new Vector3(1, 1, 1);
            }
       
            var r2 = Skeleton.skeleton.FindBone("R2");
            if(r2!=null)
            {
                RCurEye1 = Instantiate(AddEyePrefab, new Vector3(r2.WorldX * transform.localScale.x, r2.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                RCurEye1.transform.SetParent(transform);
                RCurEye1.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -41));
                RCurEye1.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            var r3 = Skeleton.skeleton.FindBone("R3");
            if(r3!=null)
            {
                RCurEye2 = Instantiate(AddEyePrefab, new Vector3(r3.WorldX * transform.localScale.x, r3.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                RCurEye2.transform.SetParent(transform);
                RCurEye2.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -41));
                RCurEye2.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
     

        }

        private void AddEye(GameObject curObj, string boneName)
        {
            var bone = Skeleton.skeleton.FindBone(boneName);
            if (bone != null)
            {
                curObj = Instantiate(AddEyePrefab, new Vector3(bone.WorldX * transform.localScale.x, bone.worldY * transform.localScale.y, 0) + transform.position, Quaternion.identity) as GameObject;
                curObj.transform.SetParent(transform);
            }
        }

        private void UpdatePosition(GameObject curObj, string boneName)
        {
            var bone = Skeleton.skeleton.FindBone(boneName);
           
            if (curObj)
            {
                // Uses the same placement as AddEye. A missing or destroyed eye is skipped because
                // a Unity object converts to false.
                curObj.gameObject.transform.position = (new Vector3(bone.WorldX * transform.localScale.x, bone.worldY * transform.localScale.y, 0) + transform.position);
            }

        }

        private void OnReadyFire(object sender, System.EventArgs e)
        {
            if (NoEventAttack)
            {
                // Without NoEventAttack, nothing happens here.
                _enemyNormalCombatService.Valid = true;
                
            }
        }

        private  void Track_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            // A Spine event whose string form equals AttackAnimationName is the point where the
            // controller generates the fire.
            if (e.ToString() == AttackAnimationName)
            {
                _father_BabelController.OnGenerateBirmFireedEvent();
            }
        }

        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
          
            var track = SetAnimation(DeathAnimation,false,false,true);

            if(track!=null)
            {
                track.Event += DeadTrack_Event;
            }
            

        }

        private void DeadTrack_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            if (e.ToString() == "Fire")
            {
                // Each Fire event spawns one effect, tilted -90 degrees about X and destroyed
                // after 10 seconds. Nothing spawns when DeadFireEffect is unassigned.
                if (DeadFireEffect)
                {
                    var go = Instantiate(DeadFireEffect, transform.position + EffectOffset, Quaternion.identity) as GameObject;
                    go.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
                    Destroy(go, 10);
                }
              
            }
        }
    }
}
