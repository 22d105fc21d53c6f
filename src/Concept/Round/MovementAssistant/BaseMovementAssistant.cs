using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.MovementAssistant
{
    /// <summary>
    /// Walks a target transform along a route of points and turns it toward a look-at direction.
    /// Near the last point it slows down from MoveSpeed to SlowDownSpeed, then stops there.
    /// </summary>
    public abstract class BaseMovementAssistant
    {
        protected readonly Transform Target;
        protected readonly MovementAssistantSettings Settings;

        private Transform[] route;
        private int nextPointIndex;
        private MoveState moveState = MoveState.Idle;
        private Vector3 lookAtDirection;

        protected BaseMovementAssistant(InjectroContext context, Transform target, MovementAssistantSettings settings)
        {
            Target = target;
            Settings = settings;
        }

        /// <summary>
        /// Starts walking from the route's first point; a null or empty route stops where it is.
        /// </summary>
        public void SetRoute(Transform[] newRoute)
        {
            route = newRoute;
            nextPointIndex = 0;
            moveState = route != null && route.Length > 0 ? MoveState.Move : MoveState.Idle;
        }

        /// <summary>
        /// Only the horizontal part counts. While it is zero, the target faces the way it walks.
        /// </summary>
        public void SetLookAtDirection(Vector3 direction)
        {
            direction.y = 0f;
            lookAtDirection = direction;
        }

        public MoveState GetMoveState()
        {
            return moveState;
        }

        /// <summary>
        /// One frame of movement and turning; OnUpdateMoveVector is told the move vector while
        /// the target walks.
        /// </summary>
        public void MovementOnRouteUpdate()
        {
            var deltaTime = Time.deltaTime;
            var velocity = moveState != MoveState.Idle ? MoveOnRoute(deltaTime) : Vector3.zero;

            TurnToLookAtDirection(velocity, deltaTime);

            if (moveState != MoveState.Idle)
                OnUpdateMoveVector(GetMoveVector(velocity));
        }

        /// <summary>
        /// x is the speed along the target's forward, y along its right, as fractions of
        /// MoveSpeed.
        /// </summary>
        protected abstract void OnUpdateMoveVector(Vector2 moveVector);

        /// <summary>
        /// Told once per route, when the target comes within SlowDownDistance of the last point.
        /// </summary>
        protected abstract void OnStartSlowDown();

        protected abstract void OnStopAtLastRoutePoint();

        /// <summary>
        /// Moves toward the next point and returns the velocity of this frame.
        /// </summary>
        private Vector3 MoveOnRoute(float deltaTime)
        {
            var isLastPoint = nextPointIndex == route.Length - 1;
            var point = route[nextPointIndex].position;
            var startPosition = Target.position;
            var distance = Vector3.Distance(startPosition, point);

            if (isLastPoint && moveState == MoveState.Move &&
                (distance <= Settings.SlowDownDistance || distance <= Settings.MoveSpeed * deltaTime))
            {
                moveState = MoveState.SlowDown;
                OnStartSlowDown();
            }

            var speed = Settings.MoveSpeed;
            if (moveState == MoveState.SlowDown && Settings.SlowDownDistance > 0f)
                speed = Mathf.Lerp(Settings.SlowDownSpeed, Settings.MoveSpeed, distance / Settings.SlowDownDistance);
            var step = speed * deltaTime;

            if (distance <= step)
            {
                Target.position = point;
                if (isLastPoint)
                {
                    moveState = MoveState.Idle;
                    OnStopAtLastRoutePoint();
                    return Vector3.zero;
                }

                nextPointIndex++;
            }
            else
            {
                Target.position = Vector3.MoveTowards(startPosition, point, step);
            }

            return deltaTime > 0f ? (Target.position - startPosition) / deltaTime : Vector3.zero;
        }

        private void TurnToLookAtDirection(Vector3 velocity, float deltaTime)
        {
            var direction = lookAtDirection != Vector3.zero ? lookAtDirection : new Vector3(velocity.x, 0f, velocity.z);
            if (direction == Vector3.zero)
                return;

            Target.rotation = Quaternion.RotateTowards(Target.rotation, Quaternion.LookRotation(direction),
                Settings.TurnSpeed * deltaTime);
        }

        private Vector2 GetMoveVector(Vector3 velocity)
        {
            var moveSpeed = Settings.MoveSpeed > 0f ? Settings.MoveSpeed : 1f;
            return new Vector2(Vector3.Dot(velocity, Target.forward), Vector3.Dot(velocity, Target.right)) / moveSpeed;
        }
    }
}
