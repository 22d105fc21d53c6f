/*
 * Connects the shared route-following logic to a boss's animator and to the scenario. Each
 * movement update sends the move vector and the Move state. Slowing down at the end of the route
 * tells the scenario the final point is reached, and stopping there sets Idle with a zero vector.
 */
namespace Brarorix.Concept.Round.Boss
{
    using MovementAssistant;
    using Scenario;
    using UnityEngine;
    using Injectro.Core;

    public class BossMovementAssistant : BaseMovementAssistant
    {
        private readonly IBossAnimatorController animatorController;
        private readonly IScenarioManager scenarioManager;

        public BossMovementAssistant(IBossAnimatorController baseBossAnimatorController, InjectroContext currentContext, Transform target, MovementAssistantSettings settings) 
            : base(currentContext, target, settings)
        {
            animatorController = baseBossAnimatorController;
            // The scenario manager is looked up once from the context.
            scenarioManager = currentContext.GetBean<IScenarioManager>();
        }

        protected override void OnUpdateMoveVector(Vector2 moveVector)
        {
            animatorController.UpdateMoveVector(moveVector);
            animatorController.SetAnimatorState(BossAnimationState.Move);
        }

        protected override void OnStartSlowDown()
        {
            scenarioManager.GetEventsProcessor().BossReachedFinalRoutePoint();
        }

        protected override void OnStopAtLastRoutePoint()
        {
            animatorController.SetAnimatorState(BossAnimationState.Idle);
            animatorController.UpdateMoveVector(Vector2.zero);
        }
    }
}
