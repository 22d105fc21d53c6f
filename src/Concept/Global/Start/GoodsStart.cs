namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of goods, weapons, items and in-app purchases.
    /// </summary>
    public static class GoodsStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }
    }
}
