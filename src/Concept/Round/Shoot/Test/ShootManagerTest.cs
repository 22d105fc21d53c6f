/*
 * Play-mode tests for ShootManager: each test loads a scene with mocked player, swarm, camera,
 * inventory and input managers, grabs the shoot callback ShootManager registers with the mocked
 * input, and invokes it directly. Scene objects come from ShootManagerTestStuff, with a weapon
 * config and a camera rotation picked by index per test. Hits are verified through calls to the
 * mocked swarm manager's TransmitHit, whose second argument is the damage.
 */
using System.Collections;
using System.Linq;
using Brarorix.Concept.Round.Camera;
using Brarorix.Concept.Round.Input;
using Brarorix.Concept.Round.Inventory;
using Brarorix.Concept.Round.Player;
using Brarorix.Concept.Round.Shoot;
using Brarorix.Concept.Round.Swarm;
using Brarorix.Injectro.Test.Integration;
using NSubstitute;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.TestTools;

namespace Brarorix.Concept.Round.Shoot.Test
{
    public class ShootManagerTest : BaseLoadSceneForTest
    {
        protected override string SceneName => "ShootManagerTestScene";

        private ISwarmManager swarmManager;
        private IShootManager shootManager;
        /// <summary>
        /// Captured from SubscribeToInputEvent in PrepareForTest; invoking it with 1 is a trigger
        /// pull.
        /// </summary>
        private System.Action<float> shootAction;
       
        [UnityTest]
        public IEnumerator Shooting_Test()
        {
            yield return PrepareForTest(0);
            // Loads weapon 0 into ShootManager; without it shots would have no config.
            shootManager.WeaponChanged();

            shootAction.Invoke(1f);
            // The 0.1 s waits space the shots so each one must clear the cooldown on its own.
            yield return new WaitForSeconds(0.1f);

            RotateCamera(0);
            shootAction.Invoke(1f);
            yield return new WaitForSeconds(0.1f);

            RotateCamera(1);
            shootAction.Invoke(1f);
            yield return new WaitForSeconds(0.1f);

            // Four shots are fired, the last with the wall active; exactly two must reach a swarm
            // hittable.
            FindObjectOfType<ShootManagerTestStuff>().TestWall.SetActive(true);
            shootAction.Invoke(1f);
            yield return new WaitForSeconds(0.1f);
            
            swarmManager.Received(2).TransmitHit(Arg.Any<Hittable>(), Arg.Any<float>(), Arg.Any<Vector3>(), false);
        }
        
        [UnityTest]
        public IEnumerator FireRate_Test()
        {
            yield return PrepareForTest(1);
            shootManager.WeaponChanged();
            
            var shootCount = 0;
            // Counts swarm hits, so each trigger pull is expected to land exactly one hit.
            swarmManager.When(manager => manager.TransmitHit(Arg.Any<Hittable>(), Arg.Any<float>(), Arg.Any<Vector3>(), false))
                .Do(info => shootCount++);
            var time = Time.time;
            // Invoking every frame for one second leaves the cooldown as the only limit; 9 to 11
            // allows for frame timing around a rate near 10 per second.
            while (Time.time-time < 1f)
            {
                shootAction.Invoke(1f);
                yield return new WaitForEndOfFrame();
            }

            Assert.That(shootCount, Is.InRange(9,11));
        }
        
        [UnityTest]
        public IEnumerator Scatter_Test()
        {
            yield return PrepareForTest(2);
            shootManager.WeaponChanged();
            RotateCamera(2);

            var time = 0f;
            // Time is summed from deltaTime, firing every frame for about one second so scatter
            // spreads the shots.
            while (true)
            {
                shootAction.Invoke(1f);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
                if (time >= 1f)
                {
                    break;
                }
            }
            
            var testStuff = FindObjectOfType<ShootManagerTestStuff>();
            var smallTarget = testStuff.SmallHittable;
            var bigTarget = testStuff.BigHittable;
            
            // Both targets must have been hit at least once by the scattered shots.
            swarmManager.Received().TransmitHit(smallTarget, Arg.Any<float>(), Arg.Any<Vector3>(), false);
            swarmManager.Received().TransmitHit(bigTarget, Arg.Any<float>(), Arg.Any<Vector3>(), false);
        }
        
