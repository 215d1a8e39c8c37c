/*
 * On Awake, moves the object's MeshRenderer, if it has one, onto the sorting layer named by the
 * literal "OverLay" at order SpecificSortingOrder. An object with no MeshRenderer is left as it
 * is.
 */
using UnityEngine;

namespace Brivenex.AC.Other.Units
{
    public class ChangeOrderLayerBehaviour : MonoBehaviour
    {
        MeshRenderer _meshRenderer;
        public int SpecificSortingOrder;
        public string SpecificSortingLayerName = "OverLay";
        void Awake()
        {
            _meshRenderer = GetComponent<MeshRenderer>();
            if (_meshRenderer != null)
            {
                _meshRenderer.sortingLayerName = "OverLay";
                _meshRenderer.sortingOrder = SpecificSortingOrder;
            }

        }
    }
}
