using System.Linq;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Menu.Home;
using Brarorix.Concept.Menu.Options;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Tests.Home
{
    public class HomeTest : GameTest
    {
        private static int SelectedPin(HomeView view)
        {
            var pins = view.PinsPlace.GetComponentsInChildren<NewsPinItem>().ToList();
            return pins.FindIndex(pin => pin.SelectedImage.gameObject.activeSelf);
        }

        private static void Swipe(HomeView view, float x)
        {
            view.NewsScrollRect.content.anchoredPosition = new Vector2(x, 0);
            view.NewsScrollPointerUp();
        }

        [Test]
        public void NewsSwipesSwitchItemsAndPinsAtMostTwiceASecond()
        {
            var view = Find<HomeView>();
            Assert.IsTrue(view.gameObject.activeSelf);
            Assert.AreEqual("NEW WEAPONS", view.NewsHeader.text);
            Assert.AreEqual(0, SelectedPin(view));

            EngineHost.RunSeconds(0.6f);
            Swipe(view, 60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "a swipe to the left wraps to the last item");
            Assert.AreEqual(2, SelectedPin(view));
            Swipe(view, -60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "ignored inside half a second");

            EngineHost.RunSeconds(0.6f);
            Swipe(view, -50);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "50 units is no swipe");
            Swipe(view, -60);
            Assert.AreEqual("NEW WEAPONS", view.NewsHeader.text);
            Assert.AreEqual(0, SelectedPin(view));
        }
    
        [Test]
        public void ChosenLanguageTranslatesTextsAndPersists()
        {
            Find<HomeView>().OptionsClick();
            var items = Find<OptionsView>().GetComponentsInChildren<LanguageItem>();
            Assert.AreEqual(new[] { "English", "Español" }, items.Select(item => item.LanguageNameText.text));
            Assert.IsTrue(items[0].SelectedLanguageImage.gameObject.activeSelf);

            items[1].ItemClick();
            Assert.IsFalse(items[0].SelectedLanguageImage.gameObject.activeSelf);
            Assert.IsTrue(items[1].SelectedLanguageImage.gameObject.activeSelf);
            Assert.AreEqual("ATAQUE AUTOMÁTICO", Find<OptionsView>().transform.Find("AutoAttack").GetComponent<Text>().text);
            Find<IPreferenceManager>().EmergencySave();
            Restart();
            Assert.AreEqual("Español", Find<ILocalizationManager>().CurrentLanguage);
        }

        [Test]
        public void AutoAttackSwitchRaisesTheEventAndPersists()
        {
            bool? raised = null;
            Find<IOptionsUIController>().AddListener(new OptionsChengedEvent(), e => raised = e.IsAutoAttack);
            Find<HomeView>().OptionsClick();
            var mark = Find<OptionsView>().transform.Find("AutoAttackOn").gameObject;
            Assert.IsTrue(mark.activeSelf);

            Find<OptionsView>().AutoAttackClick();
            Assert.AreEqual(false, raised);
            Assert.IsFalse(mark.activeSelf);
            Find<IPreferenceManager>().EmergencySave();
            Restart();
            Assert.IsFalse(Find<IOptionsUIController>().IsAutoAttack());
            Assert.IsTrue(Find<IPreferenceManager>().LoadValue(OptionsKeys.IsAutoAttackChanged, false));
        }
    }
}
