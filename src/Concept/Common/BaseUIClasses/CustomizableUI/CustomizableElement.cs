/*
 * Component that recolors its listed images and texts from a color pack, matching each one by
 * element type, and can fall back to a serialized default pack.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    using UnityEngine;

    public class CustomizableElement : MonoBehaviour
    {
        [SerializeField] private ColorsPack defaultColors;
        [SerializeField] private RelatedImage[] images;
        [SerializeField] private RelatedText[] texts;
        [SerializeField, SelectiveString("UICustomizationTags")] private string customizationTag = "None";

        public string CustomizationTag
        {
            get { return customizationTag; }
        }

        public ColorsPack Colors
        {
            set { this.SetColors(value); }
        }

        public void SetDefaultColors()
        {
            this.SetColors(defaultColors);
        }

        public void SetColors(ColorsPack newColors)
        {
            // A null pack leaves every color as it is rather than resetting it.
            if(null == newColors)
                return;
            
            // Each pack entry colors every image and text of the same type. If a pack lists a type
            // twice, the later entry wins. Elements whose type is absent from the pack keep their
            // current color.
            for (int i = 0; i < newColors.Colors.Length; i++)
            {
                for (int j = 0; j < this.images.Length; j++)
                {

                    if(newColors.Colors[i].Type != this.images[j].Type)
                        continue;

                    this.images[j].Color = newColors.Colors[i].Color;
                }
                for (int j = 0; j < this.texts.Length; j++)
                {

                    if (newColors.Colors[i].Type != this.texts[j].Type)
                        continue;

                    this.texts[j].Color = newColors.Colors[i].Color;
                }
            }
        }
    }
}
