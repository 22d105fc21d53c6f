namespace Brarorix.Concept.Menu.YesOrNoDialog
{
    using System;
    using Common.BaseUIClasses;

    public interface IYesOrNoPopupView : IView
    {
        /// <summary>
        /// The buttons read the translated "YES" and "NO".
        /// </summary>
        void OpenWithMessage(string headerText, string mainText, Action firstAction, Action secondAction);

        void OpenWithMessage(string headerText, string mainText, Action firstAction, Action secondAction, string firstTitle, string secondTitle);

        /// <summary>
        /// Its yes opens the store on the Gems tab when gems is true, else on Credits.
        /// </summary>
        void OpenNotEnoghCurrencyPopup(bool gems = false);
    }
}