        [UnityTest]
        public IEnumerator Range_Test()
        {
            yield return PrepareForTest(3);

            var lastDamage = 0f;
            // Captures the damage argument of the latest hit.
            swarmManager.When(manager => manager.TransmitHit(Arg.Any<Hittable>(), Arg.Any<float>(), Arg.Any<Vector3>(), false))
                .Do(info => lastDamage = (float)info[1]);

            shootManager.WeaponChanged();
            RotateCamera(3);
            
            var testStuff = FindObjectOfType<ShootManagerTestStuff>();
            // Shoot runs synchronously inside the callback, so the call and the damage can be
            // checked without yielding.
            shootAction.Invoke(1f);
            swarmManager.Received().TransmitHit(Arg.Any<Hittable>(), Arg.Any<float>(), Arg.Any<Vector3>(), false);
            
            Assert.That(lastDamage, Is.EqualTo(100));

            // Cleared so the next Received check sees only the second shot; the wait lets the
            // cooldown pass.
            swarmManager.ClearReceivedCalls();
            yield return new WaitForSeconds(0.1f);
            
            // With the near target hidden the shot travels farther, and the range falloff must
            // bring damage to 50 or below.
            testStuff.NearTarget.gameObject.SetActive(false);
            shootAction.Invoke(1f);
            swarmManager.Received().TransmitHit(Arg.Any<Hittable>(), Arg.Any<float>(), Arg.Any<Vector3>(), false);
            
            Assert.That(lastDamage, Is.LessThanOrEqualTo(50));
        }
        
        private IEnumerator PrepareForTest(int weaponIndex)
        {
            var playerManager = Common.TestHelpers.TestUtils.Mock<IPlayerManager>();
            // Returns takes lambdas so scene objects are looked up at call time, after LoadScene,
            // since the scene isn't loaded while the mocks are set up.
            playerManager.GetProjectionMuzzlePoint().Returns(_ => FindObjectOfType<ShootManagerTestStuff>().MuzzlePoint.transform.position);
            playerManager.AvailableToShoot().Returns(true);
            
            swarmManager = Common.TestHelpers.TestUtils.Mock<ISwarmManager>();
            
            var cameraManager = Common.TestHelpers.TestUtils.Mock<ICameraManager>();
            cameraManager.GetShootRay().Returns(_ =>
            {
                var crosshairPosition = FindObjectOfType<ShootManagerTestStuff>().Crosshair.position;
                return FindObjectOfType<UnityEngine.Camera>().ScreenPointToRay(crosshairPosition);
            });
            cameraManager.GetGameCameraForward().Returns(_ => FindObjectOfType<UnityEngine.Camera>().transform.forward);

            var inventoryManager = Common.TestHelpers.TestUtils.Mock<IInventoryManager>();
            inventoryManager.AvailableToShoot().Returns(true);
            inventoryManager.GetCurrentWeaponConfig().Returns(_ =>
                FindObjectOfType<ShootManagerTestStuff>().WeaponConfigs[weaponIndex]);

            var inputManager = Common.TestHelpers.TestUtils.Mock<IInputManager>();
            // Set up before LoadScene because ShootManager subscribes in PostResolved as the scene
            // loads; setting it up later would leave shootAction null.
            inputManager.When(manager => manager.SubscribeToInputEvent(InputType.Shoot, Arg.Any<System.Action<float>>()))
                .Do(info => shootAction = (System.Action<float>)info[1]);
            
            yield return LoadScene();
            shootManager = context.GetBean<IShootManager>();
        }

        private void RotateCamera(int rotationIndex)
        {
            // Rotates the main camera to a preset taken from the scene.
            UnityEngine.Camera.main.transform.eulerAngles = FindObjectOfType<ShootManagerTestStuff>().CameraRotations[rotationIndex];
        }
    }
}
