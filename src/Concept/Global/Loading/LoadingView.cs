using Brarorix.Concept.Common;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Loading
{
    /// <summary>
    /// Kept across scenes: shown with the mission's text while the round loads, closed when the next
    /// scene is loaded.
    /// </summary>
    [PostResolveDependency(typeof(ILoadSceneManager))]
    public class LoadingView : BaseView, ILoadingView
    {
        public Image BackgroundImage;
        public Text MissionText;

        [Inject] private ILoadSceneManager loadSceneManager;

        public override void PostResolved()
        {
            base.PostResolved();
            loadSceneManager.AddListener(new LoadSceneEvent(), OnSceneLoaded, EventContextType.Global);
        }

        public void SetLoadingBackground(Sprite background)
        {
            BackgroundImage.sprite = background;
        }

        /// <summary>
        /// Set last, just before the round loads, so it also opens the popup.
        /// </summary>
        public void SetMissionText(string text)
        {
            MissionText.text = text;
            Open();
        }

        public override IUIController GetCurrentController()
        {
            return null;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }

        private void OnSceneLoaded(SceneEvent sceneEvent)
        {
            if (IsOpened)
            {
                Close();
            }
        }
    }
}
