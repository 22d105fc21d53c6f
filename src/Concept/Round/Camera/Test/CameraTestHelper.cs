/*
 * A test component that moves a target transform along a chosen path of waypoints and records
 * which checkpoint and blocker triggers its own object enters. A path is a CamPathContainer: its
 * Awake switches the checkpoint spheres and blockers off until Activate turns them back on, so
 * only the activated path's triggers get recorded. Update runs only while MoveTarget is set,
 * walking the waypoints in a loop and pausing after each arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Round.Camera.Test
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(BoxCollider))]
    public class CameraTestHelper : MonoBehaviour
    {
        public Transform Target;
        public CamPathContainer[] Paths;

        [Space(10)] public bool MoveTarget;
        public CamPathContainer currentPath;
        /// <summary>
        /// Both lists hold distinct transforms, because repeated entries into the same trigger are
        /// not added again.
        /// </summary>
        public List<Transform> PassedCheckpoints = new List<Transform>();
        public List<Transform> TriggeredBlockers = new List<Transform> ();

        private int currentWayPointIndex;
        private int nextIndex;
        private float timer;
        private bool pass;

        private float pathPart;

        /// <summary>
        /// Checkpoints and blockers are told apart by marker components on the entered collider,
        /// not by Unity tags.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.GetComponent<CheckPointPseudoTag>() != null && !PassedCheckpoints.Contains(other.transform))
            {
                PassedCheckpoints.Add(other.transform);
            }
            if (other.GetComponent<BlockerPseudoTag>() != null && !TriggeredBlockers.Contains(other.transform))
            {
                TriggeredBlockers.Add(other.transform);
            }
        }

        void Update()
        {
            
            if(!MoveTarget)
                return;

            // While timer is above zero, the target stays where it arrived. pathPart grows by
            // SpeedToNextPoint per second, so a speed of 0.5 takes 2 seconds per leg; Lerp clamps
            // pathPart at 1, which keeps the target on the next point.
            if (timer <= 0)
            {
                pathPart += currentPath.WayPoints[currentWayPointIndex].SpeedToNextPoint * Time.deltaTime;
                Target.position = Vector3.Lerp(currentPath.WayPoints[currentWayPointIndex].Point.position, currentPath.WayPoints[nextIndex].Point.position, pathPart);
                Target.rotation = Quaternion.Lerp(currentPath.WayPoints[currentWayPointIndex].Point.rotation, currentPath.WayPoints[nextIndex].Point.rotation, pathPart);
            }

            var magnitude = (currentPath.WayPoints[nextIndex].Point.position - Target.position).magnitude;
            // An arrival is any position within 0.1 units of the next point, and pass stops an
            // arrival from counting on two frames in a row.
            if (magnitude <= 0.1f && !pass)
            {
                pass = true;
                // The pause is read before the index advances, so it is the StayOnPoint of the
                // waypoint the target left; on the very first arrival that is waypoint 0 itself.
                timer = currentPath.WayPoints[currentWayPointIndex].StayOnPoint;
                // Both indices start at 0, so the first arrival is at waypoint 0: the index stays
                // 0 and nextIndex becomes 1. With 3 waypoints, later arrivals give indices 1, 2,
                // then 3, which wraps to 0, while nextIndex runs one ahead and returns to 0 from
                // the last point.
                if (currentWayPointIndex != 0 || nextIndex != 0)
                    currentWayPointIndex++;
                if (currentWayPointIndex == currentPath.WayPoints.Length)
                    currentWayPointIndex = 0;
                nextIndex = currentWayPointIndex != currentPath.WayPoints.Length - 1 ? currentWayPointIndex + 1 : 0;
                pathPart = 0;
            }
            else
            {
                pass = false;
            }

            timer -= Time.deltaTime;
        }

        void OnDrawGizmos()
        {
            Gizmos.color = new Color(0.8f, 0.55f, 1f, 0.47f);
            Gizmos.DrawSphere(transform.position, 1);
            if (currentPath == null)
                return;
            foreach (var point in currentPath.WayPoints)
            {
                Gizmos.color = new Color(1f, 0.99f, 0.25f, 0.47f);
                Gizmos.DrawSphere(point.Point.position, 1);
                Gizmos.color = new Color(0f, 1f, 0f, 0.47f);
                Gizmos.DrawSphere(point.CheckPoint.transform.position + point.CheckPoint.center, point.CheckPoint.radius);
            }
        }
    }


    /// <summary>
    /// Awake and Activate switch only the checkpoint objects and the optional Blockers, never the
    /// waypoint transforms.
    /// </summary>
    [Serializable]
    public class CamPathContainer : MonoBehaviour
    {
        public PointToMove[] WayPoints;
        public GameObject[] Blockers;

        public void Awake()
        {
            foreach (var waypoint in WayPoints)
            {
                waypoint.CheckPoint.gameObject.SetActive(false);
            }
            if(Blockers == null)
                return;
            foreach (var blocker in Blockers)
            {
                blocker.SetActive(false);
            }
        }

        public void Activate()
        {
            foreach (var waypoint in WayPoints)
            {
                waypoint.CheckPoint.gameObject.SetActive(true);
            }
            if (Blockers == null)
                return;
            foreach (var blocker in Blockers)
            {
                blocker.SetActive(true);
            }
        }
    }

    /// <summary>
    /// A marker with no members: CameraTestHelper counts a collider as a checkpoint when it carries
    /// this component.
    /// </summary>
    public class CheckPointPseudoTag : MonoBehaviour
    {
    }

    public class BlockerPseudoTag : MonoBehaviour
    {
    }

    /// <summary>
    /// Point gives the position and rotation, CheckPoint is the trigger the path switches,
    /// SpeedToNextPoint is the share of the leg covered per second, and StayOnPoint is a pause in
    /// seconds.
    /// </summary>
    [Serializable]
    public class PointToMove
    {
        public Transform Point;
        public SphereCollider CheckPoint;
        public float SpeedToNextPoint;
        public float StayOnPoint;
    }
}
