/*
 * Carries the id of the dropped prop, which is fixed at construction.
 */
using System;

namespace Brivenex.AC.EventArgs
{
    /// <summary>
    /// 掉落道具的参数
    /// </summary>
    [Serializable]
    public class GamePropsDropEventArgs : System.EventArgs
    {
        public GamePropsDropEventArgs(string id)
        {
            DropPropsId = id;
        }

        public string DropPropsId { get; private set; }
    }
}
