/*
 * An empty attribute class with no AttributeUsage, so it can be applied anywhere.
 */
using System;

namespace Brarorix.Injectro.Test.Hack
{
    public class UnityTestAttribute : Attribute
    {
    }
}
