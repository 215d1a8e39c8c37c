// Stand-in for Unity's UnityEngine.Camera and Light: they hold state; the camera maps viewport points with an orthographic view.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = position - transform.position;
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (position.y - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }
}
