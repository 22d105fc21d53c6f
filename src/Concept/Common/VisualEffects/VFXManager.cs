/*
 * Routes effect requests, keyed by type string, to the BaseVFX entries configured in the
 * inspector. After injection, PostResolved hands each entry the pool manager, maps each type to
 * its array index and collects the entries that want per-frame updates. Emit, Play and Stop share
 * one pattern: return silently on the first tag of the VisualEffect list, warn and return on an
 * unknown type, otherwise forward to the matching entry. PostResolved must run before any of these
 * calls or Update, because it creates the map and the list they read.
 */
using Brarorix.Concept.Common.Pool;
using Brarorix.Injectro.Core;
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    //Самый общий класс для работы с визуальными эффектами.
    //Агрегирует в себе все действия производимые эффектами и инициирует их, передает парамерты и т.д.
    //Все основные общеклассовые настройки для производимых эффектов типы и индексы эффектов также инициируются здесь
    //Производит валидацию коректности типов и все действия по настройке производимых эффектов

    [Singleton]
    public class VFXManager : MonoBehaviour, IPostResolved, IVFXManager
    {
        [SerializeField]
        private BaseVFX[] effects;

        /// <summary>
        /// For duplicate types the first index wins: entries [A "Fire", B "Fire"] map Fire to 0,
        /// and B is still initialised and updated but never reached by Emit, Play or Stop.
        /// </summary>
        private Dictionary<string, int> indexMap;
        [Inject]
        private IPoolManager poolManager;

        private List<BaseVFX> updatables;

        public void PostResolved()
        {
            indexMap = new Dictionary<string, int>();
            updatables = new List<BaseVFX>();

            for(int i = 0; i < effects.Length; i++)
            {
                // Every entry is initialised, including duplicates, before it is registered.
                effects[i].Init(poolManager);

                if (!indexMap.ContainsKey(effects[i].Type))
                {
                    indexMap.Add(effects[i].Type, i);
                }

                if (effects[i].NeedUpdate)
                {
                    updatables.Add(effects[i]);
                }
            }
        }

        public void EmitEffect(VFXParameters parameters)
        {
            // The first entry of the VisualEffect tag list means "no effect" and is skipped
            // without a warning.
            if (parameters.Type == SelectiveStringTagsContainer.VisualEffect[0])//EmptyString tag
            {
                return;
            }

            if (!indexMap.TryGetValue(parameters.Type, out var effectIndex))
            {
                Debug.LogWarningFormat("Effect of type \"{0}\" wasn't found", parameters.Type);
                return;
            }

            effects[effectIndex].EmitEffect(parameters);
        }

        public void PlayEffect(VFXParameters parameters)
        {
            if (parameters.Type == SelectiveStringTagsContainer.VisualEffect[0])//EmptyString tag
            {
                return;
            }

            if (!indexMap.TryGetValue(parameters.Type, out var effectIndex))
            {
                Debug.LogWarningFormat("Effect of type \"{0}\" wasn't found", parameters.Type);
                return;
            }

            effects[effectIndex].PlayEffect(parameters);
        }

        public void StopEffect(VFXParameters parameters)
        {
            if (parameters.Type == SelectiveStringTagsContainer.VisualEffect[0])//EmptyString tag
            {
                return;
            }

            if (!indexMap.TryGetValue(parameters.Type, out var effectIndex))
            {
                Debug.LogWarningFormat("Effect of type \"{0}\" wasn't found", parameters.Type);
                return;
            }

            effects[effectIndex].StopEffect(parameters);
        }

        private void Update()
        {
            // Each frame ticks only the entries that had NeedUpdate set during PostResolved.
            for (int i = 0; i < updatables.Count; i++) { 
                updatables[i].UpdateEffect();
            }
        }
    }
}
