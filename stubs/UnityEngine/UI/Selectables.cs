// Part of the plain stand-in of the Unity engine: selectable UI controls (UnityEngine.UI):
// Button and Slider keep their values; nothing is drawn.

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float m_MaxValue = 1f;
        private float m_Value;

        public float maxValue
        {
            get => m_MaxValue;
            set { m_MaxValue = value; Set(m_Value); }
        }

        /// <summary>Clamped to [minValue, maxValue], minValue being 0.</summary>
        public virtual float value
        {
            get => m_Value;
            set => Set(value);
        }

        private void Set(float input)
        {
            m_Value = Mathf.Clamp(input, Mathf.Min(0f, m_MaxValue), Mathf.Max(0f, m_MaxValue));
        }
    }
}
