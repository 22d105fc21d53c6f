namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Display positions for banner ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the ad at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Positions the ad at the bottom of the screen.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Positions the ad at the top left corner of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Positions the ad at the top right corner of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Positions the ad at the bottom left corner of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Positions the ad at the bottom right corner of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Placed horizontally at the center of the screen. To be used along with 
        /// SetPosition method of BannerView.
        /// </summary>
        Center = 6
    }

    /// <summary>
    /// Gender values to be used with AdRequest.Builder.setGender().
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if members are reordered.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }

    /// <summary>
    /// Native Ad Template types enum.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, and its value 0 is also default(NativeAdType).
        /// </summary>
        CustomTemplate = 0
    }
}
