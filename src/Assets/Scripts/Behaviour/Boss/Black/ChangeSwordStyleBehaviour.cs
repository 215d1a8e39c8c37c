/*
 * Gives the sword mesh a random texture on start: it loads Texture/Boss/Black/Sword/S_A followed
 * by an index from 0 to 10 and assigns it to the renderer's material.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviour.Boss.Black {
    public class ChangeSwordStyleBehaviour : MonoBehaviour {
        private MeshRenderer _meshRenderer;
        void Start () {
            _meshRenderer = GetComponent<MeshRenderer>();

            float RandomIndex = GetrandomTextureSprite();

            Texture2D texture = Resources.Load(
                string.Format("Texture/Boss/Black/Sword/S_A{0}", RandomIndex)) as Texture2D;
            // Reading material gives this renderer its own material copy, so other swords keep
            // their own textures.
            _meshRenderer.material.mainTexture = texture;
          
        }

        private float  GetrandomTextureSprite()
        {
           // The integer overload of Range excludes its upper bound, so the index is 0 to 10 and
           // formats without decimals.
           float _RandomIndex = UnityEngine.Random.Range(0, 11);
           return _RandomIndex;
        }
    }
}
