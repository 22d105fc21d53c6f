/*
 * View contract for the lose popup, shown with the round's mission reward.
 */
using Brarorix.Concept.Common.BaseUIClasses;
using Brarorix.Concept.Menu.Missions;

namespace Brarorix.Concept.Menu.Result
{
    public interface ILoseView : IView
    {
        void ShowResult(MissionReward reward);
    }
}
