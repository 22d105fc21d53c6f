using System;
using UnityEngine;

namespace Brarorix.Concept.Global.TimeManager
{
    /// <summary>
    /// The machine's local time.
    /// </summary>
    public class LocalTimeManager : MonoBehaviour, ITimeManager
    {
        public DateTime GetCurrentDateTime()
        {
            return DateTime.Now;
        }
    }
}
