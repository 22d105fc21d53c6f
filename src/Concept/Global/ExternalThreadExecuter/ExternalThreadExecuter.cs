namespace Brarorix.Concept.Global.ExternalThreadExecuter
{
    /// <summary>
    /// Holds the ExecuteInfo type that IExternalThreadExecuter.Run hands to its runnable. Nothing
    /// in the game runs work on an external thread yet.
    /// </summary>
    public class ExternalThreadExecuter
    {
        public class ExecuteInfo
        {
        }
    }
}
