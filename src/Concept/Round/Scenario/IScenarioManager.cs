using System.Collections.Generic;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Scenario
{
    public interface IScenarioManager : IBean
    {
        /// <summary>
        /// The names of the mobs that the round's scenario spawns.
        /// </summary>
        List<string> GetScenarioEnemies();

        Vector3 GetEnemyTargetPosition();

        /// <summary>
        /// Hands each gameplay event on to every listener of the round.
        /// </summary>
        IGameplayEvents GetEventsProcessor();
    }
}
