/*
 * Builds a two-state lever machine from the states held by two StateSocket objects, switching
 * between them as the Activator's isActive flag changes, and then shows it through SM_Visual.
 * Because these are the sockets' own State objects, blocks placed in those sockets decide each
 * state's name and entry action.
 */
using UnityEngine;
public class LevelStateMachine : MonoBehaviour {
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
            OnActive.AddTransition(new Transition("Рычаг: Право", OnDisactive,
            () => !m_Activator.isActive));
            OnDisactive.AddTransition(new Transition("Рычаг: Лево", OnActive,
            () => m_Activator.isActive));

            stateMachine.SetStates(new State[] {
                OnActive,
                OnDisactive,
        });

            smVisual.SetSM(stateMachine);
        } else {
            Debug.LogError("Машина состояний рычага " + gameObject.name + " не работает правильно");
        }
    }
};
