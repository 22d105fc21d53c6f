using System;
using UnityEngine;

namespace Brarorix.Concept.Global
{
    /// <summary>
    /// Calls its callback once each period of fixed-update time. The owner calls
    /// ProceedOnFixedUpdate from its FixedUpdate; a period of zero or less calls it every time.
    /// </summary>
    public class SlowUpdateProc
    {
        private readonly Action callback;
        private readonly float periodSeconds;
        private float elapsed;

        public SlowUpdateProc(Action callback, float periodSeconds)
        {
            this.callback = callback;
            this.periodSeconds = periodSeconds;
        }

        public void ProceedOnFixedUpdate()
        {
            elapsed += Time.fixedDeltaTime;
            // The small tolerance keeps float sums such as 50 x 0.02 from missing the period by a step.
            if (elapsed + 0.0001f < periodSeconds)
            {
                return;
            }

            // What is left over counts toward the next period; never more than one call a step.
            elapsed -= periodSeconds;
            if (elapsed < 0f || elapsed >= periodSeconds)
            {
                elapsed = 0f;
            }

            callback();
        }
    }
}
