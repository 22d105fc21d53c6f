/*
 * Adds nothing to Hittable; only its type tells it apart.
 */
namespace Brarorix.Concept.Round.Boss
{
    using Swarm;

    public class BossHittable : Hittable { }
}
