/*
 * InitGoodsItem takes the preference manager from the context and loads the saved value, or
 * StandardValue when nothing is saved. SetItemValue changes only the value in memory;
 * SaveGoodsItem writes it back and so needs InitGoodsItem to have run first. The key is "Goods"
 * followed by the type's name, for example GoodsMoney.
 */
using System;
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Goods
{
    /// <summary>
    /// One goods item, kept through IPreferenceManager under "Goods" and its type. Its value is
    /// replaced as a whole; only counted goods change by an amount.
    /// </summary>
    public class GoodsItem<T> : IGoodsItem<T>
    {
        private readonly GoodsType type;
        private IPreferenceManager preferenceManager;
        private T value;

        /// <summary>
        /// Goods that are not counted keep default values for their minimum and maximum.
        /// </summary>
        public GoodsItem(GoodsType type, T standardValue, T minValue = default(T), T maxValue = default(T))
        {
            this.type = type;
            StandardValue = standardValue;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public T MaxValue { get; private set; }
        public T MinValue { get; private set; }
        public T StandardValue { get; private set; }

        private string Key
        {
            get { return "Goods" + type; }
        }

        public GoodsType GetItemType()
        {
            return type;
        }

        public void InitGoodsItem(InjectroContext context)
        {
            preferenceManager = context.GetBean<IPreferenceManager>();
            value = preferenceManager.LoadValue(Key, StandardValue);
        }

        public void SaveGoodsItem()
        {
            preferenceManager.SaveValue(Key, value);
        }

        public T GetItemValue()
        {
            return value;
        }

        public virtual void SetItemValue(T newValue)
        {
            value = newValue;
        }

        public virtual void ChangeItemValue(T amount)
        {
            // Changing by an amount works only through an override, as in CountedGoodsItem.
            throw new InvalidOperationException(type + " is not counted");
        }

        public GoodsEventBase GetGoodsItemEvent()
        {
            return new GoodsEventBase {GoodsType = type, Value = value};
        }
    }

    /// <summary>
    /// Counted goods: the value stays between 0 and the maximum.
    /// </summary>
    public class CountedGoodsItem : GoodsItem<int>
    {
        public CountedGoodsItem(GoodsType type, int standardValue, int maxValue) : base(type, standardValue, 0, maxValue)
        {
        }

        public override void SetItemValue(int newValue)
        {
            // With a maximum of 99, a value of 98 changed by 5 becomes 99, and any value below 0
            // becomes 0.
            base.SetItemValue(Mathf.Clamp(newValue, MinValue, MaxValue));
        }

        public override void ChangeItemValue(int amount)
        {
            // Goes through SetItemValue, so the result is clamped as well.
            SetItemValue(GetItemValue() + amount);
        }
    }
}
