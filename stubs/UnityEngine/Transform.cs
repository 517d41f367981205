// Stand-in for UnityEngine.Transform: position, rotation and scale, local to a parent and in the world.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            // Reparenting keeps world position and rotation here, but not world scale, which Unity
            // also keeps.
            set
            {
                var worldPosition = position;
                var worldRotation = rotation;
                _parent?.Children.Remove(this);
                _parent = value;
                _parent?.Children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform root => _parent is null ? this : _parent.root;

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 position)
        {
            var point = localPosition + localRotation * Vector3.Scale(localScale, position);
            return _parent is null ? point : _parent.TransformPoint(point);
        }

        /// <summary>
        /// Private here, though public in Unity.
        /// </summary>
        private Vector3 InverseTransformPoint(Vector3 position)
        {
            var point = Quaternion.Inverse(localRotation) *
                        ((_parent is null ? position : _parent.InverseTransformPoint(position)) - localPosition);
            return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
        }
    }
}
