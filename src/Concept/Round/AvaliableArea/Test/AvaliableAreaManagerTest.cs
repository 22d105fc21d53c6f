/*
 * Loads a test scene with mocked pool and player managers and checks that the area manager scales
 * the wall, places the next-point marker and swaps wall prefabs.
 */
namespace Brarorix.Concept.Round.AvaliableArea.Test
{
    using System.Collections;
    using Common.Pool;
    using Common.TestHelpers;
    using Player;
    using Injectro.Test.Integration;
    using NSubstitute;
    using NUnit.Framework;
    using UnityEngine;
    using UnityEngine.TestTools;

    public class AvaliableAreaManagerTest : BaseLoadSceneForTest
    {
        protected override string SceneName
        {
            get
            {
                return "AvaliableAreaManagerTestScene";
            }
        }

        [UnityTest]
        public IEnumerator AvaliableAreaManagerTestWithEnumeratorPasses()
        {
            var poolManager = TestUtils.Mock<IPoolManager>();
            // The pool mock instantiates a new copy of the requested prefab on each call, which
            // gives the objects the "(Clone)" names searched for below.
            poolManager.GetFromPool(Arg.Any<GameObject>()).Returns(
                info => { return Object.Instantiate(((GameObject)info[0])); });
            var playerManager = TestUtils.Mock<IPlayerManager>();
            // A player fixed at the origin gives the near-wall check a stable position.
            playerManager.GetCurrentPlayerPosition().Returns(Vector3.zero);

            yield return LoadScene();

            var avaliableAreaManager = context.GetBean<IAvaliableAreaManager>();
            avaliableAreaManager.SetSphereArea(Vector3.one, 10f);
            var wall = GameObject.Find("InvisibleWallMeshEmpty(Clone)");
            Assert.NotNull(wall);
            // Radius 10 plus the margin of 10 yields a scale of 20 on each axis.
            Assert.AreEqual(Vector3.one * 20f, wall.transform.localScale);

            avaliableAreaManager.RoutePointUpdated(Vector3.zero, Vector3.one);
            var mark = GameObject.Find("NextPointMarker(Clone)");
            Assert.NotNull(mark);
            // The marker moves to the next route point, (1,1,1).
            Assert.AreEqual(Vector3.one, mark.transform.position);

            avaliableAreaManager.SwapSphereAreaType(InvisibleWallType.Dark);
            wall = GameObject.Find("InvisibleWallMeshDark(Clone)");
            Assert.NotNull(wall);
        }
    }
}
