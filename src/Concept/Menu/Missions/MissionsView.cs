/*
 * Draws the missions map screen and relays its clicks to the missions controller. InitLines takes
 * one pooled item per mission line, pins it to the line's normalized map position and records it
 * in two mirrored dictionaries. With these, the controller can reach items by line, and item
 * clicks can be mapped back to lines. The controller then drives the Repaint, Set and Update
 * methods; every line-keyed method needs the line to have gone through InitLines first, or the
 * dictionary lookup throws. Close runs DeInit, which returns the items to the pool and empties
 * both dictionaries for the next InitLines.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.BaseUIClasses.CustomizableUI;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Localization;
using Brarorix.Concept.Menu.BackButton;
using Brarorix.Concept.Menu.DailyTasks;
using Brarorix.Concept.Menu.GunShop;
using Brarorix.Concept.Menu.IAP;
using Brarorix.Concept.Menu.Upgrade;
using Brarorix.Concept.Menu.Loadout;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Missions
{
    public class MissionsView : BaseView, IMissionsView
    {
        public Text MissionsCountInLineText;
        public Button PrevMissionButton;
        public Button NextMissionButton;

        public Text MissionPowerText;

        // For Weapon_1 Slot
        public RectTransform Weapon1InfoPanel;
        public Image Weapon1Icon;
        public Text Weapon1PowerText;
        public Button Weapon1UpgradeButton;

        // For Weapon_2 Slot
        public RectTransform Weapon2InfoPanel;
        public Image Weapon2Icon;
        public Text Weapon2PowerText;
        public Button Weapon2UpgradeButton;

        public Text MissionDescriptionText;

        public Image[] EnergyBarImages;
        public Image[] StarsBarImages;
        public Text RewardText;
        
        public Button StartButton;
        public Text StartTimerText;
        public RectTransform LinesPlace;
        public Animator DailyTasksButtonAnimator;

        /// <summary>
        /// Used as the pool key in InitLines; each line gets its own pooled instance of this
        /// prefab.
        /// </summary>
        [Space] public MissionsLineUIItem LineItemPrefab;

        /// <summary>
        /// Weapon power text takes this color when enoughPower is true and
        /// WeaponNotEnoughPowerColor when it is false.
        /// </summary>
        public PaletteColor WeaponEnoughPowerColor;
        public PaletteColor WeaponNotEnoughPowerColor;

        public Button GemsForVideoButton;

        /// <summary>
        /// Localization key shown on a line item when UpdateDownloadStatus gets no progress value.
        /// </summary>
        private static string DownloadMessageKey = "PRESS TO DOWNLOAD";

        [Inject] private IMissionsUIController controller;
        [Inject] private IPoolManager poolManager;
        [Inject] private ILocalizationManager localizationManager;
        [Inject] private ILoadoutView loadoutView;
        [Inject] private IBackButtonManager backButtonManager;
        [Inject] private IGunShopUIController gunShopUIController;
        [Inject] private IDailyTasksView dailyTasksView;
        [Inject] private IUpgradeView upgradeView;
        [Inject] private IIAPView iapView;
        [Inject] private IAdsManager adsManager;

        /// <summary>
        /// The item-to-line and line-to-item maps are filled in the same loop step in InitLines and
        /// cleared together in DeInit, so they hold the same pairs in opposite directions.
        /// </summary>
        private readonly Dictionary<MissionsLineUIItem, MissionsLine> itemUIToLine =
            new Dictionary<MissionsLineUIItem, MissionsLine>();

        private readonly Dictionary<MissionsLine, MissionsLineUIItem> lineToItemUI =
            new Dictionary<MissionsLine, MissionsLineUIItem>();

        /// <summary>
        /// Item currently drawn as selected; RepaintSelectedLine unselects it before selecting
        /// another.
        /// </summary>
        private MissionsLineUIItem selectedUIItem;
        private MissionsLine displayedMissionsLine;

        public override void Open()
        {
            base.Open();
            // The back button on this screen leads to the loadout view.
            backButtonManager.SetBackPanel(loadoutView);
            // Ad readiness is read once when the screen opens, so the button reflects readiness at
            // that moment only.
            GemsForVideoButton.interactable = adsManager.IsRewardReady();
        }

        public override void Close()
        {
            base.Close();
            // Pooled line items are released on every close, so the next opening must call
            // InitLines again.
            DeInit();
        }

        public override IUIController GetCurrentController()
        {
            return controller;
        }

        public override ViewType GetViewType()
        {
            return ViewType.Content;
        }

        /// <summary>
        /// Each line may appear only once per open and close cycle. Dictionary.Add throws
        /// ArgumentException on a repeated line, including a line already added by an earlier
        /// InitLines with no Close in between.
        /// </summary>
        public void InitLines(MissionsLine[] lines)
        {
            foreach (var line in lines)
            {
                var lineUIItem = poolManager.GetFromPool<MissionsLineUIItem>(LineItemPrefab);

                // Scale and position are reset after reparenting, so the item does not carry over
                // values from a previous parent or use.
                lineUIItem.transform.SetParent(LinesPlace);
                lineUIItem.transform.localScale = Vector3.one;
                lineUIItem.transform.localPosition = Vector3.zero;

                var itemRectTransform = (RectTransform) lineUIItem.transform;
                // Both anchors sit on the same normalized point and the anchored position is zero,
                // so the item's pivot lands on that spot of LinesPlace. For example, (0.5, 0.25)
                // puts it halfway across and a quarter of the way up.
                itemRectTransform.anchorMin = line.NormalizedPositionOnMap;
                itemRectTransform.anchorMax = line.NormalizedPositionOnMap;
                itemRectTransform.anchoredPosition = Vector2.zero;

                // Passing this view lets the item call back ItemClicked and ItemDownloadClicked.
                lineUIItem.Init(this, line.LineName, line.LineIcon, line.DefaultLineColors);

                itemUIToLine.Add(lineUIItem, line);
                lineToItemUI.Add(line, lineUIItem);
            }
        }

        public void RepaintSelectedLine(MissionsLine line)
        {
            if (selectedUIItem != null)
            {
                selectedUIItem.UnSelectItem();
            }

            // Throws KeyNotFoundException if the line was not passed to InitLines.
            var item = lineToItemUI[line];
            item.SelectItem(line.SelectedLineColors);
            selectedUIItem = item;
        }

        public void RepaintInfoPanel(MissionsLine line, int missionIndex, bool reduceReward)
        {
            var mission = line.Rounds[missionIndex];

            // One-based counter; for example, index 2 in a line of 5 rounds shows "3/5".
            MissionsCountInLineText.text = (missionIndex + 1) + "/" + line.Rounds.Length;


            MissionDescriptionText.text = localizationManager.Translate(mission.DescriptionKey);
            MissionPowerText.text = mission.PowerNeed.ToString();

            var reward = mission.Reward;
            // Reduced reward is a tenth, using integer division, e.g. 95 becomes 9.
            if (reduceReward)
            {
                reward = reward / 10;
            }

            RewardText.text = reward.ToString();

            RepaintEnergyBar(mission.EnergyCost);
            RepaintDifficultStarsBar(mission.Difficult);
        }

        /// <summary>
        /// Variant with explicit reward and power: the counter is blanked, and both floats are cast
        /// to int, which truncates toward zero, so 12.9 shows "12".
        /// </summary>
        public void RepaintInfoPanel(MissionsLine line, int missionIndex, float reward, float power)
        {
            var mission = line.Rounds[missionIndex];

            MissionsCountInLineText.text = string.Empty;

            MissionDescriptionText.text = localizationManager.Translate(mission.DescriptionKey);
            MissionPowerText.text = ((int)power).ToString();
            RewardText.text = ((int) reward).ToString();
            RepaintEnergyBar(mission.EnergyCost);
            RepaintDifficultStarsBar(mission.Difficult);
        }

        public void RepaintWeapon1Info(bool infoStatus, Sprite weaponIcon, int power, bool enoughPower,
            bool hideUpgrade = false)
        {
            Weapon1InfoPanel.gameObject.SetActive(infoStatus);
            Weapon1Icon.sprite = weaponIcon;
            Weapon1PowerText.text = power.ToString();
            // The not-enough color is used whenever enoughPower is false, whatever the power
            // value.
            Weapon1PowerText.color = !enoughPower ? WeaponNotEnoughPowerColor.Color : WeaponEnoughPowerColor.Color;
            // The upgrade button is shown by default; hideUpgrade removes it while the panel
            // itself can stay visible.
            Weapon1UpgradeButton.gameObject.SetActive(!hideUpgrade);
        }

        public void RepaintWeapon2Info(bool infoStatus, Sprite weaponIcon, int power, bool enoughPower,
            bool hideUpgrade = false)
        {
            Weapon2InfoPanel.gameObject.SetActive(infoStatus);
            Weapon2Icon.sprite = weaponIcon;
            Weapon2PowerText.text = power.ToString();
            Weapon2PowerText.color = !enoughPower ? WeaponNotEnoughPowerColor.Color : WeaponEnoughPowerColor.Color;
            Weapon2UpgradeButton.gameObject.SetActive(!hideUpgrade);
        }

        public void UpdateDownloadStatus(MissionsLine line, bool needDownload, float progress = -1f)
        {
            MissionsLineUIItem item = lineToItemUI[line];

            item.SetNeedDownload(needDownload);

            string downloadText;
            // -1 is the no-progress sentinel and is compared exactly, so any other value, even
            // another negative one, is shown as a percentage.
            if (progress == -1f)
            {
                downloadText = localizationManager.Translate(DownloadMessageKey);
            }
            else
            {
                // Progress is a fraction: 0.5 becomes 50, rounded to two decimals, and then "50%".
                downloadText = (System.Math.Round(100 * progress, 2)) + "%";
            }

            item.SetDownloadText(downloadText);
        }

        public void RepaintLineProgressSlider(MissionsLine line, int lastPassedMissionIndex)
        {
            var item = lineToItemUI[line];

            // Support lines show no progress bar at all.
            if (line.LineType == MissionsLineType.Support)
            {
                item.HideProgressBar();
                return;
            }

            // The index is zero-based, so after passing index 2 of a 5-round line the item shows 3
            // of 5.
            var progressValue = lastPassedMissionIndex + 1;
            item.SetLineProgress(progressValue, line.Rounds.Length);
        }

        public void SetHighlightDailyTasksButton(bool isHighlighted)
        {
            DailyTasksButtonAnimator.SetBool("Animated", isHighlighted);
        }

        public void SetHighlightLineStatus(MissionsLine line, bool status)
        {
            MissionsLineUIItem item = lineToItemUI[line];
            item.SetHighlightItem(status);
        }

        public void SetPrevMissionButtonStatus(bool status)
        {
            PrevMissionButton.gameObject.SetActive(status);
        }

        public void SetNextMissionButtonStatus(bool status)
        {
            NextMissionButton.gameObject.SetActive(status);
        }

        public void UpdateStartTimer(int timerValue, bool showTimer = false)
        {
            // Visibility is set apart from the text, so the text is still updated while hidden.
            StartTimerText.gameObject.SetActive(showTimer);

            // timerValue is an int, so the Epsilon test amounts to zero or below, which shows the
            // translated available label. Otherwise seconds become hh:mm:ss: 3725 gives 1 hour,
            // 125 / 60 = 2 minutes and 5 seconds, "01:02:05". Hours do not wrap, so 100 or more
            // hours print three digits.
            StartTimerText.text = timerValue <= Mathf.Epsilon
                ? localizationManager.Translate("AVAILABLE!")
                : string.Format("{0:00}:{1:00}:{2:00}",
                    timerValue / 3600, /*hrs*/
                    (timerValue % 3600) / 60, /*min*/
                    (timerValue % 3600) % 60 /*sec*/);
        }

        public void SetStartButtonStatus(bool status)
        {
            StartButton.interactable = status;
        }

        /// <summary>
        /// Called back by a line item and mapped to its line through itemUIToLine, which throws if
        /// the item was never registered.
        /// </summary>
        public void ItemClicked(MissionsLineUIItem item)
        {
            var line = itemUIToLine[item];
            controller.MissionsLineClicked(line);
        }

        public void ItemDownloadClicked(MissionsLineUIItem item)
        {
            var line = itemUIToLine[item];
            controller.LineDownloadClicked(line);
        }

        #region Click Callbacks

        public void NextMissionClick()
        {
            controller.ChangeMission(true);
        }

        public void PreviousMissionClick()
        {
            controller.ChangeMission(false);
        }

        /// <summary>
        /// Equipped slot 0 belongs to the Weapon1 panel and slot 1 to the Weapon2 panel.
        /// </summary>
        public void UpgradeWeapon1Click()
        {
            upgradeView.OpenOnEquipedSlot(0);
        }


        public void UpgradeWeapon2Click()
        {
            upgradeView.OpenOnEquipedSlot(1);
        }

        public void StartButtonClick()
        {
            controller.StartClicked();
        }

        public void FreeGemsForVideoClick()
        {
            controller.FreeGemsForVideoClick();
        }

        public void DailyTaskClick()
        {
            dailyTasksView.Open();
        }

        public void RewardClick()
        {
        }

        public void FreeGemsForShareClick()
        {
            iapView.Open(Global.IAPManager.IAPViewTab.Gems);
        }

        public void EquipItemsClick()
        {
            loadoutView.Open();
        }

        public void TutorialShopButtonClick()
        {
            controller.TutorialShopClicked();
        }

        #endregion
        /// <summary>
        /// Shows the first energyCost images and hides the rest. For example, a cost of 3 with 5
        /// images turns on indices 0 to 2; a cost of zero or less hides all, and a cost above the
        /// array length shows all.
        /// </summary>
        private void RepaintEnergyBar(int energyCost)
        {
            for (var i = 0; i < EnergyBarImages.Length; i++)
            {
                var image = EnergyBarImages[i];
                image.gameObject.SetActive(i <= energyCost - 1);
            }
        }

        /// <summary>
        /// Same rule for difficulty: the first difficult star images are shown.
        /// </summary>
        private void RepaintDifficultStarsBar(int difficult)
        {
            for (var i = 0; i < StarsBarImages.Length; i++)
            {
                var image = StarsBarImages[i];
                image.gameObject.SetActive(i <= difficult - 1);
            }
        }

        /// <summary>
        /// Each item runs its own DeInit before going back to the pool. The maps are cleared only
        /// after the loop, because changing a dictionary while enumerating it throws.
        /// </summary>
        private void DeInit()
        {
            foreach (var pair in itemUIToLine)
            {
                pair.Key.DeInit();
                poolManager.ReturnToPool(pair.Key);
            }

            itemUIToLine.Clear();
            lineToItemUI.Clear();
        }
    }
}
