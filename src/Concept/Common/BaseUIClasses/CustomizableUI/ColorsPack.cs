/*
 * Asset holding a tagged list of pairs, each linking an element type to a palette color, which
 * customizable elements read to recolor themselves.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Composite UI/Color pack")]
    public class ColorsPack : ScriptableObject
    {
        [SerializeField] private RelatedColor[] colors;
        [SerializeField, SelectiveString("UICustomizationTags")] private string customizationTag = "None";

        public string CustomizationTag
        {
            get { return customizationTag; }
        }

        public RelatedColor[] Colors
        {
            get { return colors; }
        }

        /// <summary>
        /// Returns the first entry whose type matches, so later duplicates are ignored. With no
        /// match, color is Color.clear and the result is false.
        /// </summary>
        public bool GetColorByType(CUIElementType type, out Color color)
        {
            for (var i = 0; i < colors.Length; i++)
            {
                if(colors[i].Type != type)
                    continue;

                color = colors[i].Color;
                return true;
            }

            color = Color.clear;
            return false;
        }
    }
}
