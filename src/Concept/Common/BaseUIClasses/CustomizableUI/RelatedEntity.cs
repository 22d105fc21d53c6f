/*
 * Serializable entries that pair an element type with an Image, a Text or a palette color asset.
 * The type is the key that color packs and customizable elements match on.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class RelatedEntity
    {
        [SerializeField] private CUIElementType type;

        public CUIElementType Type
        {
            get { return type; }
        }
    }

    [Serializable]
    public class RelatedImage : RelatedEntity
    {
        [SerializeField] private Image image;

        public Color Color
        {
            // Reads and writes go straight to the referenced Image, so it must be assigned.
            get { return image.color; }
            set { image.color = value; }
        }

        public Image Image
        {
            get { return image; }
        }
    }

    [Serializable]
    public class RelatedText : RelatedEntity
    {
        [SerializeField] private Text text;

        public Color Color
        {
            get { return Text.color; }
            set { Text.color = value; }
        }

        public Text Text
        {
            get { return text; }
        }
    }

    [Serializable]
    public class RelatedColor : RelatedEntity
    {
        [SerializeField] private PaletteColor paletteColor;

        public Color Color
        {
            // The color is read from the palette asset on each access, so changes to that asset
            // show through every pack that references it.
            get { return paletteColor.Color; }
        }
    }
}
