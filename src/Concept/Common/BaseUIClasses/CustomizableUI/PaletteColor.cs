/*
 * Asset wrapping one color, so several color-pack entries can reference the same color asset.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    using UnityEngine;

    [CreateAssetMenu(menuName = "Composite UI/Palette color")]
    public class PaletteColor : ScriptableObject
    {
        [SerializeField] private Color color;

        public Color Color
        {
            get { return color; }
        }
    }
}
