/*
 * Turns TouchInput state changes into a gesture (none, tap or swipe) and a swipe direction, using
 * a SimpleStateMachine keyed by touch state. TouchInput's OnChangeState event switches the
 * machine's state. Entering Pressed reports a Tap, and entering Lifted resets everything to None.
 * While in Moved, the update that Update runs every frame upgrades the gesture to Swipe once
 * movement passes the threshold, and picks the direction from the angle. OnChangeGesture fires on
 * every gesture assignment, including repeated Swipe assignments on each moving frame. The last
 * instance to run Awake becomes Instance.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(TouchInput))]
public class TouchGesture : MonoBehaviour
{
	private static TouchGesture _instance = null;
	
	public static TouchGesture Instance
	{
		get
		{
			return _instance;
		}
	}
	
	public Action<TouchGesture> OnChangeGesture;
	
	public enum SwipeDirections
	{
		None,
		Left,
		Right,
		Up,
		Down
	}
	
	public enum TouchGestures
	{
		None,
		Tap,
		Swipe
	}
	
	public TouchGestures Gesture
	{
		get;
		private set;
	}
	
	public SwipeDirections SwipeDirection
	{
		get;
		private set;
	}
	
	/// <summary>
	/// The value is read once in Awake, when it is passed to the moved state, so changing the field
	/// at runtime has no effect.
	/// </summary>
	[SerializeField] private float movementThreshold = 2f;
	
	private TouchInput touchInput;
	private SimpleStateMachine<TouchInput.TouchState> stateMachine;

	private void Awake()
	{
		_instance = this;
		
		Gesture = TouchGestures.None;
		SwipeDirection = SwipeDirections.None;
		touchInput = GetComponent<TouchInput>();
		
		// The handler is added here and removed in OnDestroy while touchInput still exists.
		touchInput.OnChangeState += OnChageTouchState;
		
		stateMachine = new SimpleStateMachine<TouchInput.TouchState>();
		
		stateMachine.AddStateFunction(TouchInput.TouchState.Lifted, new TouchGestureLifted(this));
		stateMachine.AddStateFunction(TouchInput.TouchState.Moved, new TouchGestureMoved(this, touchInput, movementThreshold));
		stateMachine.AddStateFunction(TouchInput.TouchState.Pressed, new TouchGesturePressed(this));
	}
	
	private void Start()
	{
		// The machine starts in Lifted, so the first press arrives as a real state change.
		stateMachine.Start(TouchInput.TouchState.Lifted);
	}
	
	private void Update()
	{
		stateMachine.UpdateStateMachine();
	}
	
	private void OnDestroy()
	{
		_instance = null;
		if (touchInput != null)
		{
			touchInput.OnChangeState -= OnChageTouchState;
		}
	}
	
	private void OnChageTouchState(TouchInput.TouchState touchState)
	{
		stateMachine.ChangeState(touchState);
	}

	
	private void SetSwipeDirection(SwipeDirections direction)
	{
		// Setting the direction raises no event. Listeners only hear about it through the next
		// gesture assignment.
		SwipeDirection = direction;
	}
	
	private void SetTouchGesture(TouchGestures gesture)
	{
		Gesture = gesture;
		if (OnChangeGesture != null)
		{
			OnChangeGesture(this);
		}
	}
	
	public void StartInput()
	{
		touchInput.StartInput();
	}
	
	public void EndInput()
	{
		touchInput.EndInput();
	}
	
	#region Touch Gesture States
	
	/// <summary>
	/// Entered when a touch goes down. It reports a Tap at once, so a tap is signalled on press,
	/// not on release.
	/// </summary>
	private class TouchGesturePressed : ISimpleStateFunctions<TouchInput.TouchState>
	{
		private TouchGesture touchGesture;
		
		public TouchGesturePressed(TouchGesture touchGesture)
		{
			this.touchGesture = touchGesture;
		}
		
		public void StartState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
			// The direction is reset before the gesture event fires, so handlers see None together
			// with Tap.
			touchGesture.SetSwipeDirection(SwipeDirections.None);
			touchGesture.SetTouchGesture(TouchGestures.Tap);
		}
		
		public void UpdateState(TouchInput.TouchState state)
		{
		}
		
		public void EndState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
		}
	}
	
	/// <summary>
	/// Entered when the touch is released. It resets both values to None and notifies listeners.
	/// </summary>
	private class TouchGestureLifted : ISimpleStateFunctions<TouchInput.TouchState>
	{
		private TouchGesture touchGesture;
		
		public TouchGestureLifted(TouchGesture touchGesture)
		{
			this.touchGesture = touchGesture;
		}
		
		public void StartState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
			touchGesture.SetSwipeDirection(SwipeDirections.None);
			touchGesture.SetTouchGesture(TouchGestures.None);
		}
		
		public void UpdateState(TouchInput.TouchState state)
		{
		}

		public void EndState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
		}
	}
	
	private class TouchGestureMoved : ISimpleStateFunctions<TouchInput.TouchState>
	{
		private TouchGesture touchGesture;
		private TouchInput touchInput;
		private float movementThreshold;
		
		public TouchGestureMoved(TouchGesture touchGesture, TouchInput touchInput, float movementThreshold)
		{
			this.touchGesture = touchGesture;
			this.touchInput = touchInput;
			this.movementThreshold = movementThreshold;
		}
		
		public void StartState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
		}
		
		public void UpdateState(TouchInput.TouchState state)
		{
			// This is checked every frame while moving, and the comparison is strict. With a
			// threshold of 2, a magnitude of exactly 2 leaves the gesture as it was, while 2.5
			// becomes a Swipe.
			if (touchInput.Magnitude > movementThreshold)
			{
				touchGesture.SetTouchGesture(TouchGestures.Swipe);
				// Atan2 returns the angle in degrees in the range (-180, 180]. Examples: direction
				// (1,1) gives 45, which is Right because that bound is inclusive. (0,1) gives 90,
				// Up. (0,-1) gives -90, Down. (-1,0) gives 180, Left. Exactly 135 or -135 also go
				// to Left.
				float swipeAngle = Mathf.Atan2(touchInput.Direction.y, touchInput.Direction.x) * Mathf.Rad2Deg;

				if (swipeAngle <= 45 && swipeAngle >= -45)
				{
					touchGesture.SetSwipeDirection(SwipeDirections.Right);
				}

				else if (swipeAngle < 135 && swipeAngle > 45)
				{
					touchGesture.SetSwipeDirection(SwipeDirections.Up);

				}

				else if (swipeAngle < -45 && swipeAngle > -135)
				{
					touchGesture.SetSwipeDirection(SwipeDirections.Down);
				}

				else if (swipeAngle <= -135 || swipeAngle >= 135)
				{
					touchGesture.SetSwipeDirection(SwipeDirections.Left);
				}
			}
		}
		
		public void EndState(TouchInput.TouchState oldState, TouchInput.TouchState newState)
		{
		}
	}
	
	#endregion
}
