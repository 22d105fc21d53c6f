using System.Collections;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Injectro.Test.Integration
{
    /// <summary>
    /// Base of the play-mode tests: loads the test's scene through SceneManager and takes its
    /// context. The mocks registered before a load stay for the next ones.
    /// </summary>
    public abstract class BaseLoadSceneForTest : MonoBehaviour
    {
        protected abstract string SceneName { get; }

        protected InjectroContext context;

        protected IEnumerator LoadScene()
        {
            return LoadScene(SceneName);
        }

        protected IEnumerator LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
            yield return null;
            context = SceneContext.Instance;
        }
    }
}
