/*
 * Runs an enum-keyed state machine on a Unity component. Awake turns the inspector-set
 * stateObjects into a dictionary that maps each enum value, built from stateID through the
 * subclass's GetStateType, to the IStateFunctions of its stateObject. Update forwards each frame
 * to the current state's UpdateState, but only after StartStateMachine has set HasStarted.
 * StartStateMachine and ChangeState both go through ForceChangeState, which ends the old state,
 * starts the new one and swaps the cached update delegate. AddStateObject and RemoveStateObject
 * keep the array and the dictionary in step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public abstract class AbstractStateMachine : MonoBehaviour
{
    public interface IStateFunctions
    {
        void StartState(Enum oldState, Enum newState);
        void UpdateState(Enum state);
        void EndState(Enum oldState, Enum newState);
    }

    [Serializable]
    public class State
    {
        public int stateID;
        public MonoBehaviour stateObject;
    }

    public State[] stateObjects;

    private Dictionary<Enum, IStateFunctions> stateFunctionDictionary;

    private Action<Enum> currentUpdateStateFunction;

    public Enum CurrentState { get; private set; }
    public bool HasStarted { get; private set; }

    public abstract Type GetStateType();

    private void Awake()
    {
        HasStarted = false;
        // Starts at the enum's zero value, so the first ForceChangeState calls EndState on the
        // state registered with ID 0, if there is one.
        CurrentState = Enum.ToObject(GetStateType(), 0) as Enum;
        stateFunctionDictionary = new Dictionary<Enum, IStateFunctions>();

        for (int i = 0; i < stateObjects.Length; i++)
        {
            // The cast with as stores a component that lacks IStateFunctions as null, which
            // ForceChangeState later skips. With duplicate IDs, the first entry is kept.
            AddStateFunction(Enum.ToObject(GetStateType(), stateObjects[i].stateID) as Enum,
                             stateObjects[i].stateObject as IStateFunctions);
        }

        currentUpdateStateFunction = null;
        HasStarted = false;
    }

    private void Update()
    {
        if (HasStarted && currentUpdateStateFunction != null)
        {
            currentUpdateStateFunction(CurrentState);
        }
    }

    public void StartStateMachine(Enum startState)
    {
        ForceChangeState(startState);
        HasStarted = true;
    }

    public void ChangeState(Enum state)
    {
        // Before StartStateMachine, even a change to the current state runs the full End/Start
        // sequence.
        if (HasStarted && CurrentState.Equals(state))
        {
            return;
        }

        ForceChangeState(state);
    }

    public void AddStateObject(int stateID, MonoBehaviour monoScript)
    {
        // A null script passes this check and is stored with a null entry. A non-null component
        // without IStateFunctions is ignored.
        if (!(monoScript is IStateFunctions) && monoScript != null)
            return;

        if (stateObjects == null)
        {
            stateObjects = new State[] { new State { stateID = stateID, stateObject = monoScript } };
        }
        else
        {
            for (int i = 0; i < stateObjects.Length; i++)
            {
                // An ID already in the array leaves both the array and the dictionary untouched.
                if (Equals(stateObjects[i].stateID, stateID))
                {
                    return;
                }
            }

            List<State> stateList = new List<State>(stateObjects);
            stateList.Add(new State { stateID = stateID, stateObject = monoScript });
            stateObjects = stateList.ToArray();
        }

        // Before Awake the dictionary does not exist yet; Awake will read the new array entry
        // itself.
        if (stateFunctionDictionary != null)
            AddStateFunction(Enum.ToObject(GetStateType(), stateID) as Enum, monoScript as IStateFunctions);
    }

    public void RemoveStateObject(int stateID)
    {
        // Only the first matching entry is removed, and the array is rebuilt only when a match is
        // found.
        List<State> stateList = new List<State>(stateObjects);
        for (int i = 0; i < stateList.Count; i++)
        {
            if (stateList[i].stateID == stateID)
            {
                stateList.RemoveAt(i);
                stateObjects = stateList.ToArray();
                if (stateFunctionDictionary != null)
                    stateFunctionDictionary.Remove(Enum.ToObject(GetStateType(), stateID) as Enum);
                return;
            }
        }
    }

    private void ForceChangeState(Enum state)
    {
        // EndState gets the outgoing state and the target. StartState then still sees the old
        // CurrentState as its first argument, because CurrentState is only assigned at the end.
        if (stateFunctionDictionary.ContainsKey(CurrentState) && stateFunctionDictionary[CurrentState] != null)
        {
            stateFunctionDictionary[CurrentState].EndState(CurrentState, state);
        }

        if (stateFunctionDictionary.ContainsKey(state) && stateFunctionDictionary[state] != null)
        {
            stateFunctionDictionary[state].StartState(CurrentState, state);
            currentUpdateStateFunction = stateFunctionDictionary[state].UpdateState;
        }
        else
        {
            // A state with no registered functions is still entered, but Update then does nothing
            // each frame.
            currentUpdateStateFunction = null;
        }

        CurrentState = state;
    }

    private void AddStateFunction(Enum state, IStateFunctions stateFunctions)
    {
        if (stateFunctionDictionary.ContainsKey(state))
            return;

        stateFunctionDictionary.Add(state, stateFunctions);
    }
}
