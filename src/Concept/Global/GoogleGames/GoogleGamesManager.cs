using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.GoogleGames
{
    public class GoogleGamesManager : MonoBehaviour, IGoogleGamesManager
    {
    }
}
