using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.ModelPreview
{
    public interface IModelPreviewManager : IBean
    {
        /// <summary>
        /// Shows previewModel over the given rect until StopShow.
        /// </summary>
        void StartShow(GameObject previewModel, RectTransform place);
        void StopShow();
    }
}
