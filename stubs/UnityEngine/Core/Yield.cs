// Part of the plain stand-in of the Unity engine: the coroutine yield instructions (they hold nothing;
// nothing drives coroutines here) and UnityEngine.TestTools.UnityTestAttribute (a plain marker, not
// NUnit's: the play-mode tests that carry it are built, not run).
using System;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds) { }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}

namespace UnityEngine.TestTools
{
    [AttributeUsage(AttributeTargets.Method)]
    public class UnityTestAttribute : Attribute { }
}
