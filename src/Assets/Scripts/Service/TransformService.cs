/*
 * Exposes one Transform, given at construction, through ITransformService. Position, rotation and
 * Euler angles read and write world space, scale is local, and Translate moves along the
 * Transform's own axes, Unity's default Space.Self. Every member goes straight to the Transform,
 * so no value is held here.
 */
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Service
{
    /// <summary>
    /// 变换服务，直接作用于角色的Transform
    /// </summary>
    public class TransformService : ITransformService
    {
        private readonly Transform _tr;

        public TransformService(Transform tr)
        {
            _tr = tr;
        }

        public Transform CurrentTransform
        {
            get { return _tr; }
        }

        public Vector3 Position
        {
            get { return _tr.position; }
            set { _tr.position = value; }
        }

        public Quaternion Rotation
        {
            get { return _tr.rotation; }
            set { _tr.rotation = value; }
        }

        public Vector3 EulerAngles
        {
            get { return _tr.eulerAngles; }
            set { _tr.eulerAngles = value; }
        }

        public Vector3 LocalScale
        {
            get { return _tr.localScale; }
            set { _tr.localScale = value; }
        }

        public void Translate(Vector3 translation)
        {
            _tr.Translate(translation);
        }
    }
}
