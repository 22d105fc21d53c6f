/*
 * Declares a bean with emit, play and stop calls, each driven by a single VFXParameters value.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    public interface IVFXManager : IBean
    {
        void EmitEffect(VFXParameters parameters);
        void PlayEffect(VFXParameters parameters);
        void StopEffect(VFXParameters parameters);
    }
}
