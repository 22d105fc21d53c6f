namespace Brarorix.Concept.Round.Boss
{
    /// <summary>
    /// The ids that StartActionByID takes for a SimpleBoss.
    /// </summary>
    public enum SimpleBossActionTypes
    {
        None = 0,
        MeleeAttak = 1,
        SummonMinions = 2
    }
}
