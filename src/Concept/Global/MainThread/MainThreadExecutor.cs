/*
 * Collects actions from any thread under a lock and runs them on Unity's main thread in the next
 * Update, in the order they were queued. On each scene unload it drops queued actions tagged with
 * the scene context, so only global ones survive a scene change.
 */
using System;
using System.Collections.Generic;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Global.MainThread
{
    /// <summary>
    /// Runs the queued actions on the next Update. Scene actions still queued when a scene load
    /// starts are dropped.
    /// </summary>
    public class MainThreadExecutor : MonoBehaviour, IMainThreadExecutor, IPostResolved
    {
        [Inject] private ILoadSceneManager loadSceneManager;

        private readonly List<KeyValuePair<Action, EventContextType>> queue = new List<KeyValuePair<Action, EventContextType>>();

        public void PostResolved()
        {
            // Registered with the global context, so the load scene manager's drop of scene
            // listeners after an unload does not remove this one.
            loadSceneManager.AddListener(new SceneUnloadEvent(), OnSceneUnload, EventContextType.Global);
        }

        public void Run(Action action, EventContextType contextType = EventContextType.Scene)
        {
            lock (queue)
            {
                queue.Add(new KeyValuePair<Action, EventContextType>(action, contextType));
            }
        }

        private void Update()
        {
            KeyValuePair<Action, EventContextType>[] actions;
            lock (queue)
            {
                // The copy is taken and the queue cleared under the lock, so the lock is never
                // held while actions run. Actions queued while these run wait for the next frame.
                actions = queue.ToArray();
                queue.Clear();
            }

            foreach (var action in actions)
            {
                try
                {
                    action.Key();
                }
                catch (Exception e)
                {
                    // A throwing action is logged, and the rest of the batch still runs.
                    Debug.LogException(e);
                }
            }
        }

        private void OnSceneUnload(SceneEvent sceneEvent)
        {
            lock (queue)
            {
                queue.RemoveAll(action => action.Value == EventContextType.Scene);
            }
        }
    }
}
