namespace Brarorix.Concept.Global.Start
{
    /// <summary>
    /// The objects and data of analytics, ads and the privacy-policy consent.
    /// </summary>
    public static class AnalyticsAdsStart
    {
        public static void BuildInit(SceneBuilder builder)
        {
        }
    }
}
