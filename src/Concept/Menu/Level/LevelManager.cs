/*
 * Loads the saved experience once injection resolves and saves the new total on every gain, so
 * AddExp relies on PostResolved having run.
 */
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Menu.Level
{
    /// <summary>
    /// The player's experience, saved on each gain; every ExpPerLevel points make a level.
    /// </summary>
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class LevelManager : MonoBehaviour, ILevelManager, IPostResolved
    {
        private const string ExpKey = "PlayerExpKey";
        private const int ExpPerLevel = 100;

        [Inject] private IPreferenceManager preferenceManager;

        public int Exp { get; private set; }

        public int Level
        {
            // Integer division: 0 to 99 exp is level 1, 100 is level 2 and 250 is level 3.
            get { return 1 + Exp / ExpPerLevel; }
        }

        public void PostResolved()
        {
            Exp = preferenceManager.LoadValue(ExpKey, 0);
        }

        public void AddExp(int exp)
        {
            Exp += exp;
            preferenceManager.SaveValue(ExpKey, Exp);
        }
    }
}
