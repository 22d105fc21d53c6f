/*
 * Abstract Unity view that registers itself with an injected panel manager when opened or closed.
 * It passes focus changes to its controller and to every focus handler found among its children.
 * Subclasses supply the controller and the view type. Until PostResolved runs, the handler array
 * is null, so focus calls reach only the controller.
 */
namespace Brarorix.Concept.Common.BaseUIClasses
{
    using Injectro.Core;
    using Round.UIPanel;
    using UnityEngine;

    [PostResolveDependency()]
    public abstract class BaseView : MonoBehaviour, IView, IPostResolved, IBean
    {
        [Inject] protected IPanelManager panelManager;

        private IFocusHandler[] focusHandlers;

        protected bool IsOpened;

        public virtual void PostResolved()
        {
            // Passing true also collects handlers on inactive children. The list is captured once
            // here, so handlers added later are not notified.
            this.focusHandlers = base.GetComponentsInChildren<IFocusHandler>(true);
        }

        public virtual bool IsOverlapFocus()
        {
            return true;
        }

        public virtual void Open()
        {
            this.IsOpened = true;
            this.panelManager.OpenPanel(this);
            if(this.GetCurrentController() != null)
                this.GetCurrentController().OnOpen();
        }

        public virtual void Close()
        {
            this.IsOpened = false;
            // Closing tells the controller before the panel manager removes the view, the reverse
            // of the order in Open.
            if(this.GetCurrentController() != null)
                this.GetCurrentController().OnClose();

            this.panelManager.ClosePanel(this);
        }

        public virtual void OnFocus()
        {
            if(this.GetCurrentController() != null)
                this.GetCurrentController().OnFocus();

            if(this.focusHandlers == null || this.focusHandlers.Length <= 0)
                return;

            for (var i = 0; i < this.focusHandlers.Length; i++)
            {
                this.focusHandlers[i].OnFocus();
            }
        }

        public virtual void OnFocusLost()
        {
            if(this.GetCurrentController() != null)
                this.GetCurrentController().OnFocusLost();

            if(this.focusHandlers == null || this.focusHandlers.Length <= 0)
                return;

            for (var i = 0; i < this.focusHandlers.Length; i++)
            {
                this.focusHandlers[i].OnFocusLost();
            }
        }

        public abstract IUIController GetCurrentController();

        public abstract ViewType GetViewType();

        public GameObject GetGameObject()
        {
            return this.gameObject;
        }
    }
}
