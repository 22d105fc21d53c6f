/*
 * Play-mode tests that run the CameraManager from the loaded scene's context along scripted target
 * routes, and judge it by what the scene's CameraTestHelper records. Each test loads the scene,
 * picks a camera mode, waits one second and hands the CameraTarget transform to the manager as the
 * follow target. It then activates one of the helper's paths and lets the helper move the target
 * along it. After a fixed wait, the test compares how many checkpoints and blockers the helper's
 * object touched against the expected counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.TestTools;
using NUnit.Framework;
using Brarorix.Injectro.Test.Integration;
using Brarorix.Concept.Round.Input;

namespace Brarorix.Concept.Round.Camera.Test
{

    public class CameraManagerTest : BaseLoadSceneForTest
    {
        /// <summary>
        /// LoadScene and context come from the base class; this property picks the scene that
        /// LoadScene opens.
        /// </summary>
        protected override string SceneName
        {
            get { return "CameraManagerTestScene"; }
        }

        [UnityTest]
        public IEnumerator Camera_follows_the_target()
        {
            yield return LoadScene();
            var cameraManager = context.GetBean<CameraManager>();

            Transform camTarget = GameObject.Find("CameraTarget").transform;
            CameraTestHelper helper = Object.FindObjectOfType<CameraTestHelper>();

            // Every test keeps this order: choose the mode, wait one second, then assign the
            // follow target.
            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            yield return new WaitForSeconds(1);
            cameraManager.SetFollowTarget(camTarget);

            // Activate turns on the path's checkpoint and blocker triggers, which the path's Awake
            // switched off, and MoveTarget then lets the helper's Update start moving the target
            // from the path's first waypoint.
            helper.currentPath = helper.Paths[0];
            helper.currentPath.Activate();
            helper.MoveTarget = true;
            // The wait has to cover the whole route, including pauses at waypoints, or the target
            // will not yet have passed every checkpoint when the count is checked.
            yield return new WaitForSeconds(7);
            helper.MoveTarget = false;

            // The helper ignores repeat entries, so this counts distinct checkpoints: two for path
            // 0.
            Assert.That(helper.PassedCheckpoints.Count, Is.EqualTo(2), "Not all checkpoints passed");

            yield return null;
        }

        [UnityTest]
        public IEnumerator Does_not_fall_through_wall()
        {
            yield return LoadScene();
            var cameraManager = context.GetBean<CameraManager>();

            Transform camTarget = GameObject.Find("CameraTarget").transform;
            CameraTestHelper helper = Object.FindObjectOfType<CameraTestHelper>();

            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            yield return new WaitForSeconds(1);
            cameraManager.SetFollowTarget(camTarget);

            // Path 2 has blockers on its route, and a zero blocker count means the helper's object
            // entered none of them during the 14-second run.
            helper.currentPath = helper.Paths[2];
            helper.currentPath.Activate();
            helper.MoveTarget = true;
            yield return new WaitForSeconds(14);
            helper.MoveTarget = false;

            Assert.That(helper.PassedCheckpoints.Count, Is.EqualTo(3), "Not all checkpoints passed");
            Assert.That(helper.TriggeredBlockers.Count, Is.EqualTo(0), "Collide with some blockers");

            yield return null;
        }

        [UnityTest]
        public IEnumerator Does_not_follows_blocked_target()
        {
            yield return LoadScene();
            var cameraManager = context.GetBean<CameraManager>();

            Transform camTarget = GameObject.Find("CameraTarget").transform;
            CameraTestHelper helper = Object.FindObjectOfType<CameraTestHelper>();

            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            yield return new WaitForSeconds(1);
            cameraManager.SetFollowTarget(camTarget);

            // Path 3 is judged the same way over 8 seconds: all three checkpoints are passed and
            // no blocker is touched.
            helper.currentPath = helper.Paths[3];
            helper.currentPath.Activate();
            helper.MoveTarget = true;
            yield return new WaitForSeconds(8);
            helper.MoveTarget = false;

            Assert.That(helper.PassedCheckpoints.Count, Is.EqualTo(3), "Not all checkpoints passed");
            Assert.That(helper.TriggeredBlockers.Count, Is.EqualTo(0), "Collide with some blockers");

            yield return null;
        }

        [UnityTest]
        public IEnumerator Behaviours_changes()
        {
            yield return LoadScene();
            var cameraManager = context.GetBean<CameraManager>();

            Transform camTarget = GameObject.Find("CameraTarget").transform;
            CameraTestHelper helper = Object.FindObjectOfType<CameraTestHelper>();

            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            yield return new WaitForSeconds(1);
            cameraManager.SetFollowTarget(camTarget);

            helper.currentPath = helper.Paths[4];
            helper.currentPath.Activate();
            helper.MoveTarget = true;
            yield return new WaitForSeconds(2);
            // The mode switches to HardFollow for two seconds mid-route and then back, giving 7
            // seconds in all, and the route must still pass all three checkpoints without a
            // blocker.
            cameraManager.SetMode(CameraBehaviourNames.HardFollowName);
            yield return new WaitForSeconds(2);
            cameraManager.SetMode(CameraBehaviourNames.BasicCameraName);
            yield return new WaitForSeconds(3);
            helper.MoveTarget = false;

            Assert.That(helper.PassedCheckpoints.Count, Is.EqualTo(3), "Not all checkpoints passed");
            Assert.That(helper.TriggeredBlockers.Count, Is.EqualTo(0), "Collide with some blockers");

            yield return null;
        }

        [UnityTest]
        public IEnumerator Orbit_camera_works_properly()
        {
            yield return LoadScene();
            var cameraManager = context.GetBean<CameraManager>();
            var inputManager = context.GetBean<IInputManager>();
            // Sensitivity is set to 1 before any input is raised, so the run uses a fixed
            // sensitivity.
            inputManager.SetSensivity(1);

            Transform camTarget = GameObject.Find("CameraTarget").transform;
            CameraTestHelper helper = Object.FindObjectOfType<CameraTestHelper>();

            cameraManager.SetMode(CameraBehaviourNames.ControllableOrbitCameraName);
            yield return new WaitForSeconds(1);
            cameraManager.SetFollowTarget(camTarget);

            helper.currentPath = helper.Paths[5];
            helper.currentPath.Activate();
            helper.MoveTarget = true;

            // Input is raised every frame rather than once: 12 seconds of full vertical input with
            // horizontal at 0, then 2 seconds of full horizontal with vertical at 0. Each loop
            // counts down by Time.deltaTime, so the number of frames depends on frame rate.
            float timer = 12;
            while (timer > 0)
            {
                inputManager.RaiseInputEvent(InputType.Vertical, 1, true);
                inputManager.RaiseInputEvent(InputType.Horizontal, 0, true);
                timer -= Time.deltaTime;
                yield return null;
            }
            timer = 2;
            while (timer > 0)
            {
                inputManager.RaiseInputEvent(InputType.Vertical, 0, true);
                inputManager.RaiseInputEvent(InputType.Horizontal, 1, true);
                timer -= Time.deltaTime;
                yield return null;
            }

            Assert.That(helper.PassedCheckpoints.Count, Is.EqualTo(3), "Not all checkpoints passed");
            Assert.That(helper.TriggeredBlockers.Count, Is.EqualTo(0), "Collide with some blockers");

            yield return null;
        }
    }
}
