// Stand-in for NGUI's controls and helpers: EventDelegate, UIProgressBar, UISlider, UIToggle, UIButtonColor, UIButton,
// UIImageButton, UICamera, UITweener, TweenPosition, NGUITools, and the HUDFPS counter. The host plays the user:
// UIProgressBar.Set / UIToggle.Set change a value and fire onChange; UICamera.Press / Move / Release deliver a touch
// that lands on no widget (or on the object the host names) as NGUI's UICamera does.
using System;
using System.Collections.Generic;
using UnityEngine;

// A call the scene wires to a control: a method of a behaviour by name.
[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (target != null && !string.IsNullOrEmpty(methodName) && !Engine.Invoke(target, methodName, null))
			Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) if (d != null) d.Execute();
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// As in NGUI, a change made while the bar is active and enabled fires onChange.
	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (enabled && gameObject.activeInHierarchy) EventDelegate.Execute(onChange);
		}
	}

	// The host's slide: sets the value and fires onChange, as a drag by the user does.
	public void Set(float newValue)
	{
		mValue = Mathf.Clamp01(newValue);
		EventDelegate.Execute(onChange);
	}
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;

	// Toggles sharing a non-zero group are radio buttons: turning one on turns the others off.
	public int group;
	[SerializeField] bool mValue;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	// As in NGUI, a change made while the toggle is active and enabled fires onChange.
	public bool value
	{
		get { return mValue; }
		set { if (value != mValue) Change(value, enabled && gameObject.activeInHierarchy); }
	}

	// The host's toggle: sets the state (turning the rest of its group off) and fires onChange, as a click does.
	public void Set(bool state) { Change(state, true); }

	void Change(bool state, bool notify)
	{
		if (state && group != 0)
			foreach (var other in FindObjectsOfType<UIToggle>())
				if (other != this && other.group == group) other.value = false;
		mValue = state;
		if (!notify) return;
		var previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
	}
}

public class UIButtonColor : MonoBehaviour
{
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

// As in NGUI, a button is enabled while its collider is; one without a collider turns itself on and off.
public class UIButton : UIButtonColor
{
	public override bool isEnabled
	{
		get { var col = collider; return enabled && (col == null || col.enabled); }
		set { var col = collider; if (col != null) col.enabled = value; else enabled = value; }
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
	[SerializeField] bool mEnabled = true;

	// As in NGUI, the flag is the collider's when there is one; the target sprite shows the normal or disabled sprite.
	public bool isEnabled
	{
		get { var col = collider; return col != null ? col.enabled : mEnabled; }
		set
		{
			mEnabled = value;
			var col = collider;
			if (col != null) col.enabled = value;
			var sprite = target != null ? target : GetComponentInChildren<UISprite>();
			string name = value ? normalSprite : disabledSprite;
			if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
		}
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 totalDelta;
		internal GameObject pressed;
	}

	// Where a touch that lands on no widget goes.
	public static GameObject fallThrough;
	// The touch being handled, while its events are sent.
	public static MouseOrTouch currentTouch;
	static MouseOrTouch active;

	// A touch goes down: OnPress(true) to the target (the widget under it), or to fallThrough when there is none.
	public static void Press(GameObject target = null)
	{
		active = new MouseOrTouch { pressed = target != null ? target : fallThrough };
		Notify(active, "OnPress", true);
	}

	// The touch moves by delta, in screen pixels.
	public static void Move(Vector2 delta) { if (active != null) active.totalDelta += delta; }

	// The touch lifts: OnPress(false) to the pressed object, with currentTouch.totalDelta the whole movement.
	public static void Release()
	{
		var touch = active;
		active = null;
		if (touch != null) Notify(touch, "OnPress", false);
	}

	// NGUI sends to an active object only, and does not require a receiver.
	static void Notify(MouseOrTouch touch, string message, object arg)
	{
		var go = touch.pressed;
		if (go == null || !go.activeInHierarchy) return;
		currentTouch = touch;
		try { foreach (var b in go.GetComponents<MonoBehaviour>()) Engine.Invoke(b, message, arg); }
		finally { currentTouch = null; }
	}
}

// Plays on real time (NGUI's default ignores timeScale) from its start to its end over duration, while enabled.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	[NonSerialized] float factor, direction = 1f, lastTime = -1f;

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		lastTime = Time.realtimeSinceStartup;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = direction < 0 ? 1f : 0f;
		OnUpdate(factor);
	}

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = lastTime < 0 ? 0f : now - lastTime;
		lastTime = now;
		factor = Mathf.Clamp01(factor + (duration > 0f ? delta / duration : 1f) * direction);
		OnUpdate(factor);
		if (direction > 0 ? factor >= 1f : factor <= 0f) { enabled = false; lastTime = -1f; }
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public static class NGUITools
{
	// Both ends included, as NGUI's is.
	public static int RandomRange(int min, int max) { return min == max ? min : UnityEngine.Random.Range(min, max + 1); }

	// Fits the box to the widget on its object (a centred widget: width by height around the origin).
	public static void UpdateWidgetCollider(BoxCollider box)
	{
		if (box == null) return;
		var widget = box.GetComponent<UIWidget>();
		if (widget == null) return;
		box.center = Vector3.zero;
		box.size = new Vector3(widget.width, widget.height, 0f);
	}
}

// The frames-per-second counter: every updateInterval seconds it writes the rate into the object's GUIText.
public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	[NonSerialized] float accum, timeLeft, lastTime = -1f;
	[NonSerialized] int frames;

	void Update()
	{
		float now = Time.realtimeSinceStartup;
		float real = lastTime < 0 ? 0f : now - lastTime;
		lastTime = now;
		timeLeft -= real;
		accum += real;
		frames++;
		if (timeLeft > 0f || accum <= 0f) return;
		var text = GetComponent<GUIText>();
		if (text != null) text.text = (accum > 0 ? frames / accum : 0f).ToString("F2") + " FPS";
		timeLeft = updateInterval;
		accum = 0f;
		frames = 0;
	}
}
