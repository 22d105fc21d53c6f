/*
 * Bean interface giving the current date and time, used for daily reward timing.
 */
using System;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.TimeManager
{
    public interface ITimeManager : IBean
    {
        DateTime GetCurrentDateTime();
    }
}
