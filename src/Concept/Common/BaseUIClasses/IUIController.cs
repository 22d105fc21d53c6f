using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Common.BaseUIClasses
{
    public enum ViewType {Content, Toolbar, PopUp}

    public interface IUIController : IBean
    {
        void OnOpen();
        void OnClose();
        void OnFocus();
        void OnFocusLost();
    }

    /// <summary>
    /// IView is the shown object, and GetCurrentController returns the IUIController that drives
    /// it.
    /// </summary>
    public interface IView : IBean
    {
        void Open();
        void Close();
        void OnFocus();
        void OnFocusLost();
        IUIController GetCurrentController();
        GameObject GetGameObject();
        ViewType GetViewType();
        bool IsOverlapFocus();
    }
}
