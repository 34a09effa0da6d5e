// Stand-in for NGUI (not shipped): UIScrollView, UIDragScrollView, SpringPanel, UIProgressBar and UIScrollBar.
// A scroll view moves its panel's transform and shifts the panel's clipOffset the opposite way, so the
// clip area stays put while the content moves.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drags and scroll bar values move the panel's content; on release the content glides on momentum
/// that LateUpdate decays, and a SpringPanel then pulls it back inside the bounds. Scroll bars
/// follow through UpdateScrollbars, whose mIgnoreCallbacks flag keeps the bars' onChange from
/// feeding back into SetDragAmount.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public enum DragEffect { None, MomentumAndSpring }

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public float momentumAmount = 35f;
	public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;

	public OnDragNotification onDragFinished;

	UIPanel mPanel;
	[SerializeField] UIWidget mScrollBound;
	Vector3 mLastPos;
	Vector3 mMomentum = Vector3.zero;
	bool mPressed, mDragStarted, mIgnoreCallbacks;

	public UIPanel panel { get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; } }

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	public bool canMoveVertically
	{
		get { return movement == Movement.Vertical || movement == Movement.Unrestricted; }
	}

	// The content's box in panel space; a widget given to SetScrollBound stands for the whole content.
	public Bounds bounds
	{
		get
		{
			if (mScrollBound != null) return NGUIMath.CalculateRelativeWidgetBounds(transform, mScrollBound.cachedTransform, false, false);
			return NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
		}
	}

	// The content's extent is taken from this widget alone instead of from all the children.
	public void SetScrollBound(UIWidget widget)
	{
		mScrollBound = widget;
		UpdateScrollbars(true);
	}

	protected virtual void Awake()
	{
		if (panel != null && panel.clipping == UIDrawCall.Clipping.None) panel.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
	}

	protected virtual void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		UpdateScrollbars(true);
	}

	public bool RestrictWithinBounds(bool instant, bool horizontal, bool vertical)
	{
		if (panel == null) return false;
		Bounds b = bounds;
		Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
		if (!horizontal) constraint.x = 0f;
		if (!vertical) constraint.y = 0f;
		if (constraint.sqrMagnitude <= 0.1f) return false;
		if (!instant && dragEffect == DragEffect.MomentumAndSpring)
		{
			Vector3 pos = transform.localPosition + constraint;
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			SpringPanel.Begin(panel.gameObject, pos, 13f).strength = 8f;
		}
		else
		{
			MoveRelative(constraint);
			if (Mathf.Abs(constraint.x) > 0.01f) mMomentum.x = 0f;
			if (Mathf.Abs(constraint.y) > 0.01f) mMomentum.y = 0f;
		}
		return true;
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	// Scroll bar values from where the clip area sits over the content (0 = left / top).
	public void UpdateScrollbars(bool recalculateBounds)
	{
		// recalculateBounds is ignored in this stub, which measures the bounds anew on every call,
		// while NGUI caches them and measures again only when this is true.
		if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		mIgnoreCallbacks = true;
		if (horizontalScrollBar != null && b.max.x > b.min.x)
			SetBar(horizontalScrollBar, clip.x - clip.z * 0.5f - b.min.x, b.size.x, clip.z);
		if (verticalScrollBar != null && b.max.y > b.min.y)
			SetBar(verticalScrollBar, b.max.y - (clip.y + clip.w * 0.5f), b.size.y, clip.w);
		mIgnoreCallbacks = false;
	}

	static void SetBar(UIProgressBar bar, float scrolled, float contentSize, float viewSize)
	{
		float room = contentSize - viewSize;
		bar.value = room > 0.001f ? Mathf.Clamp01(scrolled / room) : 0f;
	}

	// x, y in 0..1: which part of the content the clip area shows (0, 0 = left, top).
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		if (panel == null) return;
		DisableSpring();
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
		if (panel.clipping == UIDrawCall.Clipping.SoftClip)
		{
			left -= panel.clipSoftness.x;
			right += panel.clipSoftness.x;
			bottom -= panel.clipSoftness.y;
			top += panel.clipSoftness.y;
		}
		float ox = Mathf.Lerp(left, right, x), oy = Mathf.Lerp(top, bottom, y);
		if (!updateScrollbars)
		{
			Vector3 pos = transform.localPosition;
			if (canMoveHorizontally) pos.x += clip.x - ox;
			if (canMoveVertically) pos.y += clip.y - oy;
			transform.localPosition = pos;
		}
		if (canMoveHorizontally) clip.x = ox;
		if (canMoveVertically) clip.y = oy;
		Vector4 cr = panel.baseClipRegion;
		panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
		if (updateScrollbars) UpdateScrollbars(false);
	}

	public void ResetPosition()
	{
		if (!gameObject.activeInHierarchy) return;
		Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
		SetDragAmount(pv.x, 1f - pv.y, false);
		SetDragAmount(pv.x, 1f - pv.y, true);
	}

	public void OnScrollBar()
	{
		if (mIgnoreCallbacks) return;
		mIgnoreCallbacks = true;
		float x = horizontalScrollBar != null ? horizontalScrollBar.value : 0f;
		float y = verticalScrollBar != null ? verticalScrollBar.value : 0f;
		SetDragAmount(x, y, false);
		mIgnoreCallbacks = false;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		Vector2 co = panel.clipOffset;
		co.x -= relative.x;
		co.y -= relative.y;
		panel.clipOffset = co;
		UpdateScrollbars(false);
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		MoveRelative(a - b);
	}

	public void Press(bool pressed)
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (pressed)
		{
			mMomentum = Vector3.zero;
			DisableSpring();
			mPressed = UICamera.EventPointOnPlane(transform, out mLastPos);
			mDragStarted = false;
		}
		else if (mPressed)
		{
			mPressed = false;
			if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds(dragEffect == DragEffect.None, canMoveHorizontally, canMoveVertically);
			if (mDragStarted && onDragFinished != null) onDragFinished();
			mDragStarted = false;
		}
	}

	public void Drag()
	{
		if (!mPressed || !enabled || !gameObject.activeInHierarchy) return;
		mDragStarted = true;
		if (!UICamera.EventPointOnPlane(transform, out Vector3 now)) return;
		Vector3 offset = now - mLastPos;
		mLastPos = now;
		if (offset.x != 0f || offset.y != 0f)
		{
			offset = transform.InverseTransformDirection(offset);
			if (movement == Movement.Horizontal) { offset.y = 0f; offset.z = 0f; }
			else if (movement == Movement.Vertical) { offset.x = 0f; offset.z = 0f; }
			else offset.z = 0f;
			offset = transform.TransformDirection(offset);
		}
		mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
		MoveAbsolute(offset);
		if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
			RestrictWithinBounds(true, canMoveHorizontally, canMoveVertically);
	}

	// After release the content glides on its momentum, then springs back inside the clip area.
	protected virtual void LateUpdate()
	{
		float delta = Time.unscaledDeltaTime;
		if (mPressed)
		{
			NGUIMath.SpringDampen(ref mMomentum, 9f, delta);
			return;
		}
		if (dragEffect != DragEffect.None && mMomentum.magnitude > 0.0001f)
		{
			MoveAbsolute(NGUIMath.SpringDampen(ref mMomentum, 9f, delta));
			if (restrictWithinPanel && panel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds(false, canMoveHorizontally, canMoveVertically);
		}
		else mMomentum = Vector3.zero;
	}
}

