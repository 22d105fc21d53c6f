/*
 * View contract that receives a click on a language list item.
 */
using Brarorix.Concept.Common.BaseUIClasses;

namespace Brarorix.Concept.Menu.Options
{
    public interface ILanguageView : IView
    {
        void LanguageItemClick(LanguageItem item);
    }
}
