/*
 * Serializable pairing of a goods type with its icon sprite, so Unity can store it as a field.
 */
using System;
using Brarorix.Concept.Global.Goods;
using UnityEngine;

namespace Brarorix.Concept.Global.Items
{
    [Serializable]
    public class ItemConfig
    {
        public GoodsType Type;
        public Sprite Icon;
    }
}
