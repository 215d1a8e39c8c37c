/*
 * Extends the prop event arguments with whether the pick-up succeeded, fixed at construction, and
 * a prop type derived from the prop.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Prop;

namespace Brivenex.AC.EventArgs
{
    /// <summary>
    /// 拾取道具的参数
    /// </summary>
    [Serializable]
    public class GamePropsPickEventArgs : GamePropsEventArgs
    {
        public GamePropsPickEventArgs(GamePropBase props, bool isSuccess) : base(props)
        {
            IsPickedSuccess = isSuccess;
        }
        /// <summary>
        /// Casts the prop's Type to GamePropsType on each read; a null Data throws here.
        /// </summary>
        public GamePropsType GamePropsType { get { return (GamePropsType)Data.Type; } }

        public bool IsPickedSuccess { get; private set; }
    }
}
