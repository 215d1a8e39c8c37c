/*
 * Sets a key's Spine skin from the KeyType of its parent KeyPropsBehaviour, once in Start and
 * again whenever that behaviour raises OnKeyTypeChanged. On setup, if bFirst is set and
 * DoublePropsManager's double-key mode is on, a plain Gold or Silver key is first promoted to its
 * Double type. Types outside the four handled ones leave the skin unchanged.
 */
using UnityEngine;
using Brivenex.AC.Helper;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Manager.Other;

namespace Brivenex.AC.Controller.Animation.Props
{
	/// <summary>
	/// ExecuteInEditMode makes Start run in the editor as well, so the skin is applied while the
	/// scene is being edited.
	/// </summary>
	[ExecuteInEditMode]
	[RequireComponent(typeof(SkeletonAnimation))]
	public class KeyAnimController : MonoBehaviour
	{
		#region Fields

		private SkeletonAnimation _skeleton;

		private KeyPropsBehaviour _keyProps;

		#endregion

		#region Methods

		private void Start()
		{
			_skeleton = GetComponent<SkeletonAnimation>();

			_keyProps = GetComponentInParent<KeyPropsBehaviour>();
            // 监听钥匙类型 绑定换装
            _keyProps.OnKeyTypeChanged += _keyProps_OnKeyTypeChanged;
            // Promotion happens only when bFirst is true; otherwise the stored KeyType is used as
            // it is.
            if (_keyProps.bFirst)
            {
                if (DoublePropsManager.Instance.IsDoubleKey)
                {
                    // Example: Gold becomes GoldDouble and Silver becomes SilverDouble, while a
                    // key that is already Double is left as it is.
                    if (_keyProps.KeyType == KeyType.Gold)
                        _keyProps.KeyType = KeyType.GoldDouble;
                    else if (_keyProps.KeyType == KeyType.Silver)
                        _keyProps.KeyType = KeyType.SilverDouble;
                }
            }
			// Same mapping as in the change handler below, so a new KeyType needs a case in both
			// switches.
			switch (_keyProps.KeyType)
			{
				case KeyType.Gold:
					_skeleton.skeleton.SetSkin("Gold_Key");
					break;
				case KeyType.Silver:
					_skeleton.skeleton.SetSkin("Silver_Key");
					break;
				case KeyType.GoldDouble:
					_skeleton.skeleton.SetSkin("Gold_Key_Double");
					break;
				case KeyType.SilverDouble:
					_skeleton.skeleton.SetSkin("Silver_Key_Double");
					break;
				default:
					break;

			}
		}

		void _keyProps_OnKeyTypeChanged(object sender, System.EventArgs e)
		{
            
            // 根据钥匙类型，设置动画皮肤
            switch (_keyProps.KeyType)
            {
                case KeyType.Gold:
                    _skeleton.skeleton.SetSkin("Gold_Key");
                    break;
                case KeyType.Silver:
                    _skeleton.skeleton.SetSkin("Silver_Key");
                    break;
                case KeyType.GoldDouble:
                    _skeleton.skeleton.SetSkin("Gold_Key_Double");
                    break;
                case KeyType.SilverDouble:
                    _skeleton.skeleton.SetSkin("Silver_Key_Double");
                    break;
                default:
                    break;

            }
		}

		#endregion
	}
}