// Forwards presses and drags on its object to the scroll view above it.
public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView target
	{
		get
		{
			if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(transform);
			return scrollView;
		}
	}

	protected virtual void OnPress(bool pressed)
	{
		if (enabled && gameObject.activeInHierarchy && target != null) target.Press(pressed);
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && gameObject.activeInHierarchy && target != null) target.Drag();
	}

	protected virtual void OnDisable()
	{
		if (scrollView != null) scrollView.Press(false);
	}
}

// Springs a panel's transform to target, shifting its clipOffset so the clip area stays in place.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		UIPanel panel = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.unscaledDeltaTime);
		bool done = false;
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
			done = true;
		}
		transform.localPosition = after;
		Vector3 offset = after - before;
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= offset.x;
			co.y -= offset.y;
			panel.clipOffset = co;
		}
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.UpdateScrollbars(false);
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

// A bar holding value (0..1); onChange runs when value changes. What it draws is not kept.
public class UIProgressBar : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected UIWidget mBG;
	[SerializeField] protected UIWidget mFG;
	[SerializeField] protected float mValue = 1f;

	public UIWidget backgroundWidget { get { return mBG; } }
	public UIWidget foregroundWidget { get { return mFG; } }

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			EventDelegate.Execute(onChange);
		}
	}
}

/// <summary>
/// Adds nothing to UIProgressBar in this stub, while NGUI's UIScrollBar also has a bar size that
/// sets the length of its handle.
/// </summary>
public class UIScrollBar : UIProgressBar
{
}
