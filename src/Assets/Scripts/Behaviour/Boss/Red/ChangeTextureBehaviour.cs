/*
 * Puts a random texture on this object's material at Start, and again on every OnTurntableed from
 * a RotationBySeftBehaviour on the same object.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviour.Boss.Red
{
    /// <summary>
    /// 转盘每转一圈随机换一张纹理
    /// </summary>
    public class ChangeTextureBehaviour : MonoBehaviour
    {
        public string TexturePath = "Texture/Boss/Red/Turntable_{0}";
        public int TextureCount = 4;
        private MeshRenderer _meshRenderer;

        void Start()
        {
            _meshRenderer = GetComponent<MeshRenderer>();
            RotationBySeftBehaviour rotationBySeftBehaviour = GetComponent<RotationBySeftBehaviour>();
            if (rotationBySeftBehaviour != null)
            {
                rotationBySeftBehaviour.OnTurntableed += (s, t) =>
                {
                    ChangeTexture();
                };
            }
            ChangeTexture();
        }

        private void ChangeTexture()
        {
            // Integer Random.Range excludes the max, so a TextureCount of 4 loads Turntable_0 to
            // Turntable_3; a failed load or a non-Texture2D asset yields null.
            Texture2D texture = Resources.Load(string.Format(TexturePath, Random.Range(0, TextureCount))) as Texture2D;
            _meshRenderer.material.mainTexture = texture;
        }
    }
}
