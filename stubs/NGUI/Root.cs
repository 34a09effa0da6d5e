// Stand-in for NGUI (not shipped): UIRoot, which scales its object so the virtual height fills the screen.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps its object's scale at 2 / activeHeight, refreshed on Awake, OnEnable, Start and each
/// Update; activeHeight is the screen height clamped to minimumHeight and maximumHeight when
/// Flexible, else derived from the manual size and screen aspect. Enabled roots sit in the static
/// list.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }
	public enum Constraint { Fit, Fill, FitWidth, FitHeight }

	public static List<UIRoot> list = new List<UIRoot>();

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualWidth = 1280;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool fitWidth = false;
	public bool fitHeight = true;

	// On a device (the stand-in runs as Android) ConstrainedOnMobiles behaves as Constrained.
	public Scaling activeScaling { get { return scalingStyle == Scaling.ConstrainedOnMobiles ? Scaling.Constrained : scalingStyle; } }

	public Constraint constraint
	{
		get
		{
			if (fitWidth) return fitHeight ? Constraint.Fit : Constraint.FitWidth;
			return fitHeight ? Constraint.FitHeight : Constraint.Fill;
		}
	}

	// The virtual height that maps onto the screen's height.
	public int activeHeight
	{
		get
		{
			Vector2 screen = NGUITools.screenSize;
			float aspect = screen.x / screen.y;
			if (activeScaling == Scaling.Flexible)
			{
				if (screen.y < minimumHeight) screen.y = minimumHeight;
				else if (screen.y > maximumHeight) screen.y = maximumHeight;
				return Mathf.RoundToInt(screen.y);
			}
			float initial = (float)manualWidth / manualHeight;
			switch (constraint)
			{
				case Constraint.FitWidth: return Mathf.RoundToInt(manualWidth / aspect);
				case Constraint.Fit: return initial > aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
				case Constraint.Fill: return initial < aspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
			}
			return manualHeight;
		}
	}

	public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Mathf.RoundToInt(NGUITools.screenSize.y)); } }

	public float GetPixelSizeAdjustment(int height)
	{
		height = Mathf.Max(2, height);
		if (activeScaling == Scaling.Constrained) return (float)activeHeight / height;
		if (height < minimumHeight) return (float)minimumHeight / height;
		if (height > maximumHeight) return (float)maximumHeight / height;
		return 1f;
	}

	// A UI camera shows 2 world units of height (orthographicSize 1), so the root is scaled by 2 / activeHeight.
	public void UpdateScale(bool updateAnchors = true)
	{
		float h = activeHeight;
		if (h <= 0f) return;
		float s = 2f / h;
		Vector3 ls = transform.localScale;
		if (Mathf.Abs(ls.x - s) > float.Epsilon || Mathf.Abs(ls.y - s) > float.Epsilon || Mathf.Abs(ls.z - s) > float.Epsilon)
			transform.localScale = new Vector3(s, s, s);
	}

	protected virtual void Awake() { UpdateScale(); }
	protected virtual void OnEnable() { if (!list.Contains(this)) list.Add(this); UpdateScale(); }
	protected virtual void OnDisable() { list.Remove(this); }
	protected virtual void Start() { UpdateScale(); }
	protected virtual void Update() { UpdateScale(); }
}
