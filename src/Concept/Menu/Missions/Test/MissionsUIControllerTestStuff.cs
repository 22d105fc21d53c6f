/*
 * Holds the mission lines assigned in the test scene for controller tests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Menu.Missions.Test
{
    public class MissionsUIControllerTestStuff : MonoBehaviour
    {
        public List<MissionsLine> TestLines;
    }
}
