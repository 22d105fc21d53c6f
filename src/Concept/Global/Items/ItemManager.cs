using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.Items
{
    [Singleton]
    public class ItemManager : MonoBehaviour, IItemManager
    {
        [SerializeField] private ItemConfig[] items;

        /// <summary>
        /// Null for a goods type with no item.
        /// </summary>
        public ItemConfig GetItemConfig(GoodsType type)
        {
            return items.FirstOrDefault(i => i.Type == type);
        }
    }
}
