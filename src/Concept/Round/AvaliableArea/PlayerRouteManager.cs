/*
 * The scenario calls WaveCleared after each wave. When a next point exists, the walker gets that
 * single point and Update moves it every frame. On arrival, the target effect is switched off, the
 * final point is reported if it was reached, and the stored continuation runs.
 */
namespace Brarorix.Concept.Round.AvaliableArea
{
    using System;
    using UnityEngine;
    using Injectro.Core;
    using MovementAssistant;
    using Scenario;

    /// <summary>
    /// Walks the player (the object it is on) along the round's route points: after each cleared
    /// wave but the last, to the next point, which the available area then reaches and marks.
    /// </summary>
    [Singleton]
    public class PlayerRouteManager : MonoBehaviour, IScenarioStage, IPostResolved
    {
        public Transform[] RoutePoints;
        public MovementAssistantSettings Settings = new MovementAssistantSettings();

        [Inject] private InjectroContext context;
        [Inject] private IAvaliableAreaManager avaliableAreaManager;
        [Inject] private IScenarioManager scenarioManager;

        private RouteWalker walker;
        /// <summary>
        /// Index of the point the player stands on or heads to; it starts at 0 and only grows.
        /// </summary>
        private int currentPoint;
        /// <summary>
        /// Continuation handed over by WaveCleared and run once the walker stops.
        /// </summary>
        private Action next;

        public void PostResolved()
        {
            // The walker is built after injection because it needs the injected context as well as
            // the transform and Settings.
            walker = new RouteWalker(this);
        }

        public bool WaveCleared(bool lastWave, Action next)
        {
            // Returning false tells the caller no walk starts. For example, three points allow two
            // walks, 0 to 1 and 1 to 2; a third call returns false.
            if (lastWave || currentPoint + 1 >= RoutePoints.Length)
                return false;

            this.next = next;
            // The area gets the old and the new point positions before the index moves on.
            avaliableAreaManager.RoutePointUpdated(RoutePoints[currentPoint].position, RoutePoints[currentPoint + 1].position);
            currentPoint++;
            walker.SetRoute(new[] { RoutePoints[currentPoint] });
            return true;
        }

        private void Update()
        {
            walker.MovementOnRouteUpdate();
        }

        private void Arrived()
        {
            avaliableAreaManager.DisableTargetEffect();
            // Only the walk that ends on the last point reports to the scenario that the final
            // point was reached.
            if (currentPoint == RoutePoints.Length - 1)
                scenarioManager.GetEventsProcessor().PlayerReachedFinalRoutePoint();
            // The continuation runs after the final-point report.
            next();
        }

        private class RouteWalker : BaseMovementAssistant
        {
            private readonly PlayerRouteManager owner;

            public RouteWalker(PlayerRouteManager owner) : base(owner.context, owner.transform, owner.Settings)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The move vector and the start of slowing down are ignored; only stopping at the last
            /// point matters here.
            /// </summary>
            protected override void OnUpdateMoveVector(Vector2 moveVector) { }

            protected override void OnStartSlowDown() { }

            protected override void OnStopAtLastRoutePoint()
            {
                owner.Arrived();
            }
        }
    }
}
