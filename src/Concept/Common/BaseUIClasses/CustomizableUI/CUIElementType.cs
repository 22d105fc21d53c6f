/*
 * Kinds of customizable UI elements: ten numbered 0 to 11, plus AdditionalElement at -1;
 * default(CUIElementType) reads as Background.
 */
namespace Brarorix.Concept.Common.BaseUIClasses.CustomizableUI
{
    public enum CUIElementType
    {
        AdditionalElement = -1,
        Background = 0,
        Mask = 1,
        Texture = 2,
        Gradient = 3,
        Contour = 4,
        Text = 5,
        TextBackground = 6,
        Slider = 7,
        SliderBackground = 8,
        SliderHandle = 9,
        Icon = 10,
        IconBackground = 11
    }
}
