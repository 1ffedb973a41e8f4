/*
 * Tracks the first touch through a static instance. Each frame, Update reads touch 0, sets
 * Position, DeltaPosition, Direction and Magnitude, and moves State between Lifted, Pressed and
 * Moved. Every ChangeTouchState call fires OnChangeState, even when the state is unchanged, so
 * listeners hear Pressed or Moved every frame while a finger is down. Touches are read only
 * between StartInput and EndInput. Once input stops or no finger is down, a state other than
 * Lifted is set to Lifted.
 */
using System;
using System.Collections;
using UnityEngine;

public class TouchInput : MonoBehaviour
{
    public enum TouchState
    {
        Lifted,
        Pressed,
        Moved
    }

    private static TouchInput _instance = null;
    public static TouchInput Instance
    {
        get { return _instance; }
    }

    public Vector3 Position { get; private set; }
    public Vector3 DeltaPosition { get; private set; }

    public Vector3 Direction { get; private set; }

    public float Magnitude { get; private set; }

    public TouchState State { get; private set; }

    private bool hasStarted = false;

    public Action<TouchState> OnChangeState;

    private void Awake()
    {
        // The latest instance to wake becomes Instance.
        _instance = this;
        Position = Vector3.zero;
        DeltaPosition = Vector3.zero;
        Direction = Vector3.zero;
        Magnitude = 0;
        hasStarted = false;
        State = TouchState.Lifted;
    }

    private void Update()
    {
        if (hasStarted && Input.touchCount > 0)
        {
            // Only the first touch is tracked; other fingers are ignored.
            Touch inputTouch = Input.GetTouch(0);			
            if (inputTouch.phase == TouchPhase.Began)
            {
                // On Began only Position is set, so DeltaPosition, Direction and Magnitude keep
                // the previous touch's values until the next frame.
                Position = inputTouch.position;
                ChangeTouchState(TouchState.Pressed);
            }
            else if (inputTouch.phase != TouchPhase.Canceled && inputTouch.phase != TouchPhase.Ended)
            {
                DeltaPosition = inputTouch.deltaPosition;
                Position = inputTouch.position;
                Direction = DeltaPosition.normalized;
                Magnitude = DeltaPosition.magnitude;

                // The Stationary phase reports Pressed, and the Moved phase reports Moved.
                if (inputTouch.phase == TouchPhase.Moved)
                {
                    ChangeTouchState(TouchState.Moved);
                }
                else
                {
                    ChangeTouchState(TouchState.Pressed);
                }
            }
            else
            {
                ChangeTouchState(TouchState.Lifted);
            }
        }
        else if (State != TouchState.Lifted && (Input.touchCount == 0 || !hasStarted))
        {
            // This runs once per release, because after Lifted is set the State check stops
            // further calls.
            ChangeTouchState(TouchState.Lifted);
        }
    }

    private void OnDestroy()
    {
        _instance = null;
        OnChangeState = null;
    }

    private IEnumerator TouchMovementUpdateCoroutine()
    {
        ChangeTouchState(TouchState.Pressed);

        // Mouse variant of the same tracking. The first delta is measured from whatever Position
        // held before, because the coroutine does not set Position at the press.
        while (hasStarted && Input.GetMouseButton(0))
        {
            yield return null;
            DeltaPosition = Input.mousePosition - Position;
            Position = Input.mousePosition;
            Direction = DeltaPosition.normalized;
            Magnitude = DeltaPosition.magnitude;

            // A move of 0.25 screen pixels or less in a frame counts as holding still.
            if (Magnitude <= 0.25f)
            {
                ChangeTouchState(TouchState.Pressed);
            }
            else
            {
                ChangeTouchState(TouchState.Moved);
            }
        }

        ChangeTouchState(TouchState.Lifted);
    }

    private void ChangeTouchState(TouchState touchState)
    {
        State = touchState;
        if (OnChangeState != null)
        {
            OnChangeState(touchState);
        }
    }

    public void StartInput()
    {
        hasStarted = true;
    }

    /// <summary>
    /// If a touch was active, the next Update reports Lifted, because the else branch also fires
    /// when input has stopped.
    /// </summary>
    public void EndInput()
    {
        hasStarted = false;
    }
}
