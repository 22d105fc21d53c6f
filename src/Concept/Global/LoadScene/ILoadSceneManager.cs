using Brarorix.Concept.Common;
using Brarorix.Injectro.Core;
using UnityEngine.SceneManagement;

namespace Brarorix.Concept.Global.LoadScene
{
    public interface ILoadSceneManager : IBean, IEventController<SceneEvent>
    {
        void LoadSceneAsync(string sceneName, LoadSceneMode mode, bool unloadUnusedAssets);

        /// <summary>
        /// True when the scene can be loaded now. A remote scene not yet downloaded is not ready;
        /// startDownload starts its download. May throw DownloadErrorException.
        /// </summary>
        bool SceneIsReady(string sceneName, bool startDownload);
        /// <summary>
        /// As the other overload, and gives the download's progress from 0 to 1.
        /// </summary>
        bool SceneIsReady(string sceneName, out float progress, bool startDownload);
    }
}
