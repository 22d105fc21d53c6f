/*
 * Plays whole waves of the first mission and checks the swarm's behaviour. The tests cover how
 * enemies move and attack, headshot and kill accounting, the order of waves, the win and loss
 * outcomes with their rewards and daily tasks, and how remote multipliers scale enemy health and
 * damage. Time moves only through EngineHost, so the waits match the spawn, death and scene-change
 * delays: 2.1 seconds for a wave to spawn, 1.6 seconds for a death, then the return to the menu.
 */
using System.Linq;
using Brarorix.Concept.Global.DailyTasks;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Menu.Result;
using Brarorix.Concept.Round.GameStatus;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Round
{
    public class SwarmTest : RoundTest
    {
        [Test]
        public void WaveWalksAroundAttacksAndDiesByHeadshot()
        {
            LoadRound();
            EngineHost.RunSeconds(2.1f);
            for (var id = 0; id < 4; id++)
                Near(SwarmStart.SpawnPoints[id / 2], Swarm.GetEnemyContainerInfoByID(id).Position, 1.1f);
            EngineHost.RunSeconds(1f);

            var closest = float.MaxValue;
            // Runs frame by frame until the blood overlay shows the player was hit. Each frame it
            // checks that no enemy is inside the wall (|x| < 2, z near 1) or the crate around (-5,
            // -2), and it records the smallest distance between any two enemies. The loop fails if
            // it runs past 20 seconds of game time.
            while (Find<GameUIController>().Blood.activeSelf == false)
            {
                EngineHost.RunFrames(1);
                var positions = Enumerable.Range(0, 4).Select(id => Swarm.GetEnemyContainerInfoByID(id).Position).ToArray();
                foreach (var position in positions)
                {
                    Assert.IsFalse(Mathf.Abs(position.x) < 2f && Mathf.Abs(position.z - 1f) < 0.5f, "in the wall at " + position);
                    Assert.IsFalse(Mathf.Abs(position.x + 5f) < 1f && Mathf.Abs(position.z + 2f) < 1f, "in the crate at " + position);
                    closest = Mathf.Min(closest, positions.Where(other => other != position).Min(other => Vector3.Distance(other, position)));
                }
                Assert.Less(Time.time, 20f);
            }
            Assert.Greater(closest, 0.3f);
            Assert.Less(PlayerHealth(), 100f);
            // The attacker is taken to be the enemy closest to the player, and it must stand
            // within 1.5 units of the player.
            var attacker = Enumerable.Range(0, 4).Select(Swarm.GetEnemyContainerInfoByID)
                .OrderBy(info => Vector3.Distance(info.Position, RoundStart.PlayerPosition)).First();
            Assert.LessOrEqual(Vector3.Distance(attacker.Position, RoundStart.PlayerPosition), 1.5f);

            var head = Part(attacker.ID, HittableType.Head);
            Swarm.TransmitHit(head, 60f, head.transform.position);
            // One 60-point head hit takes 100 HP down to 40, and the second kills.
            Assert.AreEqual(40f, Swarm.GetEnemyContainerInfoByID(attacker.ID).CurrentHP);
            Swarm.TransmitHit(head, 60f, head.transform.position);
            Assert.IsTrue(Swarm.GetEnemyContainerInfoByID(attacker.ID).IsDead);
            // A killed head is scaled to zero with its collider off. The headshot counts at once,
            // but the kill is only counted 1.6 seconds later. At that point the container's ID is
            // reset to -1 and the enemy's 5 money have been collected.
            Assert.AreEqual(Vector3.zero, head.transform.localScale);
            Assert.IsFalse(head.HittableCollider.enabled);
            Assert.AreEqual(1, Bean<IGameStatusManager>().GetHeadshotCount());
            Assert.AreEqual(0, Bean<IGameStatusManager>().GetKillCount());

            EngineHost.RunSeconds(1.6f);
            Assert.AreEqual(1, Bean<IGameStatusManager>().GetKillCount());
            Assert.AreEqual(-1, Swarm.GetEnemyContainerInfoByID(attacker.ID).ID);
            Assert.AreEqual(5, Bean<IGameStatusManager>().GetCollectedMoneyCount());
        }

        [Test]
        public void WavesFollowEachOtherAndTheLastWinsTheRound()
        {
            LoadRound();
            EngineHost.RunSeconds(2.1f);
            for (var id = 0; id < 3; id++)
                Kill(id);
            EngineHost.RunSeconds(4f);
            // With enemy 3 still alive, the next wave has not started: container 4 does not yet
            // hold enemy 4.
            Assert.IsFalse(Swarm.GetEnemyContainerInfoByID(4).ID == 4);

            Kill(3);
            // 1.6 seconds for the death plus 2.1 seconds for the spawn bring in the second wave,
            // whose enemy 6 is a trooper with the only Cloth in the scene, and that Cloth is
            // enabled.
            EngineHost.RunSeconds(1.6f + 2.1f);
            Assert.AreEqual(SwarmStart.TrooperName, Swarm.GetEnemyContainerInfoByID(6).EnemyType);
            Assert.IsTrue(Object.FindObjectsOfType<Cloth>().Single().enabled);
            EngineHost.RunSeconds(6f);
            Assert.LessOrEqual(Vector3.Distance(Swarm.GetEnemyContainerInfoByID(6).Position, RoundStart.PlayerPosition), 8f);
            // The trooper stays within 8 units of the player and has hit the player once, for 5
            // points.
            Assert.AreEqual(95f, PlayerHealth(), "shot once by the trooper");

            for (var id = 4; id < 7; id++)
                Kill(id, HittableType.Head);
            EngineHost.RunSeconds(1.6f);
            var stash = Bean<IInfoStashManager>();
            Assert.AreEqual(RoundStatus.Win, stash.GetRoundStatus());
            var reward = stash.GetRewardForRound();
            // The reward holds 7 kills at 10 points each (70), 3 headshots at 5 points each (15),
            // a bonus of 50 and no mission points. WinView later shows the mission's 100, so the
            // total is 100 + 70 + 15 + 50 = 235; pick-ups add no points.
            Assert.AreEqual(new[] { 0, 7, 70, 3, 15, Bean<IGameStatusManager>().GetCollectedMoneyCount(), 0, 50 },
                new[] { reward.MissionPoints, reward.KillCount, reward.KillPoints, reward.HeadshotCount, reward.HeadshotPoints,
                    reward.PickUpCount, reward.PickUpPoints, reward.BonusPoints });

            var tasks = Bean<IDailyTasksManager>().GetCurrentTasks();
            Assert.AreEqual(7, tasks.Single(task => task.TaskType == DailyTaskType.KillMobs).CurrentCount);
            Assert.AreEqual(3, tasks.Single(task => task.TaskType == DailyTaskType.MakeHeadshots).CurrentCount);

            var money = Bean<IGoodsManager>().Money;
            EngineHost.RunSeconds(2f);
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
            Assert.AreEqual("Mission 100, kills 7, headshots 3, total 235", Find<WinView>().RewardText.text);
            // Money may rise by more than 235, because collected pick-ups add to it as well.
            Assert.GreaterOrEqual(Bean<IGoodsManager>().Money, money + 235);
        }

        [Test]
        public void RoundIsLostWhenThePlayerDies()
        {
            LoadRound();
            var player = Bean<IPlayerManager>();
            player.HitPlayer(60f, Vector3.zero);
            Assert.IsTrue(player.IsPlayerAlive());
            // Two 60-point hits add up to 120, more than 100 health. The first leaves the player
            // alive and the second kills, and the loss is recorded straight away.
            player.HitPlayer(60f, Vector3.zero);

            Assert.IsFalse(player.IsPlayerAlive());
            Assert.IsFalse(player.AvailableToShoot());
            Assert.AreEqual(RoundStatus.Lose, Bean<IInfoStashManager>().GetRoundStatus());
            player.PlayerShoot(player.GetCurrentPlayerPosition() + Vector3.right);
            // A dead player cannot shoot, but PlayerShoot still turns the player toward the target
            // point.
            Near(Vector3.right, Find<PlayerManager>().transform.forward);

            EngineHost.RunSeconds(2.1f);
            // The menu loads 2.1 seconds after the loss, with no bonus and with the lose view
            // shown.
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
            Assert.AreEqual(0, Bean<IInfoStashManager>().GetRewardForRound().BonusPoints);
            Assert.IsTrue(Find<LoseView>().gameObject.activeSelf);
        }

        [Test]
        public void RemoteMultipliersScaleHealthAndDamage()
        {
            var remote = Substitute.For<IRemoteConfigManager>();
            // The NSubstitute mock returns multipliers only for these two parameters.
            remote.GetDoubleValue(RemoteConfigParameterName.MobHealth).Returns(1.5);
            remote.GetDoubleValue(RemoteConfigParameterName.MobDamage).Returns(2.0);
            LoadRound(null, remote);
            EngineHost.RunSeconds(2.1f);

            // A 1.5 health multiplier turns the enemies' 100 HP into 150.
            Assert.AreEqual(150f, Swarm.GetEnemyContainerInfoByID(0).MaxHP);
            while (PlayerHealth() == 100f)
                EngineHost.RunFrames(1);
            // With a damage multiplier of 2, the first enemy hit takes 20 of the player's 100
            // health.
            Assert.AreEqual(80f, PlayerHealth());
        }
    }
}
