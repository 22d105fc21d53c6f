// Plain stand-in of the Firebase Unity SDK (Firebase): FirebaseApp's dependency check and DependencyStatus.
using System.Threading.Tasks;

namespace Firebase
{
    /// <summary>
    /// Result of Firebase's check of the services it needs on the device.
    /// </summary>
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    /// <summary>
    /// The Firebase app. Its dependencies are always reported available.
    /// </summary>
    public sealed class FirebaseApp
    {
        private FirebaseApp()
        {
        }

        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }

        /// <summary>
        /// Nothing to fix: an already completed task whose result is Available. A continuation
        /// added to it runs on a thread-pool thread.
        /// </summary>
        public static Task<DependencyStatus> FixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
