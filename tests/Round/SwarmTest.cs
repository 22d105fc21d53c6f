using System.Linq;
using System.Reflection;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.RemoteConfig;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Round.GameStatus;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Core;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brarorix.Tests.Round
{
    public class SwarmTest : RoundTest
    {
        private static SwarmManager Swarm => Find<SwarmManager>();

        private static SwarmHittable Part(int enemyId, HittableType type)
        {
            return Object.FindObjectsOfType<SwarmHittable>().First(part => part.EnemyID == enemyId && part.HittableType == type);
        }

        private static void Kill(int enemyId, HittableType type = HittableType.Body)
        {
            var part = Part(enemyId, type);
            Swarm.TransmitHit(part, 1000f, part.transform.position);
        }

        private static float PlayerHealth()
        {
            return (float) typeof(PlayerManager).GetField("health", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<PlayerManager>());
        }

        [Test]
        public void WaveWalksAroundAttacksAndDiesByHeadshot()
        {
            LoadRound();
            EngineHost.RunSeconds(2.1f);
            for (var id = 0; id < 4; id++)
                Near(SwarmStart.SpawnPoints[id / 2], Swarm.GetEnemyContainerInfoByID(id).Position, 1.1f);
            EngineHost.RunSeconds(1f);

            var closest = float.MaxValue;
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
            var attacker = Enumerable.Range(0, 4).Select(Swarm.GetEnemyContainerInfoByID)
                .OrderBy(info => Vector3.Distance(info.Position, RoundStart.PlayerPosition)).First();
            Assert.LessOrEqual(Vector3.Distance(attacker.Position, RoundStart.PlayerPosition), 1.5f);

            var head = Part(attacker.ID, HittableType.Head);
            Swarm.TransmitHit(head, 60f, head.transform.position);
            Assert.AreEqual(40f, Swarm.GetEnemyContainerInfoByID(attacker.ID).CurrentHP);
            Swarm.TransmitHit(head, 60f, head.transform.position);
            Assert.IsTrue(Swarm.GetEnemyContainerInfoByID(attacker.ID).IsDead);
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
            Assert.IsFalse(Swarm.GetEnemyContainerInfoByID(4).ID == 4);

            Kill(3);
            EngineHost.RunSeconds(1.6f + 2.1f);
            Assert.AreEqual(SwarmStart.TrooperName, Swarm.GetEnemyContainerInfoByID(6).EnemyType);
            Assert.IsTrue(Object.FindObjectsOfType<Cloth>().Single().enabled);
            EngineHost.RunSeconds(6f);
            Assert.LessOrEqual(Vector3.Distance(Swarm.GetEnemyContainerInfoByID(6).Position, RoundStart.PlayerPosition), 8f);
            Assert.AreEqual(95f, PlayerHealth(), "shot once by the trooper");

            for (var id = 4; id < 7; id++)
                Kill(id, HittableType.Head);
            EngineHost.RunSeconds(1.6f);
            var stash = Bean<IInfoStashManager>();
            Assert.AreEqual(RoundStatus.Win, stash.GetRoundStatus());
            var reward = stash.GetRewardForRound();
            Assert.AreEqual(new[] { 0, 7, 70, 3, 15, Bean<IGameStatusManager>().GetCollectedMoneyCount(), 0, 50 },
                new[] { reward.MissionPoints, reward.KillCount, reward.KillPoints, reward.HeadshotCount, reward.HeadshotPoints,
                    reward.PickUpCount, reward.PickUpPoints, reward.BonusPoints });

            EngineHost.RunSeconds(2f);
            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
        }

        [Test]
        public void RoundIsLostWhenThePlayerDies()
        {
            LoadRound();
            EngineHost.RunSeconds(25f);

            Assert.AreEqual("Menu", SceneManager.GetActiveScene().name);
            Assert.AreEqual(RoundStatus.Lose, Bean<IInfoStashManager>().GetRoundStatus());
            Assert.AreEqual(0, Bean<IInfoStashManager>().GetRewardForRound().BonusPoints);
        }

        [Test]
        public void RemoteMultipliersScaleHealthAndDamage()
        {
            var remote = Substitute.For<IRemoteConfigManager>();
            remote.GetDoubleValue(RemoteConfigParameterName.MobHealth).Returns(1.5);
            remote.GetDoubleValue(RemoteConfigParameterName.MobDamage).Returns(2.0);
            LoadRound(remote);
            EngineHost.RunSeconds(2.1f);

            Assert.AreEqual(150f, Swarm.GetEnemyContainerInfoByID(0).MaxHP);
            while (PlayerHealth() == 100f)
                EngineHost.RunFrames(1);
            Assert.AreEqual(80f, PlayerHealth());
        }
    }
}
