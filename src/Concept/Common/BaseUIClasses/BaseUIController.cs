using UnityEngine;

namespace Brarorix.Concept.Common.BaseUIClasses
{
    /// <summary>
    /// IsOpened is set by OnOpen and cleared by OnClose. There is no PostResolved here: subclasses
    /// that need it implement IPostResolved themselves.
    /// </summary>
    public abstract class BaseUIController : MonoBehaviour, IUIController
    {
        protected bool IsOpened;

        public virtual void OnOpen()
        {
            IsOpened = true;
        }

        public virtual void OnClose()
        {
            IsOpened = false;
        }

        public virtual void OnFocus()
        {
        }

        public virtual void OnFocusLost()
        {
        }
    }
}
