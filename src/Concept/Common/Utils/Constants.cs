/*
 * Ticks per second for 100-nanosecond DateTime ticks: 3 s is 30,000,000.
 */
namespace Brarorix.Concept.Common.Utils
{
    public static class Constants
    {
        public const int SecondsToTicks = 10000000;
    }
}
