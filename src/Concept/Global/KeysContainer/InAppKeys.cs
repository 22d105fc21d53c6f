/*
 * Constant key names for purchased in-app items and the expiry of timed ones.
 */
namespace Brarorix.Concept.Global.KeysContainer
{
    public static class InAppKeys
    {
        public const string PurchasedIAPs = "PurchasedIAPs";
        public const string TimedIAPsExpireTime = "TimedIAPsExpireTime";
    }
}
