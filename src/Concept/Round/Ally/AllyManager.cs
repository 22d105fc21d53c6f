/*
 * Holds no state or logic; it only implements IAllyManager.
 */
namespace Brarorix.Concept.Round.Ally
{
    using UnityEngine;

    public class AllyManager : MonoBehaviour, IAllyManager
    {
    }
}
