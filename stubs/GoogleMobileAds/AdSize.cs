// Plain stand-in of the AdMob SDK (GoogleMobileAds.Api): AdSize (only the smart banner size).
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner size. Only the smart banner (full screen width) is used by the game.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");

        private readonly string name;

        private AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
