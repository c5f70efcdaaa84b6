// Stand-in for NGUI's input widgets (Tasharen NGUI, shipped as source in the Unity project):
// UIButtonColor, UIButton, UIToggle, UIProgressBar/UIScrollBar/UISlider and UIPopupList.
// They keep their state and run their EventDelegate lists for real when clicked or changed;
// nothing is drawn and colours are applied instantly instead of tweened.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Press/hover/disabled state of a button, tinting tweenTarget's widget with the state's colour.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>Object whose widget gets tinted (and that UIButtonToggle shows/hides).</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected State mState = State.Normal;
	Color mDefaultColor = new Color(1f, 1f, 1f, 1f);
	bool mDefaultKnown;

	UIWidget targetWidget
	{
		get { return (tweenTarget != null) ? tweenTarget.GetComponent<UIWidget>() : null; }
	}

	/// <summary>Colour of the Normal state; taken from the target widget until set.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mDefaultKnown)
			{
				UIWidget w = targetWidget;
				if (w != null) { mDefaultColor = w.color; mDefaultKnown = true; }
			}
			return mDefaultColor;
		}
		set
		{
			mDefaultColor = value;
			mDefaultKnown = true;
			UpdateColor();
		}
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	public virtual void SetState (State state, bool instant)
	{
		if (mState == state) return;
		_ = defaultColor;	// read the widget's own colour before the first tint
		mState = state;
		UpdateColor();
	}

	void UpdateColor ()
	{
		UIWidget w = targetWidget;
		if (w == null) return;
		switch (mState)
		{
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = defaultColor; break;
		}
	}

	/// <summary>UICamera message: pressed while down, back to Normal on release.</summary>
	protected virtual void OnPress (bool isPressed)
	{
		if (!isEnabled) return;
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	protected virtual void OnDisable ()
	{
		if (mState == State.Pressed || mState == State.Hover) SetState(State.Normal, true);
	}
}

/// <summary>
/// Clickable button. isEnabled follows the collider on the object, as NGUI does; an object
/// without a collider uses the component's enabled flag instead.
/// </summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return (col == null) || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected virtual void OnEnable ()
	{
		SetState(isEnabled ? State.Normal : State.Disabled, true);
	}

	/// <summary>
	/// The message UICamera sends on a tap: runs onClick when the button is enabled.
	/// </summary>
	public virtual void OnClick ()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>
/// Check box / radio button. Toggles sharing a non-zero group are exclusive among the enabled,
/// active ones. Before Start a value only becomes the starting value; Start applies it and
/// fires onChange. onChange does not fire for changes made while another toggle's onChange runs.
/// </summary>
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> mAll = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	public static UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public UIToggle ()
	{
		mAll.Add(this);
	}

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	bool isColliderEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return (col == null) || col.enabled;
		}
	}

	protected virtual void OnEnable ()
	{
		if (!mAll.Contains(this)) mAll.Add(this);
	}

	protected virtual void Start ()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	/// <summary>The message UICamera sends on a tap: flips the value.</summary>
	public virtual void OnClick ()
	{
		if (enabled && isColliderEnabled) value = !value;
	}

	public void Set (bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			mAll.RemoveAll(t => t == null);
			foreach (UIToggle other in mAll.ToArray())
			{
				if (other != this && other.group == group && other.enabled && other.gameObject.activeInHierarchy)
					other.Set(false);
			}
		}

		mIsActive = state;

		if (current == null)
		{
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

/// <summary>
/// Value 0..1 with an onChange list, fired when the value changes while the bar is active
/// (and once at Start). onDragFinished runs when a press on the bar is released.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	public delegate void OnDragFinished ();

	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public UIWidget foregroundWidget;
	[System.NonSerialized] public OnDragFinished onDragFinished;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (current == null && enabled && gameObject.activeInHierarchy) Notify();
		}
	}

	void Notify ()
	{
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}

	protected virtual void Start ()
	{
		if (current == null) Notify();
	}

	/// <summary>UICamera message: releasing a drag on the bar ends it.</summary>
	protected virtual void OnPress (bool isPressed)
	{
		if (!isPressed && onDragFinished != null) onDragFinished();
	}
}

public class UIScrollBar : UIProgressBar
{
}

public class UISlider : UIProgressBar
{
}

/// <summary>
/// Drop-down list: its items and the selected value. Setting a different value fires onChange
/// with UIPopupList.current set; Start selects the first item if nothing is selected.
/// </summary>
public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;
	bool mExecuting;

	public string value
	{
		get { return mSelectedItem; }
		set { Set(value, true); }
	}

	public void Set (string value, bool notify)
	{
		if (mSelectedItem == value) return;
		mSelectedItem = value;
		if (mSelectedItem != null && notify) TriggerCallbacks();
	}

	public void AddItem (string text)
	{
		items.Add(text);
	}

	protected void TriggerCallbacks ()
	{
		if (mExecuting) return;
		mExecuting = true;
		UIPopupList old = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally
		{
			current = old;
			mExecuting = false;
		}
	}

	protected virtual void Start ()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) mSelectedItem = items[0];
		if (!string.IsNullOrEmpty(mSelectedItem)) TriggerCallbacks();
	}
}
