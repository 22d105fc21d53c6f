using Brarorix.Concept.Round.AvaliableArea;
using Brarorix.Concept.Round.Environment;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Swarm;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;

namespace Brarorix.Tests.Shoot
{
    public class EnvironmentTest : RoundTest
    {
        [Test]
        public void LocationObjectsBreakDetonateAndHurt()
        {
            LoadRound("RoundMainT1_1");
            var environment = Find<IEnvironmentManager>();
            var objects = Find<LocationContent>().EnvironmentObjects;
            var crate = objects[0];
            var barrel = objects[1];
            var fire = objects[2];

            environment.TransmitHit(crate, 30f, crate.transform.position);
            Assert.IsTrue(crate.gameObject.activeSelf);
            environment.TransmitHit(crate, 30f, crate.transform.position);
            Assert.IsFalse(crate.gameObject.activeSelf);

            var near = Target<SwarmHittable>(barrel.transform.position + Vector3.right * 3f);
            var far = Target<SwarmHittable>(barrel.transform.position + Vector3.left * 6f);
            environment.TransmitHit(barrel, 20f, barrel.transform.position);
            swarm.Received(1).TransmitHit(near, 100f, Arg.Any<Vector3>(), false);
            swarm.DidNotReceive().TransmitHit(far, Arg.Any<float>(), Arg.Any<Vector3>(), Arg.Any<bool>());

            // The fire hurts what stands in its radius: the enemies a half second's damage every half
            // second, the first one in after a long wait too, the player each frame.
            EngineHost.RunSeconds(30f);
            far.transform.position = fire.transform.position;
            var player = Find<PlayerManager>();
            EngineHost.RunSeconds(1f);
            swarm.Received(2).TransmitHit(far, 5f, Arg.Any<Vector3>(), false);
            Assert.IsTrue(player.IsPlayerAlive());
            player.transform.position = fire.transform.position + Vector3.left;
            EngineHost.RunSeconds(11f);
            Assert.IsFalse(player.IsPlayerAlive());
        }

        [Test]
        public void AreaWallFollowsTheRouteAndShowsNearThePlayer()
        {
            LoadRound("RoundMainT1_2");
            var wall = GameObject.Find("InvisibleWallMeshEmpty (Clone)");
            Assert.AreEqual(Vector3.one * 20f, wall.transform.localScale);
            var player = Find<PlayerManager>().transform;
            var show = Animator.StringToHash("Show");
            EngineHost.RunFrames(1);
            Assert.IsFalse(wall.GetComponent<Animator>().GetBool(show));
            player.position = new Vector3(0f, 0f, 19f);
            EngineHost.RunFrames(1);
            Assert.IsTrue(wall.GetComponent<Animator>().GetBool(show));
            player.position = Concept.Global.Start.ShootStart.RoutePoints[0];
            EngineHost.RunFrames(1);
            Assert.IsFalse(wall.GetComponent<Animator>().GetBool(show));

            // A cleared wave: the area reaches the next point, marked, and the player walks there.
            var route = Find<PlayerRouteManager>();
            var arrived = 0;
            Assert.IsFalse(route.WaveCleared(true, () => arrived++));
            Assert.IsTrue(route.WaveCleared(false, () => arrived++));
            var next = route.RoutePoints[1].position;
            var marker = GameObject.Find("NextPointMarker (Clone)");
            Assert.AreEqual(next, marker.transform.position);
            Assert.IsTrue(marker.activeSelf);
            Assert.AreEqual(Vector3.one * (10f + Vector3.Distance(route.RoutePoints[0].position, next)), wall.transform.localScale);
            EngineHost.RunSeconds(1f);
            Assert.AreEqual(0, arrived);
            scenario.GetEventsProcessor().DidNotReceive().PlayerReachedFinalRoutePoint();

            EngineHost.RunSeconds(5f);
            Assert.AreEqual(next, player.position);
            Assert.AreEqual(1, arrived);
            Assert.IsFalse(marker.activeSelf);
            scenario.GetEventsProcessor().Received(1).PlayerReachedFinalRoutePoint();
            Assert.IsFalse(route.WaveCleared(false, () => arrived++));
        }
    }
}
