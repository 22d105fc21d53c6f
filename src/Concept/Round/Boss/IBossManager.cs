namespace Brarorix.Concept.Round.Boss
{
    using Swarm;
    using Injectro.Core;

    public interface IBossManager : IBean, IHitTransmitter
    {
    }
}
