/*
 * One eagerly created instance, reached through Instance; MessageBox writes the text to the Unity
 * console with a MessageBox: prefix and draws nothing.
 */
using UnityEngine;

namespace Brivenex.AC.UI
{
    /// <summary>
    /// 屏幕提示框
    /// </summary>
    public class UIMessageBox
    {
        private static readonly UIMessageBox _instance = new UIMessageBox();

        private UIMessageBox()
        {
        }

        public static UIMessageBox Instance
        {
            get { return _instance; }
        }

        public void MessageBox(string message)
        {
            Debug.Log("MessageBox: " + message);
        }
    }
}
