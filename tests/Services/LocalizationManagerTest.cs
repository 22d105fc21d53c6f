using Brarorix.Concept.Global.Localization;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Services
{
    public class LocalizationManagerTest : GameTest
    {
        [Test]
        public void Translates_known_keys_returns_missing_ones_and_keeps_the_language()
        {
            var localization = Find<ILocalizationManager>();
            Assert.AreEqual("English", localization.CurrentLanguage);
            Assert.AreEqual("ARE YOU SURE?", localization.Translate("ARE YOU SURE?"));
            Assert.AreEqual("no such key", localization.Translate("no such key"));

            localization.SetLanguage("Español");
            Assert.AreEqual("¿ESTÁS SEGURO?", localization.Translate("ARE YOU SURE?"));
            EngineHost.RunSeconds(4);
            Restart();
            Assert.AreEqual("SÍ", Find<ILocalizationManager>().Translate("YES"));
        }
    }
}
