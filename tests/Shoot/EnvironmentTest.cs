/*
 * Covers the round's surroundings. Location objects (crate, barrel and fire) take hits, break,
 * explode and hurt whoever stands nearby. On the route mission, the invisible area wall shows near
 * the player and grows to reach each next route point after a wave is cleared. Enemies and the
 * player are moved by hand so that their distance to each object is known exactly.
 */
using Brarorix.Concept.Round.AvaliableArea;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.Player;
using Brarorix.Tests.Round;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Shoot
{
    public class EnvironmentTest : RoundTest
    {
        [Test]
        public void LocationObjectsBreakDetonateAndHurt()
        {
            LoadRound();
            var environment = Bean<IEnvironmentManager>();
            var objects = Find<LocationContent>().EnvironmentObjects;
            var crate = objects[0];
            var barrel = objects[1];
            var fire = objects[2];
            // A second fire, far off: each fire hurts the enemies in its own radius.
            var fire2 = Object.Instantiate(fire);
            fire2.transform.position += Vector3.left * 20f;
            Find<LocationContent>().EnvironmentObjects = new[] { crate, barrel, fire, fire2 };
            // The objects are set up again so the manager also registers the cloned fire.
            environment.InitEnvironmentObjects();

            // A crate breaks only once its hits reach 60 in total: it is still active after the
            // first 30 and hidden after the second.
            environment.TransmitHit(crate, 30f, crate.transform.position);
            Assert.IsTrue(crate.gameObject.activeSelf);
            environment.TransmitHit(crate, 30f, crate.transform.position);
            Assert.IsFalse(crate.gameObject.activeSelf);

            EngineHost.RunSeconds(2.1f);
            // Enemy 0 is moved 3 units from the barrel; a 20-point hit makes the barrel explode
            // and kill it, while enemy 1, further away, keeps all 100 HP.
            Part(0).transform.parent.position = barrel.transform.position + Vector3.right * 3f;
            environment.TransmitHit(barrel, 20f, barrel.transform.position);
            Assert.IsTrue(Swarm.GetEnemyContainerInfoByID(0).IsDead);
            Assert.AreEqual(100f, Swarm.GetEnemyContainerInfoByID(1).CurrentHP);

            // The fire hurts what stands in its radius: the enemies a half second's damage every half
            // second (body and head), the first one in after a long wait too, the player each frame.
            for (var i = 0; i < 50; i++)
            {
                // Both enemies are put back on their fire every frame, because their own movement
                // would carry them out of its radius.
                Part(1).transform.parent.position = fire.transform.position;
                Part(2).transform.parent.position = fire2.transform.position;
                EngineHost.RunFrames(1);
            }
            // Each fire hurts only the enemy inside its own radius, and over these 50 frames each
            // enemy loses 20 HP.
            Assert.AreEqual(80f, Swarm.GetEnemyContainerInfoByID(1).CurrentHP);
            Assert.AreEqual(80f, Swarm.GetEnemyContainerInfoByID(2).CurrentHP);
            Kill(1);
            Find<PlayerManager>().transform.position = fire.transform.position + Vector3.left;
            EngineHost.RunSeconds(1f);
            // The player stands 1 unit from the fire; one second costs 10 health, and the 0.1
            // tolerance allows for frame-by-frame damage.
            Assert.AreEqual(90f, PlayerHealth(), 0.1f);
        }

        [Test]
        public void AreaWallFollowsTheRouteAndShowsNearThePlayer()
        {
            LoadRound("RoundMainT1_2");
            var wall = GameObject.Find("InvisibleWallMeshEmpty (Clone)");
            // At the start the area wall is scaled to 20 on every axis.
            Assert.AreEqual(Vector3.one * 20f, wall.transform.localScale);
            var player = Find<PlayerManager>().transform;
            var show = Animator.StringToHash("Show");
            EngineHost.RunFrames(1);
            Assert.IsFalse(wall.GetComponent<Animator>().GetBool(show));
            player.position = new Vector3(0f, 0f, 19f);
            EngineHost.RunFrames(1);
            // The wall's Show flag turns on with the player at z = 19, near its edge, and off
            // again at the first route point.
            Assert.IsTrue(wall.GetComponent<Animator>().GetBool(show));
            player.position = Concept.Global.Start.ShootStart.RoutePoints[0];
            EngineHost.RunFrames(1);
            Assert.IsFalse(wall.GetComponent<Animator>().GetBool(show));

            // A cleared wave but the last: the area reaches the next point, marked, and the player
            // walks there before the next wave comes.
            var route = Find<PlayerRouteManager>();
            Assert.IsFalse(route.WaveCleared(true, null));
            EngineHost.RunSeconds(2.1f);
            // Four enemies of the first wave were alive to kill.
            Assert.AreEqual(4, KillEnemies());
            EngineHost.RunSeconds(1.6f);
            var next = route.RoutePoints[1].position;
            var marker = GameObject.Find("NextPointMarker (Clone)");
            Assert.AreEqual(next, marker.transform.position);
            Assert.IsTrue(marker.activeSelf);
            // 1.6 seconds after the kills, the marker stands on the next route point. The wall's
            // scale becomes 10 plus the distance between the first two route points.
            Assert.AreEqual(Vector3.one * (10f + Vector3.Distance(route.RoutePoints[0].position, next)), wall.transform.localScale);
            EngineHost.RunSeconds(1f);
            Assert.AreNotEqual(next, player.position);
            // One second later the player is still walking, and no new enemies are alive yet.
            Assert.AreEqual(0, KillEnemies());

            EngineHost.RunSeconds(5f);
            // Within five more seconds the player has reached the point and the marker is hidden;
            // the next wave, of three enemies, arrives within 3 seconds.
            Assert.AreEqual(next, player.position);
            Assert.IsFalse(marker.activeSelf);
            RunUntil(() => KillEnemies() == 3, 3f);
            Assert.IsFalse(route.WaveCleared(false, null));
        }
    }
}
