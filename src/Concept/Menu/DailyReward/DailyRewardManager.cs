/*
 * Keeps daily reward progress as a last-claim time plus day and week indices. They are loaded from
 * preferences in PostResolved, which is why the preference manager is declared a post-resolve
 * dependency, and saved back after each claim. RewardAvailable compares the time manager's clock
 * with 24 hours after the last claim, and RewardTaken advances the day, rolling into the next week
 * after seven days.
 */
using System;
using UnityEngine;
using Brarorix.Injectro.Core;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Global.KeysContainer;

namespace Brarorix.Concept.Menu.DailyReward {

    /// <summary>
    /// One reward a day: available once a day has passed since the last claim.
    /// </summary>
    [Singleton]
    [PostResolveDependency(typeof(IPreferenceManager))]
    public class DailyRewardManager : MonoBehaviour, IDailyRewardManager, IPostResolved {

        public const int DaysInWeek = 7;

        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private ITimeManager timeManager;
        private DateTime lastRewardTime;
        private int dayIndex;
        private int weekIndex;


        public void PostResolved() {
            // DateTime.MinValue as the default makes the first reward available at once.
            lastRewardTime = preferenceManager.LoadValue(DailyRewardKeys.LastRewardTimeKey, DateTime.MinValue);
            dayIndex = preferenceManager.LoadValue(DailyRewardKeys.CurrentDayIndexKey, 0);
            // -1 (no week begun yet) starts at the first week.
            weekIndex = Mathf.Max(0, preferenceManager.LoadValue(DailyRewardKeys.CurrentWeekIndexKey, 0));
        }

        public bool RewardAvailable() {
            // The wait counts from the claim moment, not from midnight: a claim at 20:00 makes the
            // next reward available at 20:00 the following day.
            return timeManager.GetCurrentDateTime() >= lastRewardTime.AddDays(1);
        }

        public int GetCurrentDayIndex() {
            return dayIndex;
        }

        public int GetCurrentWeekIndex() {
            return weekIndex;
        }

        public void RewardTaken() {
            lastRewardTime = timeManager.GetCurrentDateTime();
            dayIndex++;
            // The day index runs 0 to 6; claiming on day 6 makes it 7, which resets it to 0 and
            // moves to the next week.
            if (dayIndex == DaysInWeek) {
                dayIndex = 0;
                weekIndex++;
            }
            // All three values are saved on every claim, so a reload restores the same state.
            preferenceManager.SaveValue(DailyRewardKeys.LastRewardTimeKey, lastRewardTime);
            preferenceManager.SaveValue(DailyRewardKeys.CurrentDayIndexKey, dayIndex);
            preferenceManager.SaveValue(DailyRewardKeys.CurrentWeekIndexKey, weekIndex);
        }
    }
}
