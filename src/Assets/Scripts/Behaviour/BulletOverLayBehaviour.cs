/*
 * Sets a bullet's draw order relative to the shooter's overlay order when the bullet is launched.
 * Awake subscribes to BulletController.OnBulletLanuched. The handler picks an offset from the
 * bullet data's BulletOverlayType and writes overlay order plus offset to each child renderer in
 * the "OverLay" sorting layer.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Controller.Bullet;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 此脚本用于处理子弹的重叠层控制
    /// 此脚本主要负责子弹重叠层
    /// </summary>
	public class BulletOverLayBehaviour : MonoBehaviour
    {
        private BulletController _bulletController;

        private void Awake()
        {
            _bulletController = GetComponent<BulletController>();

            // Without a BulletController nothing is subscribed, and the component has no effect.
            if (_bulletController == null)
            {
                this.LogError("Script 'BulletController' required!");
                return;
            }

            _bulletController.OnBulletLanuched += OverLayUpdatWhenLanuch;
        }

        void OverLayUpdatWhenLanuch(object sender, BulletEventArgs eventArgs)
        {
            var bulletController = sender as BulletController;
            if (bulletController == null)
                return;
            var bulletData = eventArgs.Data;
            var renderers = bulletController.GetComponentsInChildren<Renderer>();

            if (renderers != null)
            {
                // The offset stays 0 for any type not listed, which puts the bullet on the same
                // order as the overlay.
                var pos = 0;
                switch (bulletData.BulletOverlayType)
                {
                    case BulletOverlayType.AlwaysUpon:
                        pos = 1;
                        break;
                    case BulletOverlayType.AlwaysUnder:
                        pos = -1;
                        break;
                    case BulletOverlayType.Dynamic:
                        // Dynamic bullets go under at angles up to and including 180 and over
                        // above it.
                        if (bulletData.Angle <= 180)
                            pos = -1;
                        else
                        {
                            pos = 1;
                        }
                        break;
                    default:
                        break;
                }

                foreach (Renderer item in renderers)
                {
                    if (item == null)
                        continue;
                    // The overlay is fetched from the shooter's ServiceLocator for each renderer;
                    // if no OverLayBehaviour is registered, the renderers keep their order.
                    var overLay = bulletData.Shotter.ServiceLocator.GetInstance<OverLayBehaviour>();
                    if (overLay == null)
                        continue;
                    if (item.sortingLayerName == "OverLay")
                    {
                        var value = overLay.OrderInOverLay;
                        // For example, OrderInOverLay 10 with a Dynamic bullet at angle 90 gives
                        // sortingOrder 9.
                        item.sortingOrder = value + pos;
                    }
                    
                }
            }
        }
    }
}
