/*
 * Replaces the jar's sprite with the texture for its ColorNotesType, loaded from Resources as
 * "Texture/Boss/Sea/<color>_Jar", keeping the current sprite's texture rectangle and a centered
 * pivot.
 */
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Boss.Sea
{
    public class ColorJarBehaviour : MonoBehaviour
    {
        public ColorNotesType ColorNotesType;

        private const string path = "Texture/Boss/Sea/{0}_Jar";
        private SpriteRenderer _spriteRenderer;

        // Use this for initialization
        void Start()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            GetCurrentSprite();
        }

        private void GetCurrentSprite()
        {
            var texture2D = Resources.Load(string.Format(path, ColorNotesType)) as Texture2D;
            // The rect is read from the existing sprite, so the renderer needs a sprite assigned
            // before Start.
            var sprite=Sprite.Create(texture2D, _spriteRenderer.sprite.textureRect, new Vector2(0.5f, 0.5f));
            _spriteRenderer.sprite = sprite;
        }
    }
}
