using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Asset values are looked up by key. GetAvailableAssetNames returns the keys this ad holds.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        // Returns the ID of a CustomNativeTemplateAd.
        string GetTemplateId();

        // Returns the value associated with the asset key in a
        // custom native ad as a byte[].
        byte[] GetImageByteArray(string key);

        // Returns a C# List of all the available asset names in a
        // custom native ad.
        List<string> GetAvailableAssetNames();

        // Returns the value associated with the asset key in a
        // custom native ad as a string.
        string GetText(string key);

        // Indicates that a click on the CustomNativeTemplateAd with the given assetName should be recorded.
        void PerformClick(string assetName);

        // Indicates that an impression has been recorded for a CustomNativeTemplateAd.
        void RecordImpression();
    }
}
