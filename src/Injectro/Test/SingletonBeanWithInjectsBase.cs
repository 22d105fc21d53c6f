/*
 * A MonoBehaviour bean base whose virtual DoWork returns a placeholder until it is overridden.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Injectro.Test
{
    public class SingletonBeanWithInjectsBase : MonoBehaviour, IBean
    {
        public virtual string DoWork()
        {
            return "To be overriden";
        }
    }
}
