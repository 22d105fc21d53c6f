/*
 * On open, builds one pooled language item per language, in the same order as
 * localizationManager.Languages, and returns the items on close. Repaint reads the auto attack
 * state and the current language back after every click. Because the list keeps that order, an
 * item's list index is also its language index.
 */
using System.Collections.Generic;
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.Localization;
using Brarorix.Injectro.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Brarorix.Concept.Menu.Options
{
    /// <summary>
    /// Options popup: switches auto attack and lists the languages, one LanguageItem each, the
    /// current one marked.
    /// </summary>
    public class OptionsView : BaseView, IOptionsView, ILanguageView
    {
        [Inject] private IOptionsUIController controller;
        [Inject] private ILocalizationManager localizationManager;
        [Inject] private IPoolManager poolManager;

        [SerializeField] private Text autoAttackText;
        [SerializeField] private GameObject autoAttackMark;
        [SerializeField] private RectTransform languagesPlace;
        [SerializeField] private LanguageItem languageItemPrefab;

        /// <summary>
        /// Runs parallel to localizationManager.Languages: item i stands for language i. Open fills
        /// the list and Close empties it.
        /// </summary>
        private readonly List<LanguageItem> languageItems = new List<LanguageItem>();

        public override IUIController GetCurrentController()
        {
            return controller;
        }

        public override ViewType GetViewType()
        {
            return ViewType.PopUp;
        }

        public override void Open()
        {
            base.Open();
            foreach (var language in localizationManager.Languages)
            {
                var item = poolManager.GetFromPool(languageItemPrefab);
                item.transform.SetParent(languagesPlace);
                // Every item gets the font of the prefab's text, not the pooled instance's.
                item.Init(this, language, languageItemPrefab.LanguageNameText.font);
                languageItems.Add(item);
            }
            Repaint();
        }

        public override void Close()
        {
            // Items go back to the pool before base.Close, so a later Open starts from an empty
            // list.
            languageItems.ForEach(item => poolManager.ReturnToPool(item));
            languageItems.Clear();
            base.Close();
        }

        public void AutoAttackClick()
        {
            controller.SwitchAutoAttack();
            Repaint();
        }

        public void LanguageItemClick(LanguageItem item)
        {
            // IndexOf maps the clicked item to its language through the shared order.
            localizationManager.SetLanguage(localizationManager.Languages[languageItems.IndexOf(item)]);
            Repaint();
        }

        private void Repaint()
        {
            // The label is translated again on each repaint, so it follows a language change made
            // just before.
            autoAttackText.text = localizationManager.Translate("AUTO ATTACK");
            autoAttackMark.SetActive(controller.IsAutoAttack());
            for (var i = 0; i < languageItems.Count; i++)
            {
                // Marks each item whose language equals the current one and clears the mark on the
                // rest.
                languageItems[i].SetSelectedItemStatus(localizationManager.Languages[i] == localizationManager.CurrentLanguage);
            }
        }
    }
}
