/*
 * Builds an enemy's patrol cycle on a StateMachine when isReady is set: patrol, go to target,
 * carry to base, then back to patrol. Each state runs a BaseEnemy method on entry. The states are
 * passed to the machine so that patrol starts active, and then to SM_Visual for display.
 */
using UnityEngine;

public class BaseEnemyStateMachine : MonoBehaviour {
    [SerializeField]
    private BaseEnemy baseEnemy;

    [SerializeField]
    private bool isReady;

    [SerializeField]
    private StateMachine stateMachine;

    [SerializeField]
    private SM_Visual sM_Visual;

    [SerializeField]
    private StateSocket stateSocket_1, stateSocket_2, stateSocket_3;

    private State Patrul = new State(), ToTarget = new State(), ToBase = new State(), Sleep = new State();

    private void Start() {
        if(isReady) {
            Patrul = new State("Патруль", baseEnemy.StatePatrul);
            ToTarget = new State("Идти к цели", baseEnemy.StateGoToTarget);
            ToBase = new State("Идти к базе", baseEnemy.StateGoToBase);
            Sleep = new State("Сон", baseEnemy.StateSleep);

            // Each condition also checks baseEnemy.state, so a transition fires only once the
            // enemy itself reports being in the matching phase.
            Patrul.AddTransition(new Transition("Нашёл цель", ToTarget,
            () => baseEnemy.isNeedToGoToTarget() && baseEnemy.state == BaseEnemy.State.Patrul));

            ToTarget.AddTransition(new Transition("Взял цель", ToBase,
            () => baseEnemy.isPickUpTarget && baseEnemy.state == BaseEnemy.State.GoToTarget));

            ToBase.AddTransition(new Transition("Принёс к базе", Patrul,
            () => baseEnemy.isTargetOnBase && !baseEnemy.isPickUpTarget && baseEnemy.state == BaseEnemy.State.GoToBase));

            // Order matters here: index 0 becomes the start state, and SM_Visual pairs its blocks
            // with the states by index.
            stateMachine.SetStates(new State[] {
                Patrul,
                ToTarget,
                ToBase,
        });
            sM_Visual.SetSM(stateMachine);
        }
    }
}
