using UnityEngine;

namespace Brarorix.Concept.Round.Environment
{
    // Container with all environments objects in location
    public class LocationContent : MonoBehaviour
    {
        /// <summary>
        /// Array index becomes each object's ObjectID when the environment manager sets up.
        /// </summary>
        public BaseEnvironmentObject[] EnvironmentObjects;
    }
}
