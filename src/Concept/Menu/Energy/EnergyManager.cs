/*
 * Tracks the player's energy, clamped between 0 and a maximum of 10 or, once increased, 12. The
 * count, the increased flag and the last refill time are kept through the preference manager.
 * Every change raises an EnergyChangeEvent for listeners. A slow update adds one energy per 5
 * whole minutes since the saved refill time while below the maximum. Spending energy reports the
 * amount to the daily tasks manager, and a successful purchase event raises the maximum once.
 */
using System;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Common;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Global.DailyTasks;
using KeysContainer = Brarorix.Concept.Global.KeysContainer;

namespace Brarorix.Concept.Menu.Energy {

    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class EnergyManager : MonoBehaviour, IEnergyManager, IPostResolved, IEventController<EnergyChangeEvent> {

        private const int StandardMaxEnergy = 10;
        private const int IncreasedMaxEnergy = 12;
        private const int AutoRefillMins = 5;
        private const int AutoRefillSlowUpdatePeriod = 30;

        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ILoadSceneManager loadSceneManager;
        [Inject] private ITimeManager timeManager;
        [Inject] private IDailyTasksManager dailyTasksManager;
        [Inject] private Global.IAPManager.IIAPManager iapManager;
        private EventController<EnergyChangeEvent> eventController;
        private SlowUpdateProc autoRefillSlowUpdateProc;
        private int currentEnergyCount;
        private int maxEnergy;


        public void PostResolved() {
            // The event controller is created here, so AddListener, RemoveListener and
            // ChangeEnergy need PostResolved to have run first.
            eventController = new EventController<EnergyChangeEvent>(loadSceneManager, true);
            autoRefillSlowUpdateProc = new SlowUpdateProc(AutoRefillSlowUpdate, AutoRefillSlowUpdatePeriod);
            // The maximum comes from the saved increased flag, which defaults to false, so new
            // players get StandardMaxEnergy.
            var increased = preferenceManager.LoadValue(KeysContainer.EnergyKeys.EnergyIncreasedKey, false);
            maxEnergy = increased ? IncreasedMaxEnergy : StandardMaxEnergy;
            iapManager.AddListener(new Global.IAPManager.IAPResultEvent(), OnIAPPurchased, EventContextType.Global);
            // With no saved count, a player starts full at StandardMaxEnergy.
            currentEnergyCount = preferenceManager.LoadValue(KeysContainer.EnergyKeys.EnergyCountKey, StandardMaxEnergy);
            // This catches up on refills earned while the game was closed, before any slow update
            // runs.
            AutoRefillSlowUpdate();
        }

        public void IncreaseMaxEnergy() {
            preferenceManager.SaveValue(KeysContainer.EnergyKeys.EnergyIncreasedKey, true);
            maxEnergy = IncreasedMaxEnergy;
            eventController.RaiseEvent(new EnergyChangeEvent() {
                EnergyCount = currentEnergyCount,
                EnergyMaxCount = maxEnergy,
            });
        }

        /// <param name="amount">Could be negative</param>
        public void ChangeEnergy(int amount) {
            currentEnergyCount += amount;
            // Adding past the maximum saturates, so 8 + 5 with a maximum of 10 gives 10. Spending
            // below zero stops at 0.
            currentEnergyCount = Mathf.Clamp(currentEnergyCount, 0, maxEnergy);
            eventController.RaiseEvent(new EnergyChangeEvent() {
                EnergyCount = currentEnergyCount,
                EnergyMaxCount = maxEnergy,
            });
            preferenceManager.SaveValue(KeysContainer.EnergyKeys.EnergyCountKey, currentEnergyCount);
            if (amount < 0) {
                // This is true only when the count was full before the spend. For example, a
                // maximum of 10, a count of 10 and a spend of 2 gives 8 + 2 = 10. The refill timer
                // then starts from now, so time spent full is not counted as refill time.
                if (currentEnergyCount + Mathf.Abs(amount) == maxEnergy) {
                    preferenceManager.SaveValue(KeysContainer.EnergyKeys.LastAutoRefillEnergyTime, GetCurrentTime());
                }
                // The daily tasks manager receives the requested spend amount, even when the clamp
                // at 0 removed less.
                dailyTasksManager.EnergySpend(Mathf.Abs(amount));
            }
        }

        public int GetEnergyCount() {
            return currentEnergyCount;
        }

        public int GetEnergyMaxCount() {
            return maxEnergy;
        }

        public void RestoreEnergy() {
            // Adding the whole maximum fills energy from any level, because the clamp cuts it back
            // to maxEnergy.
            ChangeEnergy(maxEnergy);
        }

        public bool EnergyIsFull() {
            return currentEnergyCount == maxEnergy;
        }

        public void AddListener(EnergyChangeEvent baseEvent, Action<EnergyChangeEvent> action, EventContextType eventContextType = EventContextType.Scene) {
            eventController.AddListener(baseEvent, action, eventContextType);
        }

        public void RemoveListener(EnergyChangeEvent baseEvent, Action<EnergyChangeEvent> action, EventContextType eventContextType = EventContextType.Scene) {
            eventController.RemoveListener(baseEvent, action, eventContextType);
        }

        private void FixedUpdate() {
            autoRefillSlowUpdateProc.ProceedOnFixedUpdate();
        }

        private void OnIAPPurchased(Global.IAPManager.IAPResultEvent resultEvent) {
            // Any successful purchase event raises the maximum, and only the first one has an
            // effect.
            if (!resultEvent.Success || maxEnergy == IncreasedMaxEnergy)
                return;
            IncreaseMaxEnergy();
        }

        private void AutoRefillSlowUpdate() {
            // Refill runs only below the maximum, so time spent full never adds energy.
            if (currentEnergyCount >= maxEnergy)
                return;
            var now = GetCurrentTime();
            // With no saved time, the default is now, so the first run refills nothing.
            var lastTime = preferenceManager.LoadValue(KeysContainer.EnergyKeys.LastAutoRefillEnergyTime, now);
            var refillCount = GetRefilledEnergyForPeriod(lastTime, now);
            if (refillCount > 0) {
                ChangeEnergy(refillCount);
                // The timer restarts at now, so minutes beyond the last whole 5-minute step are
                // not carried into the next period. Positive changes made elsewhere do not touch
                // this time.
                preferenceManager.SaveValue(KeysContainer.EnergyKeys.LastAutoRefillEnergyTime, now);
            }
        }

        private int GetRefilledEnergyForPeriod(DateTime start, DateTime current) {
            var diff = current - start;
            var totalMinutes = (int)diff.TotalMinutes;
            // Integer division counts whole steps, so 17 minutes gives 3. A clock behind the saved
            // time gives zero or less, which the caller ignores.
            return totalMinutes / AutoRefillMins;
        }

        private DateTime GetCurrentTime() {
            // If the time manager throws, the local system clock is used, so refill and spend
            // timing can still proceed.
            try {
                return timeManager.GetCurrentDateTime();
            }
            catch (Exception) {
                return DateTime.Now;
            }
        }
    }
}
