/*
 * Animates a trail by swapping its material texture through a numbered set loaded from Resources.
 * It also keeps the trail's sorting order one step above or below the parent mesh, depending on
 * the character's facing. A coroutine handles the texture cycle, and a handler on the parent
 * CharBasicController's OnDirectionChanged event handles the draw order.
 */
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Other.Units
{
    using Brivenex.AC.Common;
    public class PlayerScarfTextureBehaviour : MonoBehaviour
    {
        TrailRenderer _trailRenderer;
        float Count;

        /// <summary>
        /// Count runs from 1 to MaxCount, loading Wind_1 through Wind_25. The tick after Wind_25
        /// only resets Count to 0, so one full cycle takes 26 ticks, or 52 seconds at the default
        /// WaitForTime of 2.
        /// </summary>
        float MaxCount = 25;
        public float WaitForTime = 2;
        Brivenex.AC.Controller.CharBasicController _playerController;
        int _oriSortingOrder;
        MeshRenderer _meshRenderer;
        void Start()
        {
            _meshRenderer = GetComponentInParent<MeshRenderer>();
            _trailRenderer = GetComponent<TrailRenderer>();
            StartCoroutine(ChangeTextureCortoutine());
            _trailRenderer.sortingLayerName = "OverLay";
            _playerController = GetComponentInParent<Brivenex.AC.Controller.CharBasicController>();
            if (_playerController != null)
            {
                _playerController.OnDirectionChanged += delegate(object s, System.EventArgs t)
                    {
                        // Facing up puts the trail one order above the mesh, and any other facing
                        // puts it one below; a mesh at order 5 gives 6 or 4. With no mesh
                        // renderer, the last computed order is reused.
                        if (_playerController.CurrentDir == DirectionType.Up)
                        {
                            if (_meshRenderer != null)
                                _oriSortingOrder = _meshRenderer.sortingOrder + 1;
                            if (_trailRenderer != null)
                                _trailRenderer.sortingOrder = _oriSortingOrder;
                        }
                        else
                        {
                            if (_meshRenderer != null)
                                _oriSortingOrder = _meshRenderer.sortingOrder - 1;
                            if (_trailRenderer != null)
                                _trailRenderer.sortingOrder = _oriSortingOrder;
                        }
                    };
            }
        }

        IEnumerator ChangeTextureCortoutine()
        {
            while (enabled)
            {
                yield return new WaitForSeconds(WaitForTime);
                if (Count < MaxCount)
                {
                    Count++;
                    Texture2D tex = Resources.Load(string.Format("Texture/Player/PlayerScarf/Wind_{0}", Count)) as Texture2D;
                    _trailRenderer.material.mainTexture = tex;
                }
                else
                {
                    Count = 0;
                }
            }
        }


    }
}
