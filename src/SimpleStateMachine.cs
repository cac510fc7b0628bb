/*
 * Defines a small polling state machine in which each State holds entry actions and an ordered
 * list of Transitions, each guarded by a condition delegate. StateMachine starts in the first
 * state given to SetStates. Every frame it follows the first transition whose condition is true,
 * flipping isActive so visuals can follow.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class Transition {
    public string transitionName;
    public State targetState;
    public Func<bool> condition;

    public Transition(string name, State state, Func<bool> condition) {
        transitionName = name;
        targetState = state;
        this.condition = condition;
    }
}

[Serializable]
public class State {
    public string stateName;
    public UnityEvent OnState;

    public Action onEnter;

    public List<Transition> transitions = new List<Transition>();

    public bool isActive;

    public State(string name = "Пустое состояние", Action enterAction = null) {
        this.stateName = name;
        this.onEnter = enterAction;
        this.transitions = new List<Transition>();
    }

    public void AddTransition(Transition transition) {
        transitions.Add(transition);
    }

    /// <summary>
    /// Clears the name and entry action but keeps transitions and OnState, so a socket's state
    /// stays wired into its machine after its block is removed.
    /// </summary>
    public void Reset() {
        stateName = "Пустое состояние";
        onEnter = null;
    }
}

public class StateMachine : MonoBehaviour {
    public State[] states;

    private State currentState;

    public void SetStates(params State[] newStates) {
        states = newStates;

        if(states.Length > 0) {
            currentState = states[0];
            currentState.isActive = true;
            currentState.onEnter?.Invoke();
            currentState.OnState?.Invoke();
        }
    }

    private void Update() {
        if(states.Length == 0 || currentState.transitions.Count == 0) return;

        // Conditions are checked in list order and at most one transition is taken per frame; a
        // null condition is skipped.
        foreach(var transition in currentState.transitions) {
            if(transition.condition != null && transition.condition()) {
                TransitionToState(transition.targetState);
                break;
            }
        }
    }

    private void TransitionToState(State newState) {
        currentState.isActive = false;
        currentState = newState;
        currentState.isActive = true;
        currentState.onEnter?.Invoke();
    }
}
