namespace Brarorix.Concept.Global.LoadScene
{
    /// <summary>
    /// Raised when a scene has been loaded.
    /// </summary>
    public class LoadSceneEvent : SceneEvent
    {
    }
}
