/*
 * A Unity component implementing IGoogleGamesManager; it adds no members or behavior.
 */
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.GoogleGames
{
    public class GoogleGamesManager : MonoBehaviour, IGoogleGamesManager
    {
    }
}
