/*
 * Base for scene props: GetData and SetData do nothing unless overridden, and Initial sets the
 * data's TextureId as the Spine skin and marks the prop initialised.
 */
using Brivenex.AC.Common;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 场景里道具的基类，数据由GameFactory创建道具时通过Initial设置
    /// </summary>
    public class GameProp : PropertyReceiver
    {
        protected bool _isInit;

        protected SkeletonAnimation _skeleton;

        public bool IsInit
        {
            get { return _isInit; }
        }

        public virtual GamePropBase GetData()
        {
            return null;
        }

        public virtual void SetData(GamePropBase data)
        {
        }

        /// <summary>
        /// 按道具数据的TextureId设置皮肤
        /// </summary>
        public virtual void Initial(GamePropBase data)
        {
            // Searches this object and its children; with no SkeletonAnimation there, the next
            // line throws.
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            _skeleton.skeleton.SetSkin(data.TextureId);
            _isInit = true;
        }
    }
}
