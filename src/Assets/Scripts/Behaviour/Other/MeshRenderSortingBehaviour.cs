/*
 * On Awake, also in edit mode, puts this object's MeshRenderer on the Ground sorting layer;
 * without a MeshRenderer it logs a warning and removes itself.
 */
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    [ExecuteInEditMode]
    public class MeshRenderSortingBehaviour : MonoBehaviour
    {
        private void Awake()
        {
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer == null)
            {
                Debug.LogWarning("Did had Meshrender");
                // Removes only this component, not the game object.
                Destroy(this);
                return;
            }
            meshRenderer.sortingLayerName = "Ground";
        }
    }
}
