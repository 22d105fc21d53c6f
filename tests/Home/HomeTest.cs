/*
 * Tests the home screen and the screens it opens. The news strip is driven by moving the scroll
 * content and sending pointer-up: past the distance threshold a swipe moves one item and wraps
 * around, and a second swipe within half a second is ignored. Language and auto-attack choices
 * change what is shown and are saved with EmergencySave, then read back after Restart. Other tests
 * check that each home button opens its view or link, and how the upgrade screen draws stats for
 * the selected weapon and upgrade. The last shows that an empty view opens without clearing the
 * gun shop's preview.
 */
using System.Linq;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.DailyReward;
using Brarorix.Concept.Menu.Empty;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.IAP;
using Brarorix.Concept.Menu.Loadout;
using Brarorix.Concept.Menu.YesOrNoDialog;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Menu.Home;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Menu.Upgrade;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Tests.Home
{
    public class HomeTest : GameTest
    {
        /// <summary>
        /// Returns the index of the pin whose selected image is active, or -1 from FindIndex when
        /// none is.
        /// </summary>
        private static int SelectedPin(HomeView view)
        {
            var pins = view.PinsPlace.GetComponentsInChildren<NewsPinItem>().ToList();
            return pins.FindIndex(pin => pin.SelectedImage.gameObject.activeSelf);
        }

        /// <summary>
        /// A swipe is faked by moving the content and then sending pointer-up, which makes the view
        /// judge the offset.
        /// </summary>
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

            // Waits past the half-second lockout before the first swipe.
            EngineHost.RunSeconds(0.6f);
            // Positive x is a swipe to the left, which wraps from item 0 to the last of three,
            // index 2.
            Swipe(view, 60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "a swipe to the left wraps to the last item");
            Assert.AreEqual(2, SelectedPin(view));
            Swipe(view, -60);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "ignored inside half a second");

            EngineHost.RunSeconds(0.6f);
            // 50 units is short of the threshold, while 60 below is past it.
            Swipe(view, -50);
            Assert.AreEqual("TOURNAMENT", view.NewsHeader.text, "50 units is no swipe");
            // Moving forward from the last item wraps back to item 0.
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
            // The view is closed and reopened so its items are drawn again; the list must still
            // hold two entries, not four.
            Find<OptionsView>().Close();
            Find<HomeView>().OptionsClick();
            items = Find<OptionsView>().GetComponentsInChildren<LanguageItem>();
            Assert.AreEqual(new[] { "English", "Español" }, items.Select(item => item.LanguageNameText.text), "drawn again from the pool");
            // English is the language selected at the start.
            Assert.IsTrue(items[0].SelectedLanguageImage.gameObject.activeSelf);

            // Picking Spanish moves the mark and retranslates texts already open in the options
            // view.
            items[1].ItemClick();
            Assert.IsFalse(items[0].SelectedLanguageImage.gameObject.activeSelf);
            Assert.IsTrue(items[1].SelectedLanguageImage.gameObject.activeSelf);
            Assert.AreEqual("ATAQUE AUTOMÁTICO", Find<OptionsView>().transform.Find("AutoAttack").GetComponent<Text>().text);
            // A key with no translation is returned as it stands.
            Assert.AreEqual("no such key", Find<ILocalizationManager>().Translate("no such key"));
            Find<IPreferenceManager>().EmergencySave();
            Restart();
            Assert.AreEqual("SÍ", Find<ILocalizationManager>().Translate("YES"));
        }

        [Test]
        public void AutoAttackSwitchRaisesTheEventAndPersists()
        {
            // Nullable, so null means that no event was raised.
            bool? raised = null;
            Find<IOptionsUIController>().AddListener(new OptionsChengedEvent(), e => raised = e.IsAutoAttack);
            Find<HomeView>().OptionsClick();
            var mark = Find<OptionsView>().transform.Find("AutoAttackOn").gameObject;
            // Auto attack starts switched on.
            Assert.IsTrue(mark.activeSelf);

            Find<OptionsView>().AutoAttackClick();
            Assert.AreEqual(false, raised);
            Assert.IsFalse(mark.activeSelf);
            Find<IPreferenceManager>().EmergencySave();
            Restart();
            Assert.IsFalse(Find<IOptionsUIController>().IsAutoAttack());
            // Besides the value, a flag is saved that records the player has changed the setting.
            Assert.IsTrue(Find<IPreferenceManager>().LoadValue(OptionsKeys.IsAutoAttackChanged, false));
        }
    
        [Test]
        public void HomeButtonsOpenTheirScreens()
        {
            // Each screen is closed before the next button, so every check sees only the view that
            // button opened.
            var home = Find<HomeView>();
            home.PackagesClick();
            Assert.IsTrue(Find<IAPView>().gameObject.activeSelf);
            Find<IAPView>().Close();
            home.OptionsClick();
            Assert.IsTrue(Find<OptionsView>().gameObject.activeSelf);
            Find<OptionsView>().Close();
            home.DailyRewardClick();
            Assert.IsTrue(Find<IDailyRewardView>().GetGameObject().activeSelf);
            Find<IDailyRewardView>().Close();
            home.PlayClick();
            Assert.IsTrue(Find<ILoadoutView>().GetGameObject().activeSelf);

            // Links go through Application.OpenURL, whose last address Application.lastOpenedURL
            // records: feedback is a mail link, and the two social buttons open different https
            // addresses.
            home.FeedbackClick();
            StringAssert.StartsWith("mailto:", Application.lastOpenedURL);
            home.VkontakteClick();
            var first = Application.lastOpenedURL;
            home.FacebookClick();
            StringAssert.StartsWith("https://", first);
            StringAssert.StartsWith("https://", Application.lastOpenedURL);
            Assert.AreNotEqual(first, Application.lastOpenedURL);
        }

        [Test]
        public void UpgradeScreenShowsTheEquippedWeaponAndTheNextLevelOfTheSelectedUpgrade()
        {
            Find<IGoodsManager>().AddBoughtWeapon(2);
            // Power at level 5, the top level here, and Damage at level 1.
            Find<IGoodsManager>().ChangeWeaponUpgrades(GoodsStart.StartWeaponId, new[] { 5, 1, 0, 0, 0 });
            var view = Find<UpgradeView>();
            // Opening on slot 0 selects the weapon equipped there, the starting weapon.
            view.OpenOnEquipedSlot(0);
            var weapons = view.GetComponentsInChildren<WeaponUIItem>();
            Assert.AreEqual(2, weapons.Length);
            Assert.IsTrue(weapons[0].EquipedIcon.activeSelf && weapons[0].SelectionIcon.activeSelf);
            Assert.IsFalse(weapons[1].EquipedIcon.activeSelf || weapons[1].SelectionIcon.activeSelf);
            var upgrades = view.GetComponentsInChildren<WeaponUpgradeUIHelper>();
            // A level at the top shows "MAX!" instead of a number.
            Assert.AreEqual(new[] { "MAX!", "Lv. 1", "Lv. 0" }, upgrades.Take(3).Select(u => u.UpgradeValue.text));
            string Stat(WeaponStatType type) => view.GetComponentsInChildren<WeaponStatUIHelper>().Single(s => s.Type == type).Value.text;
            // The first upgrade is selected when the screen opens, and since Power is at the top,
            // no "+step" is shown.
            Assert.AreEqual("75.0", Stat(WeaponStatType.Power), "no next level past the top");

            upgrades[1].Select();
            // With Damage selected, its stat shows the current value plus the next level's step.
            Assert.AreEqual("22.0+2.0", Stat(WeaponStatType.Damage));
            Assert.AreEqual("75.0", Stat(WeaponStatType.Power));
            // Only the selected upgrade shows its name.
            Assert.IsTrue(upgrades[1].UpgradeName.gameObject.activeSelf);
            Assert.IsFalse(upgrades[0].UpgradeName.gameObject.activeSelf);

            weapons[1].Select();
            Assert.IsTrue(weapons[1].SelectionIcon.activeSelf);
            Assert.IsFalse(weapons[0].SelectionIcon.activeSelf);
            // Selecting the other weapon moves the selection mark and draws that weapon's Power
            // with a next-level step.
            Assert.AreEqual("100.0+10.0", Stat(WeaponStatType.Power));
        }

        [Test]
        public void EmptyViewOpensWithoutTakingTheFocus()
        {
            var shop = Find<GunShopView>();
            // Opening the shop on weapon 2 puts one preview model under Preview.
            shop.OpenOnWeapon(2);
            var preview = shop.transform.Find("Preview");
            Assert.AreEqual(1, preview.childCount);

            Find<EmptyView>().Open();
            Assert.IsTrue(Find<EmptyView>().gameObject.activeSelf);
            Assert.AreEqual(1, preview.childCount, "the shop keeps the focus");
            // A popup that takes the focus clears the shop's preview after one frame.
            Find<YesOrNoPopupView>().Open();
            EngineHost.RunFrames(1);
            Assert.AreEqual(0, preview.childCount);
        }
    }
}
