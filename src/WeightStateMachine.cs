/*
 * Wires a pressure-plate machine the same way as the lever: two sockets' states swap as the
 * Activator's isActive flag changes, and SM_Visual then shows them. If either socket is
 * unassigned, nothing is built and an error is logged.
 */
using UnityEngine;
public class WeightStateMachine : MonoBehaviour {
    [SerializeField]
    private Activator m_Activator;

    [SerializeField]
    private SM_Visual smVisual;

    [SerializeField]
    private StateMachine stateMachine;

    [SerializeField]
    private StateSocket stateSocket_1, stateSocket_2;

    private State OnActive, OnDisactive;

    private void Start() {
        if(stateSocket_1 != null && stateSocket_2 != null) {
            OnActive = stateSocket_1.state;
            OnDisactive = stateSocket_2.state;
            OnActive.AddTransition(new Transition("Плита: Отжата", OnDisactive,
            () => !m_Activator.isActive));
            OnDisactive.AddTransition(new Transition("Плита: Нажата", OnActive,
            () => m_Activator.isActive));

            stateMachine.SetStates(new State[] {
                OnActive,
                OnDisactive,
        });

            smVisual.SetSM(stateMachine);
        } else {
            Debug.LogError("Машина состояний весов " + gameObject.name + " не работает правильно");
        }
    }
}
