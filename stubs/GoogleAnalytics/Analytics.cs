// Plain stand-in of the Google Universal Analytics for Unity plugin (global namespace): the
// Analytics holder of the tracker and the GoogleUniversalAnalytics tracker, which logs hits.

/// <summary>
/// Holds the app's tracker. <see cref="gua"/> is set from the start.
/// </summary>
public class Analytics
{
    public static GoogleUniversalAnalytics gua = new GoogleUniversalAnalytics();
}

/// <summary>
/// The tracker. Nothing is sent: each hit is written to the engine's log.
/// </summary>
public class GoogleUniversalAnalytics
{
    /// <summary>
    /// An event hit; a null label and a value of -1 mean "none".
    /// </summary>
    public void sendEventHit(string category, string action, string label = null, int value = -1)
    {
        var line = "Google Analytics event: category=" + category + ", action=" + action;
        if (label != null)
            line += ", label=" + label;
        if (value != -1)
            line += ", value=" + value;
        UnityEngine.Debug.Log(line);
    }
}
