/*
 * Empty marker component; the VFX test counts UI effect instances by this type.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    public class UIEffectPseudoTag : MonoBehaviour
    {

    }
}
