/*
 * View contract for the missions screen, which the controller repaints piece by piece. It covers
 * the lines and the selected one, one mission's info panel, the two weapon panels, download state,
 * line progress, the navigation and start buttons and the start timer.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using UnityEngine;

namespace Brarorix.Concept.Menu.Missions
{
    public interface IMissionsView : IView
    {
        void InitLines(MissionsLine[] lines);
        void RepaintSelectedLine(MissionsLine line);
        void RepaintInfoPanel(MissionsLine line, int missionIndex, bool reduceReward);
        /// <summary>
        /// This overload takes the reward and power values directly, instead of a flag for reducing
        /// the reward.
        /// </summary>
        void RepaintInfoPanel(MissionsLine line, int missionIndex, float reward, float power);
        void RepaintWeapon1Info(bool infoStatus, Sprite weaponIcon, int power, bool enoughPower, bool hideUpgrade = false);
        void RepaintWeapon2Info(bool infoStatus, Sprite weaponIcon, int power, bool enoughPower, bool hideUpgrade = false);
        /// <summary>
        /// Callers that leave out progress pass -1f.
        /// </summary>
        void UpdateDownloadStatus(MissionsLine line, bool needDownload, float progress = -1f);
        void RepaintLineProgressSlider(MissionsLine line, int lastPassedMissionIndex);
        void SetHighlightDailyTasksButton(bool isHighlighted);
        void SetPrevMissionButtonStatus(bool status);
        void SetNextMissionButtonStatus(bool status);
        void UpdateStartTimer(int timerValue, bool showTimer = false);
        void SetStartButtonStatus(bool status);
    }
}
