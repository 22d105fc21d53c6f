/*
 * Declares a paired Init and DeInit contract with no arguments.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.Pool
{
    public interface IInitable
    {
        void Init();
        void DeInit();
    }
}
