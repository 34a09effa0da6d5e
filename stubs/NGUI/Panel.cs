// Stand-in for NGUI (not shipped): UIPanel (widget lists, clipping, alpha, draw order) and UIDrawCall.
using System;
using System.Collections.Generic;
using UnityEngine;

// A batch of consecutive widgets of one panel sharing a material; nothing is rendered, the batch
// only records what would be drawn and in which order (renderQueue).
public class UIDrawCall
{
	public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }

	// Every draw call of every enabled panel, rebuilt each frame; draw them by ascending renderQueue.
	public static List<UIDrawCall> activeList = new List<UIDrawCall>();

	public Material baseMaterial;
	public Texture mainTexture;
	public int depthStart = int.MaxValue;
	public int depthEnd = int.MinValue;
	public int renderQueue;
	public bool isDirty;
	public List<UIWidget> widgets = new List<UIWidget>();
}

public class UIPanel : UIRect
{
	// Enabled panels ordered by depth.
	public static List<UIPanel> list = new List<UIPanel>();

	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] protected Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] protected Vector2 mClipOffset = Vector2.zero;
	[SerializeField] protected Texture mClipTexture;

	[NonSerialized] public List<UIWidget> widgets = new List<UIWidget>();
	[NonSerialized] public List<UIDrawCall> drawCalls = new List<UIDrawCall>();
	[NonSerialized] protected bool mRebuild = false;
	[NonSerialized] protected bool mSortWidgets = false;
	[NonSerialized] protected bool mUpdateScroll = false;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { if (mDepth != value) { mDepth = value; list.Sort(CompareFunc); } }
	}

	public static int CompareFunc(UIPanel a, UIPanel b)
	{
		if (a == b) return 0;
		if (a.mDepth != b.mDepth) return a.mDepth < b.mDepth ? -1 : 1;
		return a.GetInstanceID() < b.GetInstanceID() ? -1 : 1;
	}

	public UIPanel parentPanel
	{
		get
		{
			for (Transform t = cachedTransform.parent; t != null; t = t.parent)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
			}
			return null;
		}
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	public bool hasClipping { get { return mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask; } }

	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	// The mask used with TextureMask clipping.
	public Texture clipTexture { get { return mClipTexture; } set { mClipTexture = value; } }

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	// Size of the view in this panel's units: the clip size, or the screen seen through the UIRoot.
	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None) return new Vector2(mClipRange.z, mClipRange.w);
		Vector2 size = NGUITools.screenSize;
		UIRoot rt = root;
		if (rt != null) size *= rt.GetPixelSizeAdjustment(Mathf.RoundToInt(size.y));
		return size;
	}

	// Clip rectangle in panel space (centre x, centre y, width, height), the scroll offset included.
	public Vector4 finalClipRegion
	{
		get
		{
			Vector2 size = GetViewSize();
			if (mClipping != UIDrawCall.Clipping.None) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
			return new Vector4(0f, 0f, size.x, size.y);
		}
	}

	public float width { get { return GetViewSize().x; } }
	public float height { get { return GetViewSize().y; } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector4 cr = finalClipRegion;
			float x0 = cr.x - cr.z * 0.5f, y0 = cr.y - cr.w * 0.5f, x1 = x0 + cr.z, y1 = y0 + cr.w;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	// Number of clipping panels from this one up.
	public virtual int clipCount
	{
		get
		{
			int count = 0;
			for (UIPanel p = this; p != null; p = p.parentPanel) if (p.hasClipping) ++count;
			return count;
		}
	}

	// Whether the quad (world corners) overlaps this panel's clip rectangle.
	public bool IsVisible(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
	{
		Transform t = cachedTransform;
		a = t.InverseTransformPoint(a); b = t.InverseTransformPoint(b);
		c = t.InverseTransformPoint(c); d = t.InverseTransformPoint(d);
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		float minX = Mathf.Min(Mathf.Min(a.x, b.x), Mathf.Min(c.x, d.x)), maxX = Mathf.Max(Mathf.Max(a.x, b.x), Mathf.Max(c.x, d.x));
		float minY = Mathf.Min(Mathf.Min(a.y, b.y), Mathf.Min(c.y, d.y)), maxY = Mathf.Max(Mathf.Max(a.y, b.y), Mathf.Max(c.y, d.y));
		if (maxX < cr.x - hx || minX > cr.x + hx) return false;
		if (maxY < cr.y - hy || minY > cr.y + hy) return false;
		return true;
	}

	public bool IsVisible(Vector3 worldPos)
	{
		if (!hasClipping) return true;
		Vector3 p = cachedTransform.InverseTransformPoint(worldPos);
		Vector4 cr = finalClipRegion;
		return Mathf.Abs(p.x - cr.x) <= cr.z * 0.5f && Mathf.Abs(p.y - cr.y) <= cr.w * 0.5f;
	}

	// Tested against every clipping panel from this one up.
	public virtual bool IsVisible(UIWidget w)
	{
		Vector3[] corners = null;
		for (UIPanel p = this; p != null; p = p.parentPanel)
		{
			if (!p.hasClipping) continue;
			if (corners == null) corners = w.worldCorners;
			if (!p.IsVisible(corners[0], corners[1], corners[2], corners[3])) return false;
		}
		return true;
	}

	// Offset that moves the rectangle (panel space) back inside the clip area.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		Vector4 cr = finalClipRegion;
		float hx = cr.z * 0.5f, hy = cr.w * 0.5f;
		Vector2 minArea = new Vector2(cr.x - hx, cr.y - hy), maxArea = new Vector2(cr.x + hx, cr.y + hy);
		if (mClipping == UIDrawCall.Clipping.SoftClip)
		{
			minArea += mClipSoftness;
			maxArea -= mClipSoftness;
		}
		return NGUIMath.ConstrainRect(min, max, minArea, maxArea);
	}

	// Nearest UIPanel on the object or above it (none: the widget is not drawn until one is there).
	public static UIPanel Find(Transform trans) { return NGUITools.FindInParents<UIPanel>(trans); }

	public virtual void SortWidgets()
	{
		mSortWidgets = false;
		widgets.Sort(UIWidget.PanelCompareFunc);
	}

	public virtual void AddWidget(UIWidget w)
	{
		mUpdateScroll = true;
		if (widgets.Count == 0) widgets.Add(w);
		else if (mSortWidgets) { widgets.Add(w); SortWidgets(); }
		else if (UIWidget.PanelCompareFunc(w, widgets[0]) == -1) widgets.Insert(0, w);
		else
		{
			for (int i = widgets.Count; i > 0; )
			{
				if (UIWidget.PanelCompareFunc(w, widgets[--i]) == -1) continue;
				widgets.Insert(i + 1, w);
				break;
			}
		}
		FindDrawCall(w);
	}

	public virtual void RemoveWidget(UIWidget w)
	{
		if (widgets.Remove(w) && w.drawCall != null)
		{
			int d = w.depth;
			if (d == w.drawCall.depthStart || d == w.drawCall.depthEnd) mRebuild = true;
			w.drawCall.isDirty = true;
			w.drawCall = null;
		}
	}

	// The existing draw call that can take the widget, or null (and a rebuild) when there is none.
	public virtual UIDrawCall FindDrawCall(UIWidget w)
	{
		Material mat = w.material;
		Texture tex = w.mainTexture;
		int d = w.depth;
		for (int i = 0; i < drawCalls.Count; ++i)
		{
			UIDrawCall dc = drawCalls[i];
			int next = i + 1 < drawCalls.Count ? drawCalls[i + 1].depthStart : int.MaxValue;
			if (d >= dc.depthStart && d < next && dc.baseMaterial == mat && dc.mainTexture == tex)
			{
				w.drawCall = dc;
				dc.isDirty = true;
				return dc;
			}
		}
		mRebuild = true;
		return null;
	}

	// Whether the widget must start a new draw call whatever its material.
	protected virtual bool IsNewPanel(UIWidget w) { return false; }

	public void RebuildAllDrawCalls() { mRebuild = true; }

	public void Refresh()
	{
		mRebuild = true;
		UpdateAll();
	}

	// Hands out render queues after all panels are filled; subclasses may reorder them.
	protected virtual void SortSceneDrawCalls() { }

	void FillAllDrawCalls()
	{
		mRebuild = false;
		drawCalls.Clear();
		widgets.RemoveAll(x => x == null);
		SortWidgets();
		UIDrawCall dc = null;
		for (int i = 0; i < widgets.Count; ++i)
		{
			UIWidget w = widgets[i];
			w.drawCall = null;
			if (!w.hasVertices || !w.isVisible) continue;
			Material mat = w.material;
			Texture tex = w.mainTexture;
			if (dc == null || dc.baseMaterial != mat || dc.mainTexture != tex || IsNewPanel(w))
			{
				dc = new UIDrawCall { baseMaterial = mat, mainTexture = tex };
				drawCalls.Add(dc);
			}
			dc.widgets.Add(w);
			if (w.depth < dc.depthStart) dc.depthStart = w.depth;
			if (w.depth > dc.depthEnd) dc.depthEnd = w.depth;
			w.drawCall = dc;
		}
	}

	// Rebuilds the draw calls of all panels in depth order and numbers them, as NGUI does once a frame.
	static void UpdateAll()
	{
		UIDrawCall.activeList.Clear();
		int rq = 3000;
		UIPanel[] panels = list.ToArray();
		foreach (UIPanel p in panels)
		{
			if (p == null) continue;
			p.FillAllDrawCalls();
			foreach (UIDrawCall dc in p.drawCalls) dc.renderQueue = rq++;
			UIDrawCall.activeList.AddRange(p.drawCalls);
		}
		foreach (UIPanel p in panels) if (p != null) p.SortSceneDrawCalls();
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
			list.Sort(CompareFunc);
		}
		mRebuild = true;
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
		foreach (UIDrawCall dc in drawCalls) UIDrawCall.activeList.Remove(dc);
		drawCalls.Clear();
	}

	protected virtual void OnDestroy() { OnDisable(); }

	protected virtual void LateUpdate()
	{
		if (list.Count > 0 && list[0] == this) UpdateAll();
	}
}
