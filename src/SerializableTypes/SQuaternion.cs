/*
 * Holds a rotation as four public floats so it can be stored in save_data and written with
 * JsonUtility, and converts implicitly to and from Unity's Quaternion one component at a time.
 */
using System;
using UnityEngine;

namespace SerializableTypes
{
    [Serializable]
    public struct SQuaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public SQuaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString()
        {
            return string.Format("[{0}, {1}, {2}, {3}]", x, y, z, w);
        }

        public static implicit operator Quaternion(SQuaternion s)
        {
            return new Quaternion(s.x, s.y, s.z, s.w);
        }

        /// <summary>
        /// Lets transform.rotation be assigned straight into a save field; the operator above lets
        /// a loaded value be passed back wherever a Quaternion is expected.
        /// </summary>
        public static implicit operator SQuaternion(Quaternion q)
        {
            return new SQuaternion(q.x, q.y, q.z, q.w);
        }
    }
}
