/*
 * Controls the one player character. On Start it subscribes to scene loads, removes itself if
 * another player exists, and then runs the base set-up. After that it points the camera follow at
 * itself and registers itself and the camera objects with DontDestroyManager. Last, it starts the
 * online-time coroutine and preloads assets. Each frame Update adds to GameInfo's idle, garden and
 * whole-game timers before the base update runs. Weapon, companion counts and visibility pass
 * through nested PropertyData classes. Setting IsVisible raises OnPlayerVisible.
 */
using System;
using System.Collections;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Other;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Service.CharsServant;
using Brivenex.AC.Interface;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Extension;
using Brivenex.AC.Visitor.Extension;

namespace Brivenex.AC.Controller
{
    [ExecuteInEditMode]
    public sealed class PlayerController : CharBasicController
    {
        public RangeShotType CurWeapon {
            set { _curWeapon = value; }
            get { return _curWeapon; }
        }

        public int XiaoQiangCurrentNum {
            set { _iCurrentXiaoQiangNum = value; }
            get { return _iCurrentXiaoQiangNum; }
        }

        public int SpiderCurrentNum {
            set { _iCurrentSpiderNum = value; }
            get { return _iCurrentSpiderNum; }
        }

        /// <summary>
        /// The event is raised on every set, even when the value does not change.
        /// </summary>
        public bool IsVisible {
            get { return _isVisible; }
            set { 
                _isVisible = value;
                if (OnPlayerVisible != null) {
                    OnPlayerVisible (this, new PlayerVisibleEventArgs (_isVisible));
                }
            }
        }

        public bool IsFlying {
            get { return _isFlying; }
            set { _isFlying = value; }
        }

        private SkeletonAnimation _skeleton;
        private int _iCurrentXiaoQiangNum;
        private int _iCurrentSpiderNum;
        private bool _isFlying;
        /// <summary>
        /// A new player starts with the Nway weapon.
        /// </summary>
        private RangeShotType _curWeapon = RangeShotType.Nway;
        private bool _isVisible = true;

        /// <summary>
        /// Loads the current weapon. Only the serialized path also tells the
        /// PlayerRangeCombatService to change weapon. That call is skipped when the located service
        /// is not of that type, and the direct-cast path only stores the value.
        /// </summary>
        public class CurWeaponProperty : PropertyData
        {
            public CurWeaponProperty (string name, RangeShotType dir)
            {
                this.Name = name;
                this.Value = dir;
            }

            public override void LoadData ()
            {
                PlayerController rece = this.rece as PlayerController;
                if (rece) {
                    if (this.bSerialize) {
                        rece.CurWeapon = (RangeShotType)ConverterHelper.getInt (this.Value);
                        PlayerRangeCombatService rangeCombatService = rece.ServiceLocator.GetInstance<IRangeCombatService> () as PlayerRangeCombatService;
                        if (rangeCombatService != null) {
                            rangeCombatService.ChangeWeapon (rece.CurWeapon);
                        }
                    }
                    else
                        rece.CurWeapon = (RangeShotType)(int)Value;
                }
            }
        }

        public class XiaoQiangCurrentNumProperty : PropertyData
        {
            public XiaoQiangCurrentNumProperty (string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData ()
            {
                PlayerController rece = this.rece as PlayerController;
                if (rece) {
                    if (this.bSerialize)
                        rece.XiaoQiangCurrentNum = ConverterHelper.getIntJson (this.Value);
                    else
                        rece.XiaoQiangCurrentNum = (int)this.Value;
                }
            }
        }

        public class SpiderCurrentNumProperty : PropertyData
        {
            public SpiderCurrentNumProperty (string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData ()
            {
                PlayerController rece = this.rece as PlayerController;
                if (rece) {
                    if (this.bSerialize)
                        rece.SpiderCurrentNum = ConverterHelper.getIntJson (this.Value);
                    else
                        rece.SpiderCurrentNum = (int)this.Value;
                }
            }
        }

        public class IsVisibleProperty : PropertyData
        {
            public IsVisibleProperty (string name, bool dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData ()
            {
                PlayerController rece = this.rece as PlayerController;
                if (rece) {
                    if (this.bSerialize)
                        rece.IsVisible = ConverterHelper.getBoolJson (this.Value);
                    else
                        rece.IsVisible = (bool)this.Value;
                }
            }
        }

