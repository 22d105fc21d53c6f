/*
 * Names the behaviour kinds of mobs: base monster or trooper.
 */
namespace Brarorix.Concept.Global.MobsData
{
    public enum MobBehaviourType
    {
        BaseMonster,
        Trooper
    }
}
