namespace Brarorix.Concept.Global.LoadScene
{
    /// <summary>
    /// Raised when a scene load starts and the old scene is gone, before the new scene's objects
    /// are created: the moment Scene listeners and actions are dropped.
    /// </summary>
    public class SceneUnloadEvent : SceneEvent
    {
    }
}
