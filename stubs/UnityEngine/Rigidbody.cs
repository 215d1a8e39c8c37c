// Stand-in for Unity's UnityEngine.Rigidbody: AddForce gives it a velocity that moves the object each frame, slowed by drag.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float drag;

        private Vector3 _velocity;

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            _velocity += mode == ForceMode.Force || mode == ForceMode.Acceleration ? force * Time.deltaTime : force;
        }

        internal void Move(float deltaTime)
        {
            if (_velocity == Vector3.zero)
            {
                return;
            }
            transform.position += _velocity * deltaTime;
            _velocity *= Mathf.Max(0f, 1f - drag * deltaTime);
        }
    }
}
