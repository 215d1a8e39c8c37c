// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer, TrailRenderer): they hold what the scripts set and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        private Material _material;
        private Material[] _materials;

        public Material material
        {
            // With no material set, the first read makes and keeps a new blank Material, where
            // Unity's renderer.material gives an instance of the renderer's shared material.
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }

        public Material[] materials
        {
            get { return _materials ?? (_materials = new[] { material }); }
            set { _materials = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;

        private readonly System.Collections.Generic.Dictionary<string, object> _properties = new System.Collections.Generic.Dictionary<string, object>();

        public void SetFloat(string propertyName, float value)
        {
            _properties[propertyName] = value;
        }

        public void SetColor(string propertyName, Color color)
        {
            _properties[propertyName] = color;
            if (propertyName == "_Color")
            {
                this.color = color;
            }
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The sprite keeps only the rect and the texture's name; the pivot, pixelsPerUnit and
            // the texture itself are ignored, unlike Unity.
            return new Sprite { rect = rect, name = texture == null ? "Sprite" : texture.name };
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
