namespace Brarorix.Concept.Round.Boss
{
    /// <summary>
    /// The ids that StartActionByID takes for a PencilBoss.
    /// </summary>
    public enum PencilBossActionTypes
    {
        None = 0,
        AOE = 1,
        SummonMinions = 2
    }
}
