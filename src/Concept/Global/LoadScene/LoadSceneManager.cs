/*
 * Wraps Unity's SceneManager: it forwards scene loads and turns SceneManager's unload and load
 * callbacks into SceneUnloadEvent and LoadSceneEvent, raised through one EventController. Callers
 * poll SceneIsReady before loading a scene. Scenes listed in remoteScenes are fetched through
 * SceneDownload, tracked while in flight, and remembered once they arrive without error. Listeners
 * added with the scene context, which is the default, are dropped after each unload event, so they
 * must be added again in each scene.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.NetworkResources;
using ContentServer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Global.LoadScene
{
    /// <summary>
    /// Loads scenes and tells of them: SceneUnloadEvent when a load starts, LoadSceneEvent when the
    /// scene is loaded. The remote scenes are ready once downloaded from the content server.
    /// </summary>
    public class LoadSceneManager : MonoBehaviour, ILoadSceneManager
    {
        /// <summary>
        /// Any scene not listed here is always reported ready, with progress 1.
        /// </summary>
        [SerializeField] private string[] remoteScenes;

        private readonly EventController<SceneEvent> eventController = new EventController<SceneEvent>(null, false);
        /// <summary>
        /// In-flight downloads by scene name. An entry leaves once its download is done, whether it
        /// failed or not.
        /// </summary>
        private readonly Dictionary<string, SceneDownload> downloads = new Dictionary<string, SceneDownload>();
        private readonly HashSet<string> downloaded = new HashSet<string>();

        private void Awake()
        {
            SceneManager.sceneUnloaded += OnSceneUnloaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        public void LoadSceneAsync(string sceneName, LoadSceneMode mode, bool unloadUnusedAssets)
        {
            SceneManager.LoadScene(sceneName, mode);
        }

        public bool SceneIsReady(string sceneName, bool startDownload)
        {
            float progress;
            return SceneIsReady(sceneName, out progress, startDownload);
        }

        public bool SceneIsReady(string sceneName, out float progress, bool startDownload)
        {
            progress = 1f;
            if (Array.IndexOf(remoteScenes, sceneName) < 0 || downloaded.Contains(sceneName))
                return true;

            SceneDownload download;
            // A download starts only when startDownload is true. Otherwise a scene with no
            // download reports progress 0 and false. Example: the first call with true creates the
            // download and returns false with its progress. The first call after isDone returns
            // true and moves the scene into downloaded, and later calls return true at once.
            if (!downloads.TryGetValue(sceneName, out download) && startDownload)
                downloads.Add(sceneName, download = new SceneDownload(sceneName));
            progress = download == null ? 0f : download.progress;
            if (download == null || !download.isDone)
                return false;

            downloads.Remove(sceneName);
            // The entry has already been removed, so after this exception the next call with
            // startDownload true starts a fresh download.
            if (download.error != null)
                throw new DownloadErrorException(download.error);
            downloaded.Add(sceneName);
            return true;
        }

        public void AddListener(SceneEvent baseEvent, Action<SceneEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(SceneEvent baseEvent, Action<SceneEvent> action, EventContextType eventContextType = EventContextType.Scene)
        {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }

        private void OnSceneUnloaded(Scene scene)
        {
            // Scene-context listeners still receive this unload event, because they are dropped
            // only after it is raised.
            eventController.RaiseEvent(new SceneUnloadEvent {Scene = scene});
            eventController.DropSceneListeners();
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            eventController.RaiseEvent(new LoadSceneEvent {Scene = scene});
        }
    }
}
