/*
 * Keeps the player's mission progress and turns the result of the last played round into rewards
 * when the menu starts. PostResolved loads saved progress, settles the round whose line, round ID,
 * status and reward the info stash holds, and only then builds the list of unlocked lines, so a
 * round just won can already unlock a line. Progress lives in passedRounds, the two support
 * counters and the challenge date, each saved through the preference manager right after it
 * changes. The UI controller reads lines, cooldown, replay rules and support figures through the
 * public methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global;
using Brarorix.Concept.Global.Ads;
using Brarorix.Concept.Global.Analytics;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.Level;
using Brarorix.Concept.Menu.OneTimeOffer;
using Brarorix.Concept.Menu.Result;
using Brarorix.Concept.Menu.Tournament;
using Brarorix.Injectro.Core;
using UnityEngine;
using KeysContainer = Brarorix.Concept.Global.KeysContainer;

namespace Brarorix.Concept.Menu.Missions
{
    [Singleton]
    [PostResolveDependency(new Type[] { typeof(IPreferenceManager), typeof(ILevelManager) })]
    public class MissionsManager : MonoBehaviour, IMissionsManager, IPostResolved
    {
        // Number of main-line rounds that must be passed before IsSupportLineAvailable lets the
        // support line appear.
        private const int MainRoundCountToUnlockSupportLine = 5;
        // Besides being the support power step, this is also the divisor for a replayed main or
        // boss round's reward in SimpleHandleLastRound.
        private const int SupportLinePowerFactor = 10;
        private const int SupportLineInitialPower = 100;
        // Support reward and power grow linearly with passedSupportRoundsCount; see
        // GetCurrentSupportLineInfo.
        private const int SupportLineInitialReward = 150;
        private const float SupportLineRewardFactor = 5f;

        public MissionsDatabase Database;

        [Inject] private IPreferenceManager preferenceManager;
        [Inject] private IInfoStashManager infoStashManager;
        [Inject] private IWinView winView;
        [Inject] private ILoseView loseView;
        [Inject] private IGoodsManager goodsManager;
        [Inject] private ITournamentManager tournamentManager;
        [Inject] private ILevelManager levelManager;
        [Inject] private ITimeManager timeManager;
        [Inject] private IOneTimeOfferView oneTimeOfferView;
        [Inject] private IAdsManager adsManager;
        [Inject] private IAnalyticsManager analyticsManager;
        
        // Experience added through the level manager for a won round, and for any tournament
        // result that carries a reward.
        [SerializeField] private int MissionRewardExp = 20;

        // Built once by InitAvailableLines and then returned as is; it is not rebuilt when
        // progress changes later in the session.
        private List<MissionsLine> avaibleLines;
        // Round IDs won in main, boss and challenge lines, saved under PassedRoundsKey; a replayed
        // win adds the ID again, so an ID can appear more than once.
        private List<int> passedRounds;
        // Number of support wins so far, saved in preferences; the support reward and power are
        // derived from it.
        private int passedSupportRoundsCount;
        // Index of the support round offered next, redrawn after each support win and saved in
        // preferences.
        private int currentSupportRoundIndex;
        // Challenge lines stay locked until this moment; a challenge win sets it to the next
        // midnight.
        private DateTime newChallengeAvailableDate;
        // Guards LoadValuesFromPrefs, which both PostResolved and HandleLastRound call.
        private bool valuesLoaded;

        #region Init and Handle last round

        // Results must reach passedRounds before the unlocked lines are decided; HandleLastRound
        // builds the list at its end, so the InitAvailableLines call here finds it built and
        // returns.
        public void PostResolved()
        {
            LoadValuesFromPrefs();
            HandleLastRound();
            InitAvailableLines();
        }

        // Builds the list on first use if PostResolved has not run yet; callers receive the cached
        // list itself, not a copy.
        public List<MissionsLine> GetAvailableMissionsLines()
        {
            if (avaibleLines == null)
            {
                InitAvailableLines();
            }

            return avaibleLines;
        }

        public bool IsRoundPassed(int id)
        {
            //round with -1 equals to beginning rounds
            return id == -1 || passedRounds.Contains(id);
        }

        // Whole seconds from now until newChallengeAvailableDate, truncated toward zero; zero or
        // negative means the challenge is open. Example: at 23:00 with the date at the next
        // midnight this gives 3600.
        public int ChallengeRemainingCooldown()
        {
            return (int) ((newChallengeAvailableDate.Ticks - timeManager.GetCurrentDateTime().Ticks) / TimeSpan.TicksPerSecond);
        }

        public MissionsLineType GetLineTypeByLineID(int lineID)
        {
            return Database.GetLineByID(lineID).LineType;
        }
        
        // Main and boss replays pay a reduced reward (see SimpleHandleLastRound); any other enum
        // value throws.
        public bool IsNeedReduceRewardOnReplay(MissionsLineType lineType)
        {
            switch (lineType)
            {
                case MissionsLineType.Main:
                    return true;
                case MissionsLineType.Tournament:
                    return false;
                case MissionsLineType.Challenge:
                    return false;
                case MissionsLineType.Support:
                    return false;
                case MissionsLineType.Boss:
                    return true;
                default:
                    throw new ArgumentOutOfRangeException("lineType", lineType, null);
            }
        }

        // Example: after 4 support wins the reward is 150 + 5 * 4 = 170 and the power is 100 + 10
        // * 4 = 140.
        public void GetCurrentSupportLineInfo(out int roundIndex, out float reward, out float power)
        {
            roundIndex = currentSupportRoundIndex;
            reward = SupportLineInitialReward + SupportLineRewardFactor * passedSupportRoundsCount;
            power = SupportLineInitialPower + SupportLinePowerFactor * passedSupportRoundsCount;
        }

        #endregion

        #region Handle

        private void HandleLastRound()
        {
            // Does nothing after the first load; keeps passedRounds set before the handlers below
            // use it.
            LoadValuesFromPrefs();
            var lastRoundId = infoStashManager.GetRoundID();
            var lastLineId = infoStashManager.GetLineID();
            var lastReward = infoStashManager.GetRewardForRound();

            // -1 in either ID means no round was recorded, so nothing is paid or saved.
            if (lastRoundId != -1 && lastLineId != -1)
            {
                var lastLine = Database.GetLineByID(lastLineId);

                // Each handler returns without effect when the stashed reward is null.
                switch (lastLine.LineType)
                {
                    case MissionsLineType.Support:
                        SupportHandleLastRound(lastReward);
                        break;
                    case MissionsLineType.Main:
                    case MissionsLineType.Boss:
                        SimpleHandleLastRound(lastRoundId, lastReward);
                        break;
                    case MissionsLineType.Tournament:
                        TournamentHandleLastRound(lastLine.TournamentId, lastReward);
                        break;
                    case MissionsLineType.Challenge:
                        ChallengeHandleLastRound(lastRoundId, lastReward);
                        break;
                }
                
                // LevelComplited is sent only for a won round that is in passedRounds.
                if (infoStashManager.GetRoundStatus() == RoundStatus.Win && passedRounds.Contains(lastRoundId))
                {
                    // A missing round or an empty analytics key skips the event.
                    Round lastRound = Database.GetRoundByID(lastRoundId);
                    if (lastRound != null && lastRound.AnalyticsKey != String.Empty)
                    {
                        analyticsManager.SendEventReliable(AnalyticsEventType.LevelComplited, lastRound.AnalyticsKey);
                    }
                }
                
            }

            // Runs after the handlers so wins recorded above count toward unlocking lines.
            InitAvailableLines();
        }

        // Passes the reward to the tournament manager and grants experience whatever the round
        // status was.
        private void TournamentHandleLastRound(int tournamentID, MissionReward reward)
        {
            if (reward == null)
            {
                return;
            }

            tournamentManager.TournamentMissionCompleted(reward, tournamentID);
            levelManager.AddExp(MissionRewardExp);
        }
        
        private void ChallengeHandleLastRound(int lastRoundId, MissionReward reward)
        {
            if (reward == null)
            {
                return;
            }

            // A status other than Win or Lose, such as None, leaves everything unchanged.
            if (infoStashManager.GetRoundStatus() == RoundStatus.Win)
            {
                passedRounds.Add(lastRoundId);
                preferenceManager.SaveValue(KeysContainer.MissionsKeys.PassedRoundsKey, passedRounds);

                // The next challenge opens at the start of the following day. Example: a win at
                // 15:30 on the 10th sets 00:00 on the 11th.
                newChallengeAvailableDate = timeManager.GetCurrentDateTime().Date.AddDays(1);
                preferenceManager.SaveValue(KeysContainer.MissionsKeys.NewChallengeAvailableDateKey, newChallengeAvailableDate);
                // Challenge rounds pay the database reward in full, with no reduction for replays.
                reward.MissionPoints = Database.GetRoundByID(infoStashManager.GetRoundID()).Reward;
                goodsManager.Money += reward.Total();
                levelManager.AddExp(MissionRewardExp);
                // Opens the offer for the round's first overridden weapon; indexing [0] means the
                // round needs at least one.
                oneTimeOfferView.OpenForWeapon(infoStashManager.GetOverridedWeaponsInfo()[0].WeaponID);
                
                winView.ShowResult(reward);
            }
            else if (infoStashManager.GetRoundStatus() == RoundStatus.Lose)
            {
                if (adsManager.IsInterstitialReady())
                {
                    adsManager.ShowInterstitial();
                }
                loseView.ShowResult(reward);
                // On a loss the stashed reward is shown and paid without MissionPoints being set
                // here.
                goodsManager.Money += reward.Total();
            }
        }

        private void SimpleHandleLastRound(int lastRoundId, MissionReward reward)
        {
            if (reward == null)
            {
                return;
            }

            if (infoStashManager.GetRoundStatus() == RoundStatus.Win)
            {
                // Read before the Add below; otherwise every win would count as a replay.
                var isRoundAlreadyPassed = passedRounds.Contains(lastRoundId);
                passedRounds.Add(lastRoundId);
                preferenceManager.SaveValue(KeysContainer.MissionsKeys.PassedRoundsKey, passedRounds);

                var roundReward = Database.GetRoundByID(infoStashManager.GetRoundID()).Reward;
                // A replay pays a tenth. Example: a round reward of 250 pays 250 the first time
                // and 25 when won again.
                reward.MissionPoints = !isRoundAlreadyPassed ? roundReward : roundReward / SupportLinePowerFactor;
                goodsManager.Money += reward.Total();
                levelManager.AddExp(MissionRewardExp);
                winView.ShowResult(reward);
            }
            else if (infoStashManager.GetRoundStatus() == RoundStatus.Lose)
            {
                if (adsManager.IsInterstitialReady())
                {
                    adsManager.ShowInterstitial();
                }
                loseView.ShowResult(reward);
                goodsManager.Money += reward.Total();
            }
        }

        private void SupportHandleLastRound(MissionReward reward)
        {
            if (reward == null)
            {
                return;
            }

            int roundIndex;
            float rewardMoney;
            float rewardPower;
            // Read before the counter is incremented, so the payout uses the count from before
            // this win. Example: with 4 earlier wins this round pays 170 and the count becomes 5.
            GetCurrentSupportLineInfo(out roundIndex, out rewardMoney, out rewardPower);

            if (infoStashManager.GetRoundStatus() == RoundStatus.Win)
            {
                passedSupportRoundsCount++;
                preferenceManager.SaveValue(KeysContainer.MissionsKeys.SupportRoundsPassedKey, passedSupportRoundsCount);

                // The next support round is drawn uniformly from the first support line's rounds;
                // the int Range excludes roundsCount, and First throws if the database has no
                // support line.
                var roundsCount = Database.Lines.First(line => line.LineType == MissionsLineType.Support).Rounds.Length;
                currentSupportRoundIndex = UnityEngine.Random.Range(0, roundsCount);
                preferenceManager.SaveValue(KeysContainer.MissionsKeys.SupportRoundsCurrentIndexKey, currentSupportRoundIndex);

                // Truncates the float reward to whole points.
                reward.MissionPoints = (int) rewardMoney;
                goodsManager.Money += reward.Total();
                levelManager.AddExp(MissionRewardExp);
                winView.ShowResult(reward);
            }
            else if (infoStashManager.GetRoundStatus() == RoundStatus.Lose)
            {
                if (adsManager.IsInterstitialReady())
                {
                    adsManager.ShowInterstitial();
                }
                loseView.ShowResult(reward);
                goodsManager.Money += reward.Total();
            }
        }

        #endregion

        private void InitAvailableLines()
        {
            // Once built the list is kept; only the first call does work.
            if (avaibleLines != null)
                return;

            avaibleLines = new List<MissionsLine>();
            for (var i = 0; i < Database.Lines.Length; i++)
            {
                var line = Database.Lines[i];
                switch (line.LineType)
                {
                    case MissionsLineType.Main:
                    case MissionsLineType.Challenge:
                    case MissionsLineType.Boss:
                        // Opens from its day and month of the time manager's year. Example:
                        // UnlockDay 20 with UnlockMonth 3 is open on the 5th of April.
                        DateTime now = timeManager.GetCurrentDateTime();
                        if (now.Month > line.UnlockMonth || now.Month == line.UnlockMonth && now.Day >= line.UnlockDay)
                        {
                            // UnlockRoundID -1 opens the line with no prior round, as
                            // IsRoundPassed treats it.
                            if (IsRoundPassed(line.UnlockRoundID))
                            {
                                avaibleLines.Add(line);    
                            }
                            
                        }
                        break;
                    case MissionsLineType.Tournament:
                        // Tournament lines depend only on the tournament manager, not on dates or
                        // passed rounds.
                        if (tournamentManager.IsTournamentAvailable(line.TournamentId))
                        {
                            avaibleLines.Add(line);
                        }
                        break;
                    case MissionsLineType.Support:
                        if (IsSupportLineAvailable())
                        {
                            avaibleLines.Add(line);
                        }
                        break;
                }
            }
        }

        private bool IsSupportLineAvailable()
        {
            var passedCount = 0;
            // Only rounds of the first main line in the database count; with no main line the
            // support line stays hidden.
            var mainLine = Database.Lines.FirstOrDefault(line => line.LineType == MissionsLineType.Main);
            if (mainLine == null)
            {
                return false;
            }
            
            var rounds = mainLine.Rounds;
            // Iterates the line's rounds rather than passedRounds, so IDs duplicated by replays
            // count once. Example: passing five of the main line's rounds reaches 5 and unlocks
            // support.
            for (var i = 0; i < rounds.Length; i++)
            {
                if (passedRounds.Contains(rounds[i].ID))
                {
                    passedCount++;
                }
            }
            return passedCount >= MainRoundCountToUnlockSupportLine;
        }

        private void LoadValuesFromPrefs()
        {
            if (valuesLoaded)
            {
                return;
            }
            valuesLoaded = true;
            
            passedRounds = preferenceManager.LoadValue(KeysContainer.MissionsKeys.PassedRoundsKey, new List<int>());
            // The default is today's midnight, so with nothing saved the challenge cooldown is
            // zero or negative and challenges are open.
            newChallengeAvailableDate = preferenceManager.LoadValue(KeysContainer.MissionsKeys.NewChallengeAvailableDateKey, timeManager.GetCurrentDateTime().Date);
            passedSupportRoundsCount = preferenceManager.LoadValue(KeysContainer.MissionsKeys.SupportRoundsPassedKey, 0);
            // With nothing saved, support starts at round index 0 with no wins, giving reward 150
            // and power 100.
            currentSupportRoundIndex = preferenceManager.LoadValue(KeysContainer.MissionsKeys.SupportRoundsCurrentIndexKey, 0);
        }
    }
}
