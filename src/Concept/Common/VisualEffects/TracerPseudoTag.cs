/*
 * Empty marker component; the VFX test counts tracer instances by this type.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    public class TracerPseudoTag : MonoBehaviour
    {

    }
}
