/*
 * Registers its object with DontDestroyManager at Start and caches its SkeletonAnimation; it does
 * nothing else.
 */
using UnityEngine;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Player;
using Brivenex.AC.Data;



namespace Brivenex.AC.Prop
{
    public class YuPipaFollow : MonoBehaviour
    {
        SkeletonAnimation _skeleton;
        string _oldAnimName;
        // Use this for initialization
        void Start()
        {
            _skeleton = GetComponent<SkeletonAnimation>();

      
            DontDestroyManager.Instance.Add(gameObject);

        }
    }
}
