// Plain stand-in of the game's content server, which delivers remote location scenes: a requested
// scene arrives over a few seconds of game time; a scene the server does not hold fails.
using System;
using UnityEngine;

namespace ContentServer
{
    public class SceneDownload
    {
        public const float Seconds = 3f;

        private readonly float startTime = Time.time;

        public SceneDownload(string sceneName)
        {
            if (Array.IndexOf(SelectiveStringTagsContainer.SceneNames, sceneName) < 0)
                error = "The content server holds no scene " + sceneName;
        }

        /// <summary>From 0 to 1 over Seconds of game time; 0 after an error.</summary>
        public float progress => error != null ? 0f : Mathf.Clamp01((Time.time - startTime) / Seconds);

        public bool isDone => error != null || progress >= 1f;

        public string error { get; }
    }
}
