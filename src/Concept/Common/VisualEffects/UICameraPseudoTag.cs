/*
 * Empty marker; the harness's camera mock finds the UI camera through it.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    public class UICameraPseudoTag : MonoBehaviour
    {

    }
}
