/*
 * Builds the menu scene's store objects: the IAP and gun shop controllers, the model preview
 * manager, then the IAP store popup, a yes/no dialog, a one-time offer view and a gun shop view.
 * Each view's private fields are filled by name with SceneBuilder.Set inside its Add callback, and
 * child Text elements come from builder.Ui under the view's own transform. BuildStore wires the
 * IAPView to an item prefab and two reward-ad tiles, and BuildItem and BuildAdsItem return the
 * component they create so the caller can assign it.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.IAPManager;
using Brarorix.Concept.Global.ModelPreview;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.IAP;
using Brarorix.Concept.Menu.OneTimeOffer;
using Brarorix.Concept.Menu.YesOrNoDialog;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the store, the one-time offer, the yes/no dialog and the gun shop.
    /// </summary>
    public static class StoreStart
    {
        public static void BuildMenu(SceneBuilder builder)
        {
            // The controllers sit on plain objects of their own, apart from the views they serve.
            builder.Add<IAPUIController>(builder.Object("IAPUIController"));
            builder.Add<GunShopUIController>(builder.Object("GunShopUIController"));
            builder.Add<ModelPreviewManager>(builder.Object("ModelPreview"));
            BuildStore(builder);

            // The dialog's four texts are created as children of the dialog and assigned to its
            // header, message and two button fields.
            var dialog = builder.Object("YesOrNoPopupView", null, false, true);
            builder.Add<YesOrNoPopupView>(dialog, view =>
            {
                SceneBuilder.Set(view, "headerText", builder.Ui<Text>(dialog.transform, "Header"));
                SceneBuilder.Set(view, "mainText", builder.Ui<Text>(dialog.transform, "Message"));
                SceneBuilder.Set(view, "firstButtonText", builder.Ui<Text>(dialog.transform, "FirstButton"));
                SceneBuilder.Set(view, "secondButtonText", builder.Ui<Text>(dialog.transform, "SecondButton"));
            });

            var offer = builder.Object("OneTimeOfferView", null, false, true);
            builder.Add<OneTimeOfferView>(offer, view =>
            {
                // The preview area is its own child object, and its transform goes into the view's
                // gunPreviewRect field.
                SceneBuilder.Set(view, "gunPreviewRect", builder.Object("Preview", offer.transform, true, true).transform);
                SceneBuilder.Set(view, "oldPriceText", builder.Ui<Text>(offer.transform, "OldPrice"));
                SceneBuilder.Set(view, "newPriceText", builder.Ui<Text>(offer.transform, "NewPrice"));
                SceneBuilder.Set(view, "discountText", builder.Ui<Text>(offer.transform, "Discount"));
                SceneBuilder.Set(view, "powerText", builder.Ui<Text>(offer.transform, "Power"));
            });

            var gunShop = builder.Object("GunShopView", null, false, true);
            builder.Add<GunShopView>(gunShop, view =>
            {
                SceneBuilder.Set(view, "gunPreviewRect", builder.Object("Preview", gunShop.transform, true, true).transform);
                SceneBuilder.Set(view, "priceText", builder.Ui<Text>(gunShop.transform, "Price"));
                SceneBuilder.Set(view, "powerText", builder.Ui<Text>(gunShop.transform, "Power"));
            });
        }

        /// <summary>
        /// The store popup; its ad tiles give 200 credits or 5 gems. The colour packs are blank.
        /// </summary>
        private static void BuildStore(SceneBuilder builder)
        {
            var store = builder.Object("IAPView", null, false, true);
            var t = store.transform;
            // Set returns the object it fills, so pack is a ColorsPack whose colors array is
            // empty.
            var pack = SceneBuilder.Set(ScriptableObject.CreateInstance<ColorsPack>(), "colors", new RelatedColor[0]);
            var items = builder.Object("Items", t, true, true);
            builder.Add<IAPView>(store, view =>
            {
                SceneBuilder.Set(view, "InAppItemsPlace", items.transform);
                SceneBuilder.Set(view, "scrollRect", builder.Add<ScrollRect>(items));
                // BuildItem runs inside this callback, so the item prefab is created only when the
                // IAPView is added.
                SceneBuilder.Set(view, "iapItemPrefab", BuildItem(builder));
                // All five colour-pack fields share the one pack.
                foreach (var field in new[] { "GreenSpecialOfferColorsPack", "BlueSpecialOfferColorsPack", "YellowSpecialOfferColorsPack", "SelectedButtonColorPack", "DeselectedButtonColorPack" })
                    SceneBuilder.Set(view, field, pack);
                SceneBuilder.Set(view, "CreditsButton", builder.Ui<CustomizableElement>(t, "CreditsTab"));
                SceneBuilder.Set(view, "GemsButton", builder.Ui<CustomizableElement>(t, "GemsTab"));
                SceneBuilder.Set(view, "PackagesButton", builder.Ui<CustomizableElement>(t, "PackagesTab"));
                SceneBuilder.Set(view, "CreditsAdsItem", BuildAdsItem(builder, t, "CreditsAds", GoodsType.Money, 200));
                SceneBuilder.Set(view, "GemsAdsItem", BuildAdsItem(builder, t, "GemsAds", GoodsType.Crystalls, 5));
            });
        }

        private static IAPItem BuildItem(SceneBuilder builder)
        {
            var prefab = builder.Prefab("IAPItem", true);
            var t = prefab.transform;
            return builder.Add<IAPItem>(prefab, item =>
            {
                // The item's Image sits on the prefab root, not on a child.
                item.InAppImageComponent = builder.Add<Image>(prefab);
                item.RecommendObject = builder.Object("Recommended", t, true, true);
                item.SpecialOfferCustomizableElement = builder.Ui<CustomizableElement>(t, "SpecialOffer");
                // The special-offer text goes on the same object as the CustomizableElement
                // assigned one line above, so that line must run first.
                item.SpecialOfferTextComponent = builder.Add<Text>(item.SpecialOfferCustomizableElement.gameObject);
                item.TimerComponent = builder.Ui<Text>(t, "Timer");
                item.PricePanel = builder.Object("PricePanel", t, true, true);
                item.PriceComponent = builder.Ui<Text>(item.PricePanel.transform, "Price");
                item.FreePanel = builder.Object("Free", t, true, true);
                item.ActiveBackgroundPanel = builder.Object("Active", t, true, true);
                item.DisactiveBackgroundPanel = builder.Object("Inactive", t, false, true);
            });
        }

        private static RewardAdsItem BuildAdsItem(SceneBuilder builder, Transform parent, string name, GoodsType rewardType, int count)
        {
            var tile = builder.Object(name, parent, true, true);
            return builder.Add<RewardAdsItem>(tile, item =>
            {
                // The tile holds a single reward, with its count carried in RewardCountOrId.
                item.Rewards = new List<IAPReward> { new IAPReward { RewardType = rewardType, RewardCountOrId = count } };
                item.TimerComponent = builder.Ui<Text>(tile.transform, "Timer");
                item.ActiveBackgroundPanel = builder.Object("Active", tile.transform, true, true);
                item.DisactiveBackgroundPanel = builder.Object("Inactive", tile.transform, true, true);
                item.FreePanel = builder.Object("Free", tile.transform, true, true);
            });
        }
    }
}