        protected override void Start ()
        {
            // The handler looks up the player when a scene loads rather than capturing this, so it
            // still reaches whichever player exists then and makes it fully opaque.
            SceneManager.Instance.OnSceneLevelLoaded += (o, e) => {
                PlayerController player = FindObjectOfType<PlayerController> ();
                if (player != null) {
                    player.SetPlayerTransparency (1);
                }
            };

            // The array includes this instance. A length above 1 means a player already exists, so
            // this copy is destroyed and skips the rest of Start.
            if (FindObjectsOfType<PlayerController> ().Length > 1) {
                Destroy (gameObject);
                this.Debug ("场景里面只应该存在一个Player实例");
                return;
            }
            base.Start ();

            // A CameraFollowBehaviour must exist in the scene, because its Target is set without a
            // null check.
            CameraFollowBehaviour cameraFollow = FindObjectOfType<CameraFollowBehaviour> ();
            cameraFollow.Target = this.transform;

            DontDestroyManager.Instance.Add (gameObject);
            DontDestroyManager.Instance.Add (cameraFollow.gameObject);

            // The effect camera is optional and is only registered when it is found.
            EffectCameraBehaviour ecb = FindObjectOfType<EffectCameraBehaviour>();
            if (ecb != null) {
                DontDestroyManager.Instance.Add(ecb.gameObject);
            }

            // Started by name, so it can also be stopped by name.
            StartCoroutine ("ComputerOnlineTime");

            //预加载Assets
            SceneManager.Instance.PreLoadAssets ();
        }

        private IEnumerator ComputerOnlineTime ()
        {
            // Every 60 seconds, 60 is added to the online time, for as long as the object lives.
            const int iSec = 60;
            while (true) {
                
                yield return new WaitForSeconds (iSec);
                GameInfo.Instance.AddOnlineTime (iSec);
            }
        }

        protected override void Update ()
        {
            // Holding any key resets the idle timer. Otherwise it grows by the frame time.
            if (Input.anyKey) {
                GameInfo.Instance.ResetGuajiTime ();
            }
            else {
                GameInfo.Instance.AddGuajiTime (Time.deltaTime);
            }

            //花园slot的时间
            if (SceneManager.Instance.CurrentGroup == 0) {
                // The garden timer only advances while the current group is 0.
                GameInfo.Instance.fSecondCompeletedGarden += Time.deltaTime;
            }

            GameInfo.Instance.fOneGameTime += Time.deltaTime;
	        
            base.Update ();
        }

        /// <summary>
        /// After the base call, four entries are added under the keys Visible, XiaoQiangNum,
        /// SpiderNum and CurWeapon.
        /// </summary>
        public override PropertySet GetPropertySet ()
        {
            base.GetPropertySet ();

            propertySet.addProperty (new IsVisibleProperty ("Visible", this.IsVisible));
            propertySet.addProperty (new XiaoQiangCurrentNumProperty ("XiaoQiangNum", this.XiaoQiangCurrentNum));
            propertySet.addProperty (new SpiderCurrentNumProperty ("SpiderNum", this.SpiderCurrentNum));
            propertySet.addProperty (new CurWeaponProperty ("CurWeapon", this.CurWeapon));

            return propertySet;
        }

        public override string GetFullName ()
        {
            return "Brivenex.AC.Controller.PlayerController";
        }

        public event EventHandler<PlayerVisibleEventArgs> OnPlayerVisible;

        /// <summary>
        /// Returns a local offset whose y is skeleton scale.y / 0.3 × 2.5, with x and z at 0.
        /// Example: a scale of 0.3 gives 2.5 and 0.6 gives 5. The skeleton is looked up again on
        /// every call.
        /// </summary>
        public Vector3 GetPlayerHeadPos ()
        {
            _skeleton = GetComponentInChildren<SkeletonAnimation> ();
            float scale = _skeleton.gameObject.transform.localScale.y / 0.3f;
            Vector3 headPos = Vector3.zero;
            headPos.y = scale * 2.5f;
            return headPos;
        }

        /// <summary>
        /// Always returns the zero vector.
        /// </summary>
        public Vector3 GetPlayerNormalPos ()
        {
            Vector3 normalPos = Vector3.zero;
            return normalPos;
        }
    }
}
