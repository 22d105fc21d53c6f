/*
 * Empty MonoBehaviour that declares IAchivementsManager and adds no members.
 */
using UnityEngine;

namespace Brarorix.Concept.Global.Achivements
{
    public class AchivementsManager : MonoBehaviour, IAchivementsManager
    {

    }
}
