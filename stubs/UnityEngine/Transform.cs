// Stand-in for Unity: Transform, a real hierarchy of local positions, rotations and scales.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 _positionLocale;
        private Quaternion _rotationLocale = Quaternion.identity;
        private Vector3 _echelleLocale = Vector3.one;
        [System.NonSerialized] internal Transform _parent;
        [System.NonSerialized] internal List<Transform> _enfants = new List<Transform>();

        public Vector3 localPosition
        {
            get { return _positionLocale; }
            set { _positionLocale = value; }
        }

        public Quaternion localRotation
        {
            get { return _rotationLocale; }
            set { _rotationLocale = value; }
        }

        public Vector3 localScale
        {
            get { return _echelleLocale; }
            set { _echelleLocale = value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent is null ? _echelleLocale : Vector3.Scale(_parent.lossyScale, _echelleLocale); }
        }

        public Transform root
        {
            get { return _parent is null ? this : _parent.root; }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 position = this.position;
                Quaternion rotation = this.rotation;
                _parent?._enfants.Remove(this);
                // Only world position and rotation are restored here. Unity's parent setter also
                // rewrites localScale to keep the world scale, while this stub leaves localScale
                // as it was.
                _parent = value;
                _parent?._enfants.Add(this);
                this.position = position;
                this.rotation = rotation;
            }
        }

        public Vector3 position
        {
            get { return _parent is null ? _positionLocale : _parent.TransformPoint(_positionLocale); }
            set { _positionLocale = _parent is null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent is null ? _rotationLocale : _parent.rotation * _rotationLocale; }
            set { _rotationLocale = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void Rotate(Vector3 eulers)
        {
            _rotationLocale = _rotationLocale * Quaternion.Euler(eulers);
        }

        public IEnumerator GetEnumerator()
        {
            return _enfants.ToArray().GetEnumerator();
        }
    }
}
