namespace Brarorix.Concept.Round.Boss
{
    /// <summary>
    /// Told by a boss when it dies and when it finishes a counted run of actions.
    /// </summary>
    public interface IBossFinishAction
    {
        void OnBossDie();
        void OnFinishCountedActions();
    }
}
