/*
 * A popup that asks for privacy policy acceptance and stores the answer through the preference
 * manager. Open with a callback reads the stored flag first. If the policy is already accepted, it
 * runs the callback at once and shows nothing. Otherwise it keeps the callback and activates the
 * GameObject, and AcceptButtonClicked later stores the flag, forces a save, hides the view and
 * runs the callback. The close button quits the application.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using UnityEngine;
using Brarorix.Concept.Menu.PrivacyPolicy;
using Brarorix.Injectro.Core;
using System;
using Brarorix.Concept.Global.Preference;

namespace Brarorix.Concept.Global.PrivacyPolicy
{
    public class PrivacyPolicyView : MonoBehaviour, IPrivacyPolicyView
    {
        [SerializeField] private string policyLink;

        [Inject] private IPreferenceManager preferenceManager;

        private bool policyAccepted = false;

        private Action onAcceptAction;

        public void Open(Action onAcceptCallback)
        {
            // With no stored value the default false applies, so the popup shows the first time.
            policyAccepted = preferenceManager.LoadValue(PrivacyPolicyKeysContainer.PrivacyPolicyAcceptedKey, false);

            if (!policyAccepted)
            {
                onAcceptAction = onAcceptCallback;
                Open();
            }
            else
                onAcceptCallback();
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void OnFocus()
        { }

        public void OnFocusLost()
        { }

        public IUIController GetCurrentController() => null;

        public GameObject GetGameObject() => gameObject;

        public ViewType GetViewType() => ViewType.PopUp;

        public bool IsOverlapFocus() => true;

        public void AcceptButtonClicked()
        {
            policyAccepted = true;

            // The flag is saved and flushed before the view closes and the callback runs.
            preferenceManager.SaveValue(PrivacyPolicyKeysContainer.PrivacyPolicyAcceptedKey, policyAccepted);
            preferenceManager.EmergencySave();

            Close();
            onAcceptAction();
        }

        public void CloseButtonClicked()
        {
            Application.Quit();
        }

        public void ShowPrivatePolicyClicked()
        {
            Application.OpenURL(policyLink);
        }
    }
}
