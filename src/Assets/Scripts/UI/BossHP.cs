/*
 * SetUIActive shows or hides whichever GameObject it is passed, through SetActive.
 */
using UnityEngine;

namespace Brivenex.AC.UI
{
    /// <summary>
    /// Boss血条界面
    /// </summary>
    public class BossHP : MonoBehaviour
    {
        public GameObject _bossHpUI;

        public void SetUIActive(GameObject ui, bool isActive)
        {
            ui.SetActive(isActive);
        }
    }
}
