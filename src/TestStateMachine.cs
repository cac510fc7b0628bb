/*
 * Exercises StateMachine with two states that swap on a repeating ten-second timer, logging a
 * message on each entry.
 */
using UnityEngine;

public class TestStateMachine : MonoBehaviour {

    [SerializeField]
    private StateMachine stateMachine;
    private State state_1, state_2;


    [SerializeField]
    private float timer;

    void Start()
    {
        state_1 = new State("StateA", A_Action);
        state_2 = new State("StateB", B_Action);

        state_1.AddTransition(new Transition("isTransitionB", state_2, isB));
        state_2.AddTransition(new Transition("isTransitionA", state_1, isA));

        stateMachine.SetStates(new State[] {
            state_1,
            state_2,
        });
    }

    private void Update() {
        timer += Time.deltaTime;
        if(timer > 10f) timer = 0f;
    }

    /// <summary>
    /// With the timer at 6, isB is true and the machine moves to StateB; once the timer wraps to 0,
    /// isA sends it back. At exactly 5, neither condition holds.
    /// </summary>
    public bool isA() {
        return timer < 5;
    }
    public bool isB() {
        return timer > 5;
    }

    public void A_Action() {
        Debug.Log("State A");
    }
    public void B_Action() {
        Debug.Log("State B");
    }
}
