/*
 * Tells whether a hit landed on the body or the head.
 */
namespace Brarorix.Concept.Round.Swarm
{
	public enum HittableType
	{
		Body,
		Head
	}
}
