// Part of the plain stand-in of the Unity engine: UI graphics (UnityEngine.UI). They keep colour,
// sprite and text; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>Clamped to [0, 1].</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        /// <summary>Never null: setting null stores the empty string.</summary>
        public virtual string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }

        public Font font { get; set; }
    }
}
