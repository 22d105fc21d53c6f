using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using UnityEngine;

namespace Brarorix.Concept.Round.UIPanel
{
    /// <summary>
    /// Shows and hides the views. The focus belongs to the last opened view that IsOverlapFocus;
    /// one Content view is open at a time, PopUps stack over it.
    /// </summary>
    public class PanelManager : MonoBehaviour, IPanelManager
    {
        private readonly List<IView> opened = new List<IView>();

        public void OpenPanel(IView view)
        {
            DropDestroyed();
            if (opened.Contains(view))
                return;

            if (view.GetViewType() == ViewType.Content)
            {
                var content = opened.Find(v => v.GetViewType() == ViewType.Content);
                if (content != null)
                    content.Close();
            }

            view.GetGameObject().SetActive(true);
            if (view.IsOverlapFocus())
            {
                var focused = Focused();
                if (focused != null)
                    focused.OnFocusLost();
            }

            opened.Add(view);
            if (view.IsOverlapFocus())
                view.OnFocus();
        }

        public void ClosePanel(IView view)
        {
            DropDestroyed();
            var wasFocused = Focused() == view;
            opened.Remove(view);
            view.GetGameObject().SetActive(false);
            if (!wasFocused)
                return;

            var below = Focused();
            if (below != null)
                below.OnFocus();
        }

        private IView Focused()
        {
            return opened.FindLast(v => v.IsOverlapFocus());
        }

        /// <summary>
        /// Views of a scene that was unloaded are gone.
        /// </summary>
        private void DropDestroyed()
        {
            opened.RemoveAll(v => v is Object o && o == null);
        }
    }
}
