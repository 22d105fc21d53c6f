/*
 * Thrown by LoadSceneManager.SceneIsReady, carrying a failed download's error message.
 */
using System;

namespace Brarorix.Concept.Global.NetworkResources
{
    public class DownloadErrorException : Exception
    {
        public DownloadErrorException(string message) : base(message)
        {
        }
    }
}
