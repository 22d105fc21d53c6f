using System;
using Brarorix.Concept.Common;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Global.MainThread
{
    public interface IMainThreadExecutor : IBean
    {
        /// <summary>
        /// Queues action to run on the main thread; it may be called from any thread.
        /// </summary>
        void Run(Action action, EventContextType contextType = EventContextType.Scene);
    }
}
