// Part of the plain stand-in of the Unity engine: a ray with a normalised direction.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get => m_Origin;
            set => m_Origin = value;
        }

        /// <summary>Always normalised, also when set.</summary>
        public Vector3 direction
        {
            get => m_Direction;
            set => m_Direction = value.normalized;
        }

        public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
    }
}
