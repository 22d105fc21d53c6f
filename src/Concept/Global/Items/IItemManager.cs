/*
 * Looks up the ItemConfig, with its icon, for a goods type.
 */
using Brarorix.Concept.Global.Goods;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.Items
{
    public interface IItemManager : IBean
    {
        ItemConfig GetItemConfig(GoodsType type);
    }
}
