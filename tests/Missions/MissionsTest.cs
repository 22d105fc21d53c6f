/*
 * Tests the missions screen and the round flow around it. A round end is imitated by filling the
 * info stash and reloading Menu, where the result is paid and the win or lose popup shows. Passed
 * rounds are set by saving their list and reloading, so managers read them fresh. The tests cover
 * start checks (energy first, then weapon power), rewards for first wins, replays and losses, line
 * unlocking, the challenge line's cooldown and downloading a remote location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.KeysContainer;
using Brarorix.Concept.Global.LoadScene;
using Brarorix.Concept.Global.NetworkResources;
using Brarorix.Concept.Global.Preference;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Global.TimeManager;
using Brarorix.Concept.Menu.Energy;
using Brarorix.Concept.Menu.Level;
using Brarorix.Concept.Menu.LowPower;
using Brarorix.Concept.Menu.Missions;
using Brarorix.Concept.Menu.OneTimeOffer;
using Brarorix.Concept.Menu.Result;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Missions
{
    public class MissionsTest : GameTest
    {
        /// <summary>
        /// A shortcut that resolves a bean from the current scene's context each time, so it stays
        /// right after reloads.
        /// </summary>
        private static T Bean<T>() where T : class
        {
            return SceneContext.Instance.GetBean<T>();
        }

        private static MissionsView OpenMissions()
        {
            var view = Find<MissionsView>();
            view.Open();
            return view;
        }

        private static MissionsLineUIItem Item(MissionsView view, string lineName)
        {
            // Lines are found by their shown name, such as "Main", "Challenge", "Support" or
            // "Boss".
            return view.LinesPlace.GetComponentsInChildren<MissionsLineUIItem>().First(item => item.NameText.text == lineName);
        }

        /// <summary>
        /// What a round's end does: the result in the info stash, then Menu loads.
        /// </summary>
        private static void EndRound(int lineId, int roundId, RoundStatus status, int killPoints = 0)
        {
            var stash = Bean<IInfoStashManager>();
            stash.SetLineID(lineId);
            stash.SetRoundID(roundId);
            stash.SetRoundStatus(status);
            stash.SetRewardForRound(new MissionReward(0, 1, killPoints, 0, 0, 0, 0, 0));
            // Menu does not act on the stash until it loads.
            ReloadMenu();
        }

        private static void ReloadMenu()
        {
            SceneManager.LoadScene("Menu");
            // Two frames let the scene load and its start-up code run.
            EngineHost.RunFrames(2);
        }

        private static void SavePassedRounds(params int[] rounds)
        {
            // Written straight into preferences; the reload then makes the managers read the new
            // list.
            Bean<IPreferenceManager>().SaveValue(MissionsKeys.PassedRoundsKey, rounds.ToList());
            ReloadMenu();
        }

        [Test]
        public void StartButtonSpendsEnergyFillsTheStashAndLoadsTheRound()
        {
            var energy = Bean<IEnergyManager>().GetEnergyCount();
            var view = OpenMissions();
            // The main line has six missions, and a fresh game shows the first.
            Assert.AreEqual("1/6", view.MissionsCountInLineText.text);

            view.StartButtonClick();
            EngineHost.RunFrames(2);

            Assert.AreEqual("RoundMainT1_1", SceneManager.GetActiveScene().name);
            Assert.AreEqual(energy - 1, Bean<IEnergyManager>().GetEnergyCount());
            Assert.AreEqual(1, Bean<IInfoStashManager>().GetRoundID());
            Assert.AreEqual(0, Bean<IInfoStashManager>().GetLineID());
            Assert.AreEqual(50, Bean<IInfoStashManager>().GetRoundPower());
        }

        [Test]
        public void StartChecksEnergyFirstThenWeaponPower()
        {
            var energyManager = Bean<IEnergyManager>();
            var energy = energyManager.GetEnergyCount();
            var view = OpenMissions();
            // With no energy, start opens the energy view instead.
            energyManager.ChangeEnergy(-energy);
            view.StartButtonClick();
            Assert.IsTrue(Bean<IEnergyView>().GetGameObject().activeSelf);

            energyManager.ChangeEnergy(energy);
            // Energy is refilled and rounds 1 to 3 are passed, so round 4 is next.
            SavePassedRounds(1, 2, 3);
            view = OpenMissions();
            view.StartButtonClick();
            EngineHost.RunFrames(2);
            Assert.IsTrue(Bean<ILowPowerView>().GetGameObject().activeSelf, "the starting weapon is too weak for the fourth");
            // The refused start spent no energy and stayed in Menu.
            Assert.AreEqual(energy, energyManager.GetEnergyCount());
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);

            Bean<IGoodsManager>().AddBoughtWeapon(4);
            // Weapon 4 goes into slot 1; with it equipped, round 4's power check passes.
            Bean<IGoodsManager>().ChangeEquippedWeapons(4, 1);
            view.StartButtonClick();
            EngineHost.RunFrames(2);
            Assert.AreEqual("RoundMainT1_4", SceneManager.GetActiveScene().name);
        }

        [Test]
        public void WonRoundIsPaidOnTheNextMenuLoadAndAReplayPaysATenth()
        {
            var money = Bean<IGoodsManager>().Money;
            EndRound(2, 21, RoundStatus.Win, 30);

            // A first win on round 21 with 30 kill points pays 1030 in total, marks the round
            // passed and gives 20 experience.
            Assert.AreEqual(money + 1030, Bean<IGoodsManager>().Money);
            Assert.IsTrue(Bean<IMissionsManager>().IsRoundPassed(21));
            Assert.AreEqual(20, Find<LevelManager>().Exp);
            var winView = Find<WinView>();
            Assert.IsTrue(winView.gameObject.activeSelf);
            StringAssert.Contains("total 1030", winView.RewardText.text);

            EndRound(2, 21, RoundStatus.Win);
            // The replay brings no kill points and pays 100, a tenth of the first win's 1000, with
            // another 20 experience.
            Assert.AreEqual(money + 1130, Bean<IGoodsManager>().Money);
            Assert.AreEqual(40, Find<LevelManager>().Exp);

            // The screen opens on the line of the last round.
            var view = OpenMissions();
            // Round 21 belongs to the Boss line.
            Assert.IsTrue(Item(view, "Boss").SelectedMark.activeSelf);
        }

        [Test]
        public void LostRoundShowsTheLosePopupAndPaysWhatWasCollected()
        {
            var money = Bean<IGoodsManager>().Money;
            EndRound(0, 1, RoundStatus.Lose, 25);

            // A loss pays only the 25 that was collected and does not mark round 1 passed.
            Assert.AreEqual(money + 25, Bean<IGoodsManager>().Money);
            Assert.IsFalse(Bean<IMissionsManager>().IsRoundPassed(1));
            Assert.IsTrue(Find<LoseView>().gameObject.activeSelf);
            Assert.IsFalse(Find<WinView>().gameObject.activeSelf);
        }

        [Test]
        public void MainLineShowsTheFirstUnpassedMissionAndBrowsesOnlyPassedOnes()
        {
            SavePassedRounds(1, 2);
            var view = OpenMissions();
            // With rounds 1 and 2 passed, the line opens on mission 3, the first unpassed one;
            // there is no Next because nothing beyond it is unlocked.
            Assert.AreEqual("3/6", view.MissionsCountInLineText.text);
            Assert.IsTrue(view.PrevMissionButton.gameObject.activeSelf);
            Assert.IsFalse(view.NextMissionButton.gameObject.activeSelf);

            view.PreviousMissionClick();
            view.PreviousMissionClick();
            // Two steps back reach mission 1, where Prev hides and Next shows.
            Assert.AreEqual("1/6", view.MissionsCountInLineText.text);
            Assert.IsFalse(view.PrevMissionButton.gameObject.activeSelf);
            Assert.IsTrue(view.NextMissionButton.gameObject.activeSelf);
            Assert.AreEqual("10", view.RewardText.text);

            Item(view, "Challenge").ItemClick();
            // The Challenge line shows neither browsing button.
            Assert.IsFalse(view.PrevMissionButton.gameObject.activeSelf);
            Assert.IsFalse(view.NextMissionButton.gameObject.activeSelf);
        }

        [Test]
        public void SupportLineOpensAfterFiveMainRoundsAndPaysMoreForEachWin()
        {
            // Asks the manager each time, so the result follows the latest reload.
            Func<bool> supportShown = () => Bean<IMissionsManager>().GetAvailableMissionsLines()
                .Any(line => line.LineType == MissionsLineType.Support);
            SavePassedRounds(1, 2, 3, 4);
            // Four passed main rounds keep Support hidden, and the fifth shows it.
            Assert.IsFalse(supportShown());
            SavePassedRounds(1, 2, 3, 4, 5);
            Assert.IsTrue(supportShown());

            var money = Bean<IGoodsManager>().Money;
            EndRound(3, 31, RoundStatus.Win);
            // The first support win pays 150, and the second pays 155 (305 - 150).
            Assert.AreEqual(money + 150, Bean<IGoodsManager>().Money);
            EndRound(3, 31, RoundStatus.Win);
            Assert.AreEqual(money + 305, Bean<IGoodsManager>().Money);

            // Two wins ask 120, more than weapon 4's 110, whichever support round comes next.
            Bean<IGoodsManager>().AddBoughtWeapon(4);
            Bean<IGoodsManager>().ChangeEquippedWeapons(4, 1);
            var view = OpenMissions();
            Item(view, "Support").ItemClick();
            view.StartButtonClick();
            EngineHost.RunFrames(2);
            // The low-power view opens, and Menu stays loaded.
            Assert.IsTrue(Bean<ILowPowerView>().GetGameObject().activeSelf);
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
        }

        [Test]
        public void LinesOpenFromTheirUnlockDayByTheTimeManager()
        {
            var clock = Substitute.For<ITimeManager>();
            // A fixed date; the checks below set the Challenge line's unlock day and month around
            // it.
            clock.GetCurrentDateTime().Returns(new DateTime(2030, 4, 5));
            var manager = Find<MissionsManager>();
            SceneBuilder.Set(manager, "timeManager", clock);
            Func<int, int, bool> challengeOpens = (day, month) =>
            {
                // The line's unlock fields are changed in the database itself.
                manager.Database.Lines[1].UnlockDay = day;
                manager.Database.Lines[1].UnlockMonth = month;
                // Clearing the cached avaibleLines field makes the manager work out the available
                // lines again.
                SceneBuilder.Set(manager, "avaibleLines", null);
                return manager.GetAvailableMissionsLines().Contains(manager.Database.Lines[1]);
            };
            Assert.IsTrue(challengeOpens(20, 3));
            // An unlock day on the clock's own day opens the line, the next day keeps it shut, and
            // a later month keeps it shut too.
            Assert.IsTrue(challengeOpens(5, 4));
            Assert.IsFalse(challengeOpens(6, 4));
            Assert.IsFalse(challengeOpens(1, 12));
        }

        [Test]
        public void ChallengeClosesUntilTheNextMidnightAfterAWin()
        {
            var view = OpenMissions();
            Item(view, "Challenge").ItemClick();
            // A fresh Challenge line can be started.
            Assert.IsTrue(view.StartButton.interactable);
            view.StartButtonClick();
            EngineHost.RunFrames(2);

            EndRound(1, 11, RoundStatus.Win);
            // Winning the challenge round brings up the one-time offer.
            Assert.IsTrue(Find<OneTimeOfferView>().gameObject.activeSelf);
            var untilMidnight = (DateTime.Now.Date.AddDays(1) - DateTime.Now).TotalSeconds;
            // The cooldown runs to the next local midnight, with a two-second tolerance for time
            // passing during the test.
            Assert.AreEqual(untilMidnight, Bean<IMissionsManager>().ChallengeRemainingCooldown(), 2);
            Assert.IsTrue(Bean<IMissionsManager>().IsRoundPassed(11));

            view = OpenMissions();
            // On reopening, start is disabled and the timer is shown.
            Assert.IsFalse(view.StartButton.interactable);
            Assert.IsTrue(view.StartTimerText.gameObject.activeSelf);
        }

        [Test]
        public void RemoteLocationIsDownloadedBeforeTheBossLinesRoundsCanStart()
        {
            // Passing round 21 and equipping weapon 4 make the Boss line reachable and strong
            // enough, so only the download stands in the way.
            SavePassedRounds(21);
            Bean<IGoodsManager>().AddBoughtWeapon(4);
            Bean<IGoodsManager>().ChangeEquippedWeapons(4, 1);
            var view = OpenMissions();
            var boss = Item(view, "Boss");
            // Only the Boss line has a remote location, so only it shows the download panel.
            Assert.IsTrue(boss.DownloadPanel.activeSelf);
            Assert.IsFalse(Item(view, "Main").DownloadPanel.activeSelf);
            boss.ItemClick();
            // Start stays disabled until the download is done.
            Assert.IsFalse(view.StartButton.interactable);

            boss.DownloadClick();
            // Ten seconds of engine time for the download to finish.
            EngineHost.RunSeconds(10);
            Assert.IsFalse(boss.DownloadPanel.activeSelf);
            Assert.IsTrue(view.StartButton.interactable);
            // After the download the line shows 2/2, and start loads round 24's scene.
            Assert.AreEqual("2/2", view.MissionsCountInLineText.text);
            view.StartButtonClick();
            EngineHost.RunFrames(2);
            Assert.AreEqual("RoundMainT1_24", SceneManager.GetActiveScene().name);

            var loader = Bean<ILoadSceneManager>();
            // The loader's remoteScenes field is replaced with a single name, so SceneIsReady must
            // fetch a scene that the server does not hold.
            SceneBuilder.Set(loader, "remoteScenes", new[] { "Nowhere" });
            Assert.Throws<DownloadErrorException>(() => loader.SceneIsReady("Nowhere", true), "a scene the server does not hold");
        }
    }
}
