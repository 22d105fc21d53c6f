using Brarorix.Concept.Common;

namespace Brarorix.Concept.Global.Goods
{
    /// <summary>
    /// Raised when a goods value changes: which goods and its new value.
    /// </summary>
    public class GoodsEventBase : BaseEvent
    {
        public GoodsType GoodsType;
        public object Value;
    }
}
