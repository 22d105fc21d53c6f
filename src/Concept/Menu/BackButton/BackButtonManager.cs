using Brarorix.Concept.Common.BaseUIClasses;
using UnityEngine;

namespace Brarorix.Concept.Menu.BackButton
{
    /// <summary>
    /// The back button opens the panel that the open screen named.
    /// </summary>
    public class BackButtonManager : MonoBehaviour, IBackButtonManager
    {
        private IView backPanel;

        public void SetBackPanel(IView panel)
        {
            backPanel = panel;
        }

        public void BackClick()
        {
            if (backPanel != null)
            {
                backPanel.Open();
            }
        }
    }
}
