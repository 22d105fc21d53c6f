/*
 * Drives a loaded round through its scene-context beans and the EngineHost clock, and checks the
 * results. Each test begins with LoadRound from RoundTest, which seeds Unity's random generator
 * and starts the first mission. The tests check that the managers resolve, then exercise UI marks,
 * ammo and reload timing, the camera modes, input dispatch, the sector path map and pick-up
 * collection. Engine time only advances through EngineHost.RunFrames and RunSeconds, so every
 * assertion about timing counts from those calls.
 */
using System.Collections.Generic;
using Brarorix.Concept.Global.Goods;
using Brarorix.Concept.Global.Start;
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.GameStatus;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Path;
using Brarorix.Concept.Round.PickUp;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.UIMark;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brarorix.Tests.Round
{
    public class RoundSceneTest : RoundTest
    {
        [Test]
        public void RoundSceneResolvesItsBeansAndStartsWithTheFirstWeapon()
        {
            LoadRound();

            Assert.AreEqual("RoundMainT1_1", SceneManager.GetActiveScene().name);
            Assert.IsNotNull(Bean<IPlayerManager>());
            Assert.IsNotNull(Bean<IInputManager>());
            Assert.IsNotNull(Bean<ICameraManager>());
            Assert.IsNotNull(Bean<IPathManager>());
            Assert.IsNotNull(Bean<IPickUpManager>());
            Assert.IsNotNull(Bean<IGameStatusManager>());
            // The first mission starts the inventory on the weapon config whose ID is 1.
            Assert.AreEqual(1, Bean<IInventoryManager>().GetCurrentWeaponConfig().ID);

            var marks = Bean<IUIMarkManager>();
            var id = marks.ShowMark(UIMarkType.Waypoint, Vector3.zero);
            // A shown mark is only laid out on the next frame, so one frame runs before the first
            // child of the UIMarkManager is read; its anchored position is the screen point that
            // Camera.main projects from the mark's world position.
            EngineHost.RunFrames(1);
            var mark = Find<UIMarkManager>().transform.GetChild(0);
            Assert.AreEqual("Waypoint", mark.GetComponent<Text>().text);
            Assert.AreEqual((Vector2) Camera.main.WorldToScreenPoint(Vector3.zero), ((RectTransform) mark).anchoredPosition);
            marks.HideMark(id);
            // After HideMark and one more frame the manager has no children left, so a hidden mark
            // is removed rather than just disabled.
            EngineHost.RunFrames(1);
            Assert.AreEqual(0, Find<UIMarkManager>().transform.childCount);
        }

        [Test]
        public void EmptyClipReloads()
        {
            LoadRound();
            var inventory = Bean<IInventoryManager>();

            // The first 29 calls still leave a round to shoot and the 30th empties the clip, which
            // starts the reload.
            for (var i = 0; i < 29; i++)
                inventory.DecreaseAmmo();
            Assert.IsTrue(inventory.AvailableToShoot());
            inventory.DecreaseAmmo();
            Assert.IsFalse(inventory.AvailableToShoot());

            // The reload finishes between 1.4 and 1.6 seconds after the clip empties: it is still
            // unavailable at 1.4 and available again after another 0.2.
            EngineHost.RunSeconds(1.4f);
            Assert.IsFalse(inventory.AvailableToShoot());
            EngineHost.RunSeconds(0.2f);
            Assert.IsTrue(inventory.AvailableToShoot());
        }

        [Test]
        public void CameraModesFollowAMovingTarget()
        {
            LoadRound();
            var cameraManager = Find<CameraManager>();
            var camera = Camera.main.transform;
            var target = new GameObject("Target").transform;
            cameraManager.SetFollowTarget(target);

            // Hard follow puts the camera exactly on the target within a single frame.
            cameraManager.SetMode(CameraBehaviourNames.HardFollowName);
            target.position = new Vector3(3f, 0f, 2f);
            EngineHost.RunFrames(1);
            Near(target.position, camera.position);

            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            target.position = new Vector3(3f, 0f, 5f);
            // After 3 seconds the basic camera has settled 3 units above and 5 behind the target
            // at (3, 0, 5), which is (3, 3, 0), and it looks at the target.
            EngineHost.RunSeconds(3f);
            Near(new Vector3(3f, 3f, 0f), camera.position);
            Near((target.position - camera.position).normalized, camera.forward);

            cameraManager.SetMode(CameraBehaviourNames.OrbitCameraName);
            EngineHost.RunSeconds(3f);
            // The orbit camera turns around the point (3, 3, 5) at a distance of 5; after 3
            // seconds it has turned 90 degrees about y, so (0, 0, -5) becomes (-5, 0, 0) and the
            // camera sits at (-2, 3, 5).
            Near(new Vector3(3f, 3f, 5f) + Quaternion.Euler(0f, 90f, 0f) * new Vector3(0f, 0f, -5f), camera.position);

            cameraManager.SetMode(CameraBehaviourNames.ControllableOrbitCameraName);
            var input = Bean<IInputManager>();
            // Fifty frames of horizontal input at -1 bring the controllable orbit back to (3, 3,
            // 0), behind the target again.
            for (var i = 0; i < 50; i++)
            {
                input.RaiseInputEvent(InputType.Horizontal, -1f, true);
                EngineHost.RunFrames(1);
            }
            Near(new Vector3(3f, 3f, 0f), camera.position);

            cameraManager.SetMode(CameraBehaviourNames.HardControllThirdPersonCameraBehaviourName);
            EngineHost.RunFrames(1);
            // One frame after switching, the third person camera sits at (0.6, 1.7, -2) from the
            // target at (3, 0, 5), and its shoot ray points along world forward.
            Near(new Vector3(3.6f, 1.7f, 3f), camera.position);
            Near(Vector3.forward, Bean<ICameraManager>().GetShootRay().direction);
        }

        [Test]
        public void InputEventsReachTheirSubscribers()
        {
            LoadRound();
            var input = Bean<IInputManager>();
            var values = new List<float>();
            input.SubscribeToInputEvent(InputType.Vertical, values.Add);
            input.SubscribeToInputEvent(InputType.Shoot, values.Add);
            // With sensitivity 2, a Vertical event raised with true arrives doubled (0.5 becomes
            // 1) and one raised with false arrives unchanged. Shoot with true also arrives
            // unchanged at 1, so Shoot is not scaled here.
            input.SetSensivity(2f);

            input.RaiseInputEvent(InputType.Vertical, 0.5f, true);
            input.RaiseInputEvent(InputType.Vertical, 0.5f, false);
            input.RaiseInputEvent(InputType.Shoot, 1f, true);

            // Both subscriptions feed one list, so the values must arrive in the order they were
            // raised.
            CollectionAssert.AreEqual(new[] { 1f, 0.5f, 1f }, values);
        }

        [Test]
        public void PathMapHasSectorsNeighboursAndBlockedSectors()
        {
            LoadRound();
            var path = Bean<IPathManager>();

            Assert.IsTrue(path.DirectionsMapInited());
            // The map is a 10-wide grid of 2-unit sectors starting at -10. Sector = row * 10 +
            // column, so (-5, -7) gives column 2 and row 1, which is sector 12, and the position
            // of a sector is its centre. A point past 10 on x or z gives a negative sector.
            Assert.AreEqual(2f, path.GetSectorSize());
            Assert.AreEqual(0, path.GetSector(new Vector3(-9.5f, 0f, -9.5f)));
            Assert.AreEqual(12, path.GetSector(new Vector3(-5f, 0f, -7f)));
            Assert.AreEqual(new Vector3(-5f, 0f, -7f), path.GetSectorPosition(12));
            Assert.Less(path.GetSector(new Vector3(11f, 0f, 0f)), 0);
            Assert.Less(path.GetSector(new Vector3(0f, 0f, -11f)), 0);

            var around = new List<int>();
            // The corner sector 0 has only three neighbours, while the inner sector 12 has all
            // eight around it.
            path.GetAroundSectorsNonAlloc(0, ref around);
            CollectionAssert.AreEquivalent(new[] { 1, 10, 11 }, around);
            around.Clear();
            path.GetAroundSectorsNonAlloc(12, ref around);
            CollectionAssert.AreEquivalent(new[] { 1, 2, 3, 11, 13, 21, 22, 23 }, around);

            // The sector at (0, 0, 1) lies inside the wall.
            var wall = path.GetSector(new Vector3(0f, 0f, 1f));
            Assert.IsFalse(path.IsSectorWalkable(wall));
            Assert.IsTrue(path.IsSectorWalkable(0));
            // Straight behind the wall, the way to the player goes around it.
            var direction = path.GetDirection(new Vector3(0.5f, 0f, 3f));
            // The direction stays flat (y is 0) and has a sideways part of more than 0.5.
            Assert.Greater(Mathf.Abs(direction.x), 0.5f);
            Assert.AreEqual(0f, direction.y);
            var near = RoundStart.PlayerPosition + new Vector3(0.5f, 0f, 0.5f);
            // Close to the player, the direction points straight at the player's position.
            Near((RoundStart.PlayerPosition - near).normalized, path.GetDirection(near));
        }

        [Test]
        public void DroppedPickUpIsCollected()
        {
            LoadRound();
            var coin = new GameObject("Coin");
            var money = Bean<IGoodsManager>().Money;

            // A null drop is simply ignored, so the round goes on.
            Bean<IPickUpManager>().DropPickUp(null, Vector3.zero);
            Bean<IPickUpManager>().DropPickUp(new PickUpDrop { PickUpPrefab = coin, MoneyCount = 5, Chance = 1f },
                RoundStart.PlayerPosition + new Vector3(0f, 1f, 4f));
            // The coin lands 4 units ahead of the player and 1 unit up. It is not collected after
            // 0.5 seconds but is by 1 second, and its 5 money go both to the round's count and to
            // the global goods.
            EngineHost.RunSeconds(0.5f);
            Assert.AreEqual(0, Bean<IGameStatusManager>().GetCollectedMoneyCount());

            EngineHost.RunSeconds(0.5f);
            Assert.AreEqual(5, Bean<IGameStatusManager>().GetCollectedMoneyCount());
            Assert.AreEqual(money + 5, Bean<IGoodsManager>().Money);
        }
    }
}
