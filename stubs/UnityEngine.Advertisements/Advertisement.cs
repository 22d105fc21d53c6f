// Plain stand-in of Unity Ads (UnityEngine.Advertisements): Advertisement, ShowOptions, ShowResult.
using System;

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// How a shown ad ended.
    /// </summary>
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    /// <summary>
    /// Options of one show: the callback told how it ended.
    /// </summary>
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    /// <summary>
    /// The Unity Ads service. Every placement is ready once Initialize has been called; a show
    /// is a view watched to its end and reports Finished at once (inside the Show call). A show
    /// before initialisation reports Failed.
    /// </summary>
    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId)
        {
            initialized = true;
            Debug.Log("Unity Ads: initialised with game id " + gameId);
        }

        /// <summary>
        /// Whether the default placement can show an ad.
        /// </summary>
        public static bool IsReady()
        {
            return initialized;
        }

        /// <summary>
        /// Whether the given placement can show an ad.
        /// </summary>
        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>
        /// Shows an ad of the default placement.
        /// </summary>
        public static void Show(ShowOptions showOptions)
        {
            Show(null, showOptions);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var placement = string.IsNullOrEmpty(placementId) ? "the default placement" : "placement " + placementId;
            ShowResult result;
            if (initialized)
            {
                Debug.Log("Unity Ads: ad of " + placement + " watched to the end");
                result = ShowResult.Finished;
            }
            else
            {
                Debug.Log("Unity Ads: not initialised; ad of " + placement + " failed");
                result = ShowResult.Failed;
            }
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
