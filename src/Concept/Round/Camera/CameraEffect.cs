/*
 * Camera effects; Hit is the only one, and any effect starts the same short shake.
 */
namespace Brarorix.Concept.Round.Camera
{
    public enum CameraEffect
    {
        Hit
    }
}
