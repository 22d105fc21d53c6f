/*
 * Wraps Firebase Remote Config. StartLoadRemoteConfig checks Firebase dependencies, installs the
 * given defaults and starts a fetch. The fetch's completion activates the fetched values and runs
 * the stored callback only when the last fetch status is Success. ReadConfig later copies values
 * from Remote Config into the caller's parameter objects according to each parameter's declared
 * type. The callback and the dependency status are the state shared between the start call and the
 * asynchronous continuations.
 */
using Firebase;
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;
using System.Threading.Tasks;

namespace Brarorix.Concept.Global.RemoteConfig
{
    public class FireBaseRemoteConfigLoader
    {
        /// <summary>
        /// Set by StartLoadRemoteConfig and invoked only from FetchComplete on Success; on failure
        /// or pending it is never called.
        /// </summary>
        private Action onRemoteConfigLoaded;

        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
        public void StartLoadRemoteConfig(Dictionary<string, object> defaultValues, Action onLoaded)
        {
            onRemoteConfigLoaded = onLoaded;
            dependencyStatus = FirebaseApp.CheckDependencies();

            if (dependencyStatus != DependencyStatus.Available)
            {
                // Rechecks after the fix attempt. If dependencies are still missing it only logs,
                // and the defaults are not set.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available)
                        InitializeFirebase(defaultValues);
                    else
                        Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                });
            }
            else
            {
                InitializeFirebase(defaultValues);
            }

            // The fetch starts right away in both branches and does not wait for the dependency
            // continuation above.
            FetchData();
        }

        /// <summary>
        /// Changes each RemoteConfigParameter object in place; the dictionary and its keys stay as
        /// they are. A ParameterType with no matching case keeps its previous Value.
        /// </summary>
        public void ReadConfig(ref Dictionary<RemoteConfigParameterName, RemoteConfigParameter> remoteConfigParameters)
        {
            foreach (var parameter in remoteConfigParameters)
            {
                switch (parameter.Value.ParameterType)
                {
                    case RemoteConfigParameterType.String:
                        parameter.Value.Value = FirebaseRemoteConfig.GetValue(parameter.Value.Key).StringValue;
                        break;
                    case RemoteConfigParameterType.Long:
                        parameter.Value.Value = FirebaseRemoteConfig.GetValue(parameter.Value.Key).LongValue;
                        break;
                    case RemoteConfigParameterType.Double:
                        parameter.Value.Value = FirebaseRemoteConfig.GetValue(parameter.Value.Key).DoubleValue;
                        break;
                    case RemoteConfigParameterType.Boolean:
                        parameter.Value.Value = FirebaseRemoteConfig.GetValue(parameter.Value.Key).BooleanValue;
                        break;
                }
            }
        }

        private void InitializeFirebase(Dictionary<string, object> defaultValues)
        {
            FirebaseRemoteConfig.SetDefaults(defaultValues);
        }

        private void FetchData()
        {
            // TimeSpan.Zero sets no cache expiry, so each call asks the server for fresh values,
            // subject to throttling.
            // With the default scheduler FetchComplete may run off Unity's main thread, and
            // onLoaded is invoked on that same thread.
            FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero).ContinueWith(FetchComplete);
        }

        private void FetchComplete(Task fetchTask)
        {
            // These branches only log; whether the callback runs depends on Info.LastFetchStatus
            // below.
            if (fetchTask.IsCanceled)
            {
                Debug.Log("Fetch canceled.");
            }
            else if (fetchTask.IsFaulted)
            {
                Debug.Log("Fetch encountered an error.");
            }
            else if (fetchTask.IsCompleted)
            {
                Debug.Log("Fetch completed successfully!");
            }

            var info = FirebaseRemoteConfig.Info;
            switch (info.LastFetchStatus)
            {
                case LastFetchStatus.Success:
                    // Activating before the callback makes the fetched values visible to GetValue,
                    // so a callback that calls ReadConfig sees them.
                    FirebaseRemoteConfig.ActivateFetched();
                    Debug.Log("Remote data loaded and ready.");

                    onRemoteConfigLoaded?.Invoke();
                    break;
                case LastFetchStatus.Failure:
                    // Failure reasons other than Error and Throttled are not logged.
                    switch (info.LastFetchFailureReason)
                    {
                        case FetchFailureReason.Error:
                            Debug.Log("Fetch failed for unknown reason");
                            break;
                        case FetchFailureReason.Throttled:
                            Debug.Log("Fetch throttled until " + FirebaseRemoteConfig.Info.ThrottledEndTime);
                            break;
                    }
                    break;
                case LastFetchStatus.Pending:
                    Debug.Log("Latest Fetch call still pending.");
                    break;
            }
        }
    }
}
