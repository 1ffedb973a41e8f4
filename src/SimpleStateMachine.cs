/*
 * A plain generic state machine keyed by T that its owner drives instead of Unity. The owner
 * registers ISimpleStateFunctions per state, calls Start with the first state, then calls
 * UpdateStateMachine on each tick to run the current state's UpdateState. Every transition goes
 * through ForceChangeState, which runs EndState on the old state and StartState on the new one
 * before storing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SimpleStateMachine<T>
{

    private Dictionary<T, ISimpleStateFunctions<T>> stateFunctionDictionary;

    private Action<T> currentUpdateStateFunction;

    public T CurrentState { get; private set; }

    private bool hasStarted;

    public SimpleStateMachine()
    {
        // default(T) is the initial state, so Start first calls EndState on functions registered
        // under the default value, if any.
        CurrentState = default(T);
        stateFunctionDictionary = new Dictionary<T, ISimpleStateFunctions<T>>();
        currentUpdateStateFunction = null;
        hasStarted = false;
    }

    public void AddStateFunction(T state, ISimpleStateFunctions<T> stateFunctions)
    {
        // Duplicate registration is ignored and the first functions stay.
        if (stateFunctionDictionary.ContainsKey(state))
            return;

        stateFunctionDictionary.Add(state, stateFunctions);
    }

    public void Start(T startState)
    {
        ForceChangeState(startState);
        hasStarted = true;
    }

    public void ChangeState(T state)
    {
        // Re-entering the current state is skipped only after Start; before that it runs End and
        // Start again.
        if (hasStarted && state.Equals(CurrentState))
        {
            return;
        }

        ForceChangeState(state);
    }

    public void UpdateStateMachine()
    {
        if (hasStarted && currentUpdateStateFunction != null)
        {
            currentUpdateStateFunction(CurrentState);
        }
    }

    private void ForceChangeState(T state)
    {
        if (stateFunctionDictionary.ContainsKey(CurrentState) && stateFunctionDictionary[CurrentState] != null)
        {
            stateFunctionDictionary[CurrentState].EndState(CurrentState, state);
        }

        if (stateFunctionDictionary.ContainsKey(state) && stateFunctionDictionary[state] != null)
        {
            stateFunctionDictionary[state].StartState(CurrentState, state);
            // The update delegate is cached, so UpdateStateMachine needs no dictionary lookup per
            // call.
            currentUpdateStateFunction = stateFunctionDictionary[state].UpdateState;
        }
        else
        {
            currentUpdateStateFunction = null;
        }

        CurrentState = state;
    }
}
