using System;
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.PrivacyPolicy
{
    public interface IPrivacyPolicyView : IView
    {
        /// <summary>
        /// Runs onAcceptCallback once the policy is accepted, at once when it already was.
        /// </summary>
        void Open(Action onAcceptCallback);
    }
}
