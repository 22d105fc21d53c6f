using System;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.Scenario
{
    /// <summary>
    /// A part of the round that runs when one of the scenario's waves is cleared: the player's walk
    /// to the next route point, the boss.
    /// </summary>
    public interface IScenarioStage : IBean
    {
        /// <summary>
        /// True when the stage runs now; the scenario then waits for it to call next, which goes on
        /// with the next wave (or the end of the round after the last one).
        /// </summary>
        bool WaveCleared(bool lastWave, Action next);
    }
}
