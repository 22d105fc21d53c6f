/*
 * Input channels: shoot, plus the vertical and horizontal axes.
 */
namespace Brarorix.Concept.Round.Input
{
    public enum InputType
    {
        Shoot,
        Vertical,
        Horizontal
    }
}
