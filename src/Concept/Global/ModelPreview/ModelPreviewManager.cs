using UnityEngine;

namespace Brarorix.Concept.Global.ModelPreview
{
    /// <summary>
    /// Shows one preview model at a time: a clone of it placed over the given rect, removed on
    /// StopShow or when another model is shown.
    /// </summary>
    public class ModelPreviewManager : MonoBehaviour, IModelPreviewManager
    {
        private GameObject shownModel;

        public void StartShow(GameObject previewModel, RectTransform place)
        {
            StopShow();
            if (previewModel == null)
            {
                return;
            }

            shownModel = Instantiate(previewModel, place);
            shownModel.transform.localPosition = Vector3.zero;
        }

        public void StopShow()
        {
            if (shownModel != null)
            {
                Destroy(shownModel);
            }

            shownModel = null;
        }
    }
}
