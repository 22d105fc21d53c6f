using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Localization
{
    public interface ILocalizationManager : IBean
    {
        string Translate(string key);
    }
}
