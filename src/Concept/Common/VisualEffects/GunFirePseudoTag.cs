/*
 * Empty marker component; the VFX test counts gun-fire effect instances by this type.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    public class GunFirePseudoTag : MonoBehaviour
    {

    }
}
