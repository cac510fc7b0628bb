/*
 * Binds a StateMachine to a set of state visual blocks, pairing block i with states[i]. If the
 * counts differ, it logs an error and binds none of them.
 */
using UnityEngine;

public class SM_Visual : MonoBehaviour {
    [SerializeField]
    private StateMachine stateMachine;

    [SerializeField]
    private SM_StateVisual[] stateBlockVisuals;

    public void SetSM(StateMachine machine) {
        stateMachine = machine;

        if(stateBlockVisuals.Length != this.stateMachine.states.Length) {
            Debug.LogError("SM_Visual: Машина состояний " + this.gameObject.name + " имеет разное количество состояний с SM_Visual");
            return;
        }

        for(int i = 0; i < stateBlockVisuals.Length; i++) {
            stateBlockVisuals[i].SetState(stateMachine.states[i]);
        }
    }
}
