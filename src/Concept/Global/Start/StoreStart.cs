namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of the store, the one-time offer, the yes/no dialog and the gun shop.
    /// </summary>
    public static class StoreStart
    {
        public static void BuildMenu(SceneBuilder builder)
        {
        }
    }
}
