/*
 * Plays boss rounds through the RoundTest helpers, advancing time with EngineHost and RunUntil.
 * ClearWaves brings a round to the moment its boss arrives; each test then checks the boss's
 * route, its actions through the animator's AnimationState integer, hits and the health text, the
 * round result, and that Deinit after banishment or death leaves the pooled model alone.
 */
using System.Linq;
using Brarorix.Concept.Common.Pool;
using Brarorix.Concept.Global.InfoStash;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Round.Boss;
using Brarorix.Concept.Round.GameUI;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Tests.Round;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Boss
{
    public class BossTest : RoundTest
    {
        private static readonly int AnimationState = Animator.StringToHash("AnimationState");

        /// <summary>
        /// Clears the round's two waves, the player walking to the next route point between them,
        /// until the boss comes.
        /// </summary>
        private static GameUIController ClearWaves(string scene)
        {
            LoadRound(scene);
            var player = Find<PlayerManager>().transform;
            var ui = Find<GameUIController>();
            // 2.1 s in, KillEnemies is expected to report the four enemies of the first wave.
            EngineHost.RunSeconds(2.1f);
            Assert.AreEqual(4, KillEnemies());
            // Vector3's == allows a 1e-5 gap, so a walking player can meet this exact-looking
            // position test.
            RunUntil(() => player.position == ShootStart.RoutePoints[1], 8f);
            // Right on arrival nothing is left; the second wave's three are expected within the
            // next 5 s.
            Assert.AreEqual(0, KillEnemies());
            RunUntil(() => KillEnemies() == 3, 5f);
            RunUntil(() => ui.BossHPDisplay.activeSelf, 3f);
            return ui;
        }

        [Test]
        public void SimpleBossWalksItsRouteActsAndCelebrates()
        {
            var ui = ClearWaves("RoundMainT1_24");
            // The text reads the boss name, then current and maximum HP.
            Assert.AreEqual("Brute 300/300", ui.BossHPText.text);

            var boss = Object.FindObjectOfType<SimpleBoss>().GetBossTransform();
            var animator = boss.GetComponent<Animator>();
            RunUntil(() => boss.position == BossStart.Route[1], 10f);
            // Its first action, summoning once, is counted out once it stands; then the melee
            // attack, with no end.
            EngineHost.RunFrames(3);
            Assert.AreEqual((int) BossAnimationState.Action, animator.GetInteger(AnimationState));
            var health = PlayerHealth();
            // 0.5 s after the Action state shows the player is still unhurt; by 0.7 s the melee
            // has hit.
            EngineHost.RunSeconds(0.5f);
            Assert.AreEqual(health, PlayerHealth());
            EngineHost.RunSeconds(0.2f);
            Assert.Less(PlayerHealth(), health);

            // A 1000 damage hit ends the player at once: Celebrate is set within the same call and
            // the round is lost.
            Find<PlayerManager>().HitPlayer(1000f, Vector3.zero);
            Assert.AreEqual((int) BossAnimationState.Celebrate, animator.GetInteger(AnimationState));
            Assert.AreEqual(RoundStatus.Lose, Find<IInfoStashManager>().GetRoundStatus());

            // Banished, it keeps no hold on its pooled model, which the pool may hand to another.
            var simple = Object.FindObjectOfType<SimpleBoss>();
            Find<BossManager>().BanishCurrentBoss();
            var pool = Bean<IPoolManager>();
            // The model is drawn from the pool after banishment; staying active after the later
            // Deinit shows the boss no longer touches it.
            var model = pool.GetFromPool(pool.PrefabOf(boss.gameObject));
            simple.Deinit();
            Assert.IsTrue(model.activeSelf);
        }

        [Test]
        public void AMeleeSwingPlayedFasterLandsItsHitSooner()
        {
            // A 2 s clip at speed 2 lasts 1 s; the hit is expected 0.5 s from now, with 0.001 s of
            // tolerance for float rounding.
            var swing = new MeleeAttakStuff.MeleeAttakAnimationStuff { MeleeAttakAnimationClip = new AnimationClip { length = 2f }, MeleeAttakAnimationSpeed = 2f };
            var melee = new MeleeAttakStuff { MeleeAttakAnimationClips = new[] { swing } };
            melee.StartAttackHit();
            Assert.AreEqual(Time.time + 0.5f, melee.HitConfirmeTime, 0.001f);
        }

        [Test]
        public void PencilBossComesAfterTheWavesSummonsAttacksAndDiesWinningTheRound()
        {
            var ui = ClearWaves("RoundMainT1_Boss");
            Assert.AreEqual("Pencil 500/500", ui.BossHPText.text);

            // At its route's end it cycles its pattern: a wave of minions around itself, then the
            // area attack hitting the player after its swing, then the next wave.
            var pencil = Object.FindObjectOfType<PencilBoss>();
            var boss = pencil.GetBossTransform();
            // Waits until the swarm knows an enemy with ID 7, the wave's first minion.
            RunUntil(() => Swarm.GetEnemyContainerInfoByID(7).ID == 7, 12f);
            Assert.AreEqual(BossStart.Route[1], boss.position);
            foreach (var id in new[] { 7, 8 })
                Assert.Less(Vector3.Distance(boss.position, Swarm.GetEnemyContainerInfoByID(id).Position), 3f);
            Assert.AreEqual(2, KillEnemies());
            var health = PlayerHealth();
            // The area attack must hurt the player within 6 s, then a wave of three follows.
            RunUntil(() => PlayerHealth() < health, 6f);
            RunUntil(() => KillEnemies() == 3, 5f);

            var manager = Find<BossManager>();
            var hpEvents = 0;
            manager.AddListener(new BossHPChangedEvent(), hpEvent => hpEvents++);
            var body = boss.GetComponentsInChildren<BossHittable>().First(part => part.HittableType == HittableType.Body);
            var animator = boss.GetComponent<Animator>();
            // The first 50 drops the text to 450/500 and raises one HP event but no Hit trigger;
            // the second 50 sets it.
            manager.TransmitHit(body, 50f, body.transform.position);
            Assert.AreEqual("Pencil 450/500", ui.BossHPText.text);
            Assert.AreEqual(1, hpEvents);
            Assert.IsFalse(animator.GetTrigger("Hit"));
            manager.TransmitHit(body, 50f, body.transform.position);
            Assert.IsTrue(animator.GetTrigger("Hit"));

            manager.TransmitHit(body, 1000f, body.transform.position);
            Assert.AreEqual((int) BossAnimationState.Die, animator.GetInteger(AnimationState));
            // 2.9 s after death a further hit leaves the HP display up; 0.2 s later it is gone and
            // the round counts as won.
            EngineHost.RunSeconds(2.9f);
            manager.TransmitHit(body, 50f, body.transform.position);
            Assert.IsTrue(ui.BossHPDisplay.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.IsFalse(ui.BossHPDisplay.activeSelf);
            Assert.AreEqual(RoundStatus.Win, Find<IInfoStashManager>().GetRoundStatus());
            var pool = Bean<IPoolManager>();
            var model = pool.GetFromPool(pool.PrefabOf(boss.gameObject));
            pencil.Deinit();
            Assert.IsTrue(model.activeSelf);
        }
    }
}
