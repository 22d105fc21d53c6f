/*
 * Builds the home screen. At Init it adds an options controller on a global object. In the Menu
 * scene it builds the home controller with three fixed news items, an opener that shows the home
 * view at start, and four inactive views: home, options, upgrade and empty. Each view's children
 * are made inside the callback given to Add, from the view's transform captured beforehand.
 */
using System;
using System.Linq;
using Brarorix.Concept.Global.Weapons;
using Brarorix.Concept.Menu.Empty;
using Brarorix.Concept.Menu.Home;
using Brarorix.Concept.Menu.Options;
using Brarorix.Concept.Menu.Upgrade;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the home screen, options and language, the upgrade screen, the empty popup.
    /// </summary>
    public static class HomeStart
    {
        /// <summary>
        /// The options controller lives across scenes: the round listens to it.
        /// </summary>
        public static void BuildInit(SceneBuilder builder)
        {
            builder.Add<OptionsUIController>(builder.Global("Options"));
        }

        public static void BuildMenu(SceneBuilder builder)
        {
            var home = builder.Object("Home");
            // News items are assigned in the Add callback, so the controller holds them from the
            // time it is set up.
            builder.Add<HomeUIController>(home, controller => controller.NewsItems = new[]
            {
                News("NEW WEAPONS", "Two new guns are waiting in the shop."),
                News("DAILY REWARDS", "Come back every day for a bigger reward."),
                News("TOURNAMENT", "Win the weekly tournament to earn gems.")
            });
            // The opener shares the "Home" object with the controller and opens the home view in
            // its own Start.
            builder.Add<HomeOpener>(home);
            BuildHomeView(builder);
            BuildOptionsView(builder);
            BuildUpgradeView(builder);
            builder.Add<EmptyView>(builder.Object("EmptyView", null, false, true));
        }

        private static void BuildHomeView(SceneBuilder builder)
        {
            var homeView = builder.Object("HomeView", null, false, true);
            var t = homeView.transform;
            // Children are made inside the callback from t, the transform captured before it, and
            // assigned straight to the view's fields.
            builder.Add<HomeView>(homeView, view =>
            {
                view.NewTrophiesImage = builder.Ui<Image>(t, "NewTrophies");
                // The new-trophies badge starts hidden.
                view.NewTrophiesImage.gameObject.SetActive(false);
                view.NewsScrollRect = builder.Ui<ScrollRect>(t, "News");
                // News image, header and text go under the scroll rect's content, so they scroll
                // with it.
                view.NewsScrollRect.content = (RectTransform)builder.Object("Content", view.NewsScrollRect.transform, true, true).transform;
                view.NewsImage = builder.Ui<Image>(view.NewsScrollRect.content, "NewsImage");
                view.NewsHeader = builder.Ui<Text>(view.NewsScrollRect.content, "NewsHeader");
                view.NewsDescription = builder.Ui<Text>(view.NewsScrollRect.content, "NewsText");
                view.PinsPlace = (RectTransform)builder.Object("Pins", t, true, true).transform;
                var pin = builder.Prefab("NewsPin", true);
                // The pin prefab's "Selected" image is a child of the pin itself.
                view.PinItemPrefab = builder.Add<NewsPinItem>(pin, item => item.SelectedImage = builder.Ui<Image>(pin.transform, "Selected"));
            });
        }

        private static void BuildOptionsView(SceneBuilder builder)
        {
            var options = builder.Object("OptionsView", null, false, true);
            var t = options.transform;
            builder.Add<OptionsView>(options, view =>
            {
                // The options fields are set by name through SceneBuilder.Set, so each string must
                // match a field of OptionsView.
                SceneBuilder.Set(view, "autoAttackText", builder.Ui<Text>(t, "AutoAttack"));
                SceneBuilder.Set(view, "autoAttackMark", builder.Object("AutoAttackOn", t, true, true));
                SceneBuilder.Set(view, "languagesPlace", builder.Object("Languages", t, true, true).transform);
                var item = builder.Prefab("LanguageItem", true);
                // The language name Text sits on the item's root object, and the selected image
                // sits on a "Selected" child.
                SceneBuilder.Set(view, "languageItemPrefab", builder.Add<LanguageItem>(item, language =>
                {
                    language.LanguageNameText = builder.Add<Text>(item);
                    language.SelectedLanguageImage = builder.Ui<Image>(item.transform, "Selected");
                }));
            });
        }

        /// <summary>
        /// Five upgrade rows, as many as a weapon's stats, and a row for each stat.
        /// </summary>
        private static void BuildUpgradeView(SceneBuilder builder)
        {
            var upgrade = builder.Object("UpgradeView", null, false, true);
            var t = upgrade.transform;
            builder.Add<UpgradeView>(upgrade, view =>
            {
                SceneBuilder.Set(view, "weaponsPlace", builder.Object("Weapons", t, true, true).transform);
                var item = builder.Prefab("WeaponItem", true);
                SceneBuilder.Set(view, "weaponItemPrefab", builder.Add<WeaponUIItem>(item, weapon =>
                {
                    weapon.IconImage = builder.Add<Image>(item);
                    weapon.PlusIcon = builder.Object("Plus", item.transform, true, true);
                    weapon.EquipedIcon = builder.Object("Equiped", item.transform, true, true);
                    weapon.SelectionIcon = builder.Object("Selected", item.transform, true, true);
                }));
                // Rows are named Upgrade0 to Upgrade4 and each has Name, Level and Selected
                // children.
                SceneBuilder.Set(view, "upgrades", Enumerable.Range(0, 5).Select(i =>
                {
                    var row = builder.Ui<WeaponUpgradeUIHelper>(t, "Upgrade" + i);
                    row.UpgradeName = builder.Ui<Text>(row.transform, "Name");
                    row.UpgradeValue = builder.Ui<Text>(row.transform, "Level");
                    row.SelectionImage = builder.Ui<Image>(row.transform, "Selected");
                    return row;
                }).ToArray());
                // One stat row per WeaponStatType value, named after the value's text and tagged
                // with it. Adding an enum value adds a row.
                SceneBuilder.Set(view, "stats", ((WeaponStatType[])Enum.GetValues(typeof(WeaponStatType))).Select(type =>
                {
                    var stat = builder.Ui<WeaponStatUIHelper>(t, type.ToString());
                    stat.Type = type;
                    stat.Value = builder.Add<Text>(stat.gameObject);
                    return stat;
                }).ToArray());
            });
        }

        private static HomeUIController.News News(string header, string text)
        {
            // Each news item gets a new, empty sprite.
            return new HomeUIController.News { Header = header, Text = text, Image = new Sprite() };
        }
    }

    /// <summary>
    /// Opens the home screen once the Menu scene is up.
    /// </summary>
    public class HomeOpener : MonoBehaviour
    {
        /// <summary>
        /// Filled by the scene context's resolve, which GameStart runs before activating the scene.
        /// </summary>
        [Inject] private IHomeView homeView;

        private void Start()
        {
            // Start runs only after activation, so the injected view is already set when Open is
            // called.
            homeView.Open();
        }
    }
}
