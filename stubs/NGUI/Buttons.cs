// Stand-in for NGUI (not shipped): UIButtonColor, UIButton, UIToggle, UIPopupList and UIDragObject,
// driven by the OnPress / OnClick / OnDrag messages that UICamera sends.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

// Colours the target widget by state (Normal, Pressed, Disabled), blending over duration seconds;
// touch has no hover, so the hover colour and sprite are only held.
public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mDefaultColor;
	protected bool mInitDone = false;
	protected UIWidget mWidget;
	protected State mState = State.Normal;
	Color mFrom, mTo;
	float mBlend = 1f;

	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mDefaultColor; }
		set
		{
			if (!mInitDone) OnInit();
			mDefaultColor = value;
			if (mState == State.Normal) UpdateColor(true);
		}
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnDisable()
	{
		if (mInitDone && mState != State.Normal) SetState(State.Normal, true);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState != state)
		{
			mState = state;
			UpdateColor(instant);
		}
	}

	public void UpdateColor(bool instant)
	{
		if (!mInitDone) OnInit();
		if (mWidget == null) return;
		Color c = mState == State.Pressed ? pressed : mState == State.Disabled ? disabledColor : mDefaultColor;
		if (instant || duration <= 0f)
		{
			mWidget.color = c;
			mBlend = 1f;
		}
		else
		{
			mFrom = mWidget.color;
			mTo = c;
			mBlend = 0f;
		}
	}

	protected virtual void Update()
	{
		if (mBlend >= 1f || mWidget == null) return;
		// The colour blend runs here in Update on unscaled time; NGUI's UIButtonColor starts a
		// TweenColor on tweenTarget instead.
		mBlend = Mathf.Min(1f, mBlend + Time.unscaledDeltaTime / duration);
		mWidget.color = Color.Lerp(mFrom, mTo, mBlend);
	}
}

// Raises onClick when clicked while enabled, and shows the sprite of its state.
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] protected string mNormalSprite;
	[SerializeField] protected UIAtlas mButtonAtlas;
	protected UISprite mSprite;

	// Enabled, with an enabled collider; setting it switches the collider and the Disabled state.
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			// A button without a collider counts as enabled here; in NGUI, isEnabled is false when
			// no enabled collider is found.
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				SetState(value ? State.Normal : State.Disabled, false);
			}
			else enabled = value;
		}
	}

	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	// The atlas the state sprites come from; applied to the target sprite when set.
	public UIAtlas buttonAtlas
	{
		get { return mButtonAtlas; }
		set
		{
			mButtonAtlas = value;
			if (!mInitDone) OnInit();
			if (value != null && mSprite != null) mSprite.atlas = value;
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	protected override void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		base.OnPress(isPressed);
	}

	protected virtual void OnClick()
	{
		// NGUI's UIButton also ignores clicks made with the right or middle mouse button
		// (UICamera.currentTouchID -2 or -3); this stub makes no such check.
		if (current == null && isEnabled)
		{
			current = this;
			try { EventDelegate.Execute(onClick); }
			finally { current = null; }
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (mState)
		{
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(disabledSprite); break;
			default: SetSprite(mNormalSprite); break;
		}
	}

	protected void SetSprite(string sp)
	{
		if (mSprite == null) return;
		if (mButtonAtlas != null) mSprite.atlas = mButtonAtlas;
		if (string.IsNullOrEmpty(sp)) sp = mNormalSprite;
		if (!string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}
}

// A check box: a click flips value (within a group only one is on) and raises onChange.
public class UIToggle : UIWidgetContainer
{
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public UIWidget activeSprite;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		// This stub has no optionCanBeNone, so a grouped toggle can be switched on through value
		// but never off; NGUI allows turning it off when optionCanBeNone is set.
		set { if (!mStarted) startsActive = value; else if (group == 0 || value) Set(value); }
	}

	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Start()
	{
		if (mStarted) return;
		mStarted = true;
		mIsActive = startsActive;
		if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
	}

	protected virtual void OnClick()
	{
		Collider col = GetComponent<Collider>();
		if (enabled && (col == null || col.enabled)) value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted) { startsActive = state; return; }
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t.group == group) t.Set(false);
		}
		mIsActive = state;
		// The check mark's alpha changes at once here; NGUI's UIToggle fades it with a TweenAlpha
		// unless instantTween is set.
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
		UIToggle before = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = before; }
	}
}

// A choice among items; the list itself is not drawn, so a click selects the next item.
public class UIPopupList : UIWidgetContainer
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	protected virtual void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		int i = items.IndexOf(mSelectedItem);
		value = items[(i + 1) % items.Count];
	}
}

// Moves target with the finger while pressed: the drag is followed on the target's plane.
public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 dragMovement = Vector3.one;

	Vector3 mLastPos;
	bool mPressed;

	protected virtual void OnPress(bool pressed)
	{
		if (!enabled || target == null) return;
		mPressed = pressed;
		if (pressed) UICamera.EventPointOnPlane(target, out mLastPos);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (!mPressed || !enabled || target == null) return;
		if (!UICamera.EventPointOnPlane(target, out Vector3 now)) return;
		Vector3 offset = now - mLastPos;
		mLastPos = now;
		if (dragMovement != Vector3.one)
		{
			offset = target.InverseTransformDirection(offset);
			offset = Vector3.Scale(offset, dragMovement);
			offset = target.TransformDirection(offset);
		}
		// The target moves at once, with no momentum, spring or panel bounds; NGUI's UIDragObject
		// keeps momentum after release by default and can restrict the target within its panel.
		target.position += offset;
	}

}
