// Stand-in for NGUI (not shipped): UIRect, UIWidget and the drawn widgets (UIBasicSprite, UISprite, UITexture, UILabel).
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[NonSerialized] Transform mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public abstract float alpha { get; set; }

	// Own alpha times every UIRect (widget or panel) above, as NGUI does.
	public virtual float finalAlpha
	{
		get
		{
			UIRect p = parent;
			return alpha * (p != null ? p.finalAlpha : 1f);
		}
	}

	public UIRect parent
	{
		get
		{
			for (Transform t = cachedTransform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}

	public UIRoot root { get { return NGUITools.FindInParents<UIRoot>(cachedTransform); } }

	public abstract Vector3[] localCorners { get; }
	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] c = localCorners;
			Transform t = cachedTransform;
			for (int i = 0; i < 4; ++i) c[i] = t.TransformPoint(c[i]);
			return c;
		}
	}

	// Called each frame by the engine, and directly by callers that want the state applied now.
	public void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, Custom }
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected Vector2 mCustomPivot = new Vector2(0.5f, 0.5f);
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected UIPanel mFixedPanel;

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public bool autoResizeBoxCollider = false;

	[NonSerialized] public UIPanel panel;
	[NonSerialized] public UIDrawCall drawCall;
	[NonSerialized] bool mStarted = false;

	// The panel this widget draws in; when null the nearest UIPanel above is used.
	public UIPanel fixedPanel
	{
		get { return mFixedPanel; }
		set
		{
			if (mFixedPanel == value) return;
			mFixedPanel = value;
			if (panel != null) ParentHasChanged();
		}
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy || finalAlpha < 0.001f) return false;
			return panel == null || panel.clipCount == 0 || panel.IsVisible(this);
		}
	}

	public virtual bool hasVertices { get { return false; } }

	public Pivot pivot
	{
		get { return mPivot; }
		set
		{
			if (mPivot == value) return;
			Vector3 before = worldCorners[0];
			mPivot = value;
			KeepCorner(before);
		}
	}

	// Pivot offset used when pivot is Custom: x from the left, y from the bottom, 0..1.
	public Vector2 customPivotOffset
	{
		get { return mCustomPivot; }
		set
		{
			if (mCustomPivot == value) return;
			Vector3 before = worldCorners[0];
			mCustomPivot = value;
			if (mPivot == Pivot.Custom) KeepCorner(before);
		}
	}

	void KeepCorner(Vector3 before)
	{
		Vector3 after = worldCorners[0];
		Transform t = cachedTransform;
		Vector3 pos = t.position;
		float z = t.localPosition.z;
		pos.x += before.x - after.x;
		pos.y += before.y - after.y;
		t.position = pos;
		pos = t.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = z;
		t.localPosition = pos;
	}

	public Vector2 pivotOffset { get { return mPivot == Pivot.Custom ? mCustomPivot : NGUIMath.GetPivotOffset(mPivot); } }

	public virtual int minWidth { get { return 2; } }
	public virtual int minHeight { get { return 2; } }

	public int width
	{
		get { return mWidth; }
		set
		{
			if (value < minWidth) value = minWidth;
			if (mWidth != value && keepAspectRatio != AspectRatioSource.BasedOnHeight) SetDimensions(value, mHeight);
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			if (value < minHeight) value = minHeight;
			if (mHeight != value && keepAspectRatio != AspectRatioSource.BasedOnWidth) SetDimensions(mWidth, value);
		}
	}

	public void SetDimensions(int w, int h)
	{
		if (mWidth == w && mHeight == h) return;
		mWidth = w;
		mHeight = h;
		if (keepAspectRatio == AspectRatioSource.BasedOnWidth) mHeight = Mathf.RoundToInt(mWidth / aspectRatio);
		else if (keepAspectRatio == AspectRatioSource.BasedOnHeight) mWidth = Mathf.RoundToInt(mHeight * aspectRatio);
		else aspectRatio = mWidth / (float)mHeight;
		if (autoResizeBoxCollider) ResizeCollider();
	}

	// Native size (pixel-perfect): both sides are taken and the aspect ratio follows them.
	protected void SetNativeSize(int w, int h)
	{
		mWidth = Mathf.Max(w, minWidth);
		mHeight = Mathf.Max(h, minHeight);
		aspectRatio = mWidth / (float)mHeight;
		if (autoResizeBoxCollider) ResizeCollider();
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	public int depth
	{
		get { return mDepth; }
		set
		{
			if (mDepth == value) return;
			UIPanel p = panel;
			if (p != null) p.RemoveWidget(this);
			mDepth = value;
			if (p != null) p.AddWidget(this);
		}
	}

	// Depth used by UICamera to order hits: the panel's depth first, then the widget's.
	public int raycastDepth { get { return panel != null ? mDepth + panel.depth * 1000 : mDepth; } }

	public override Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
			float x1 = x0 + mWidth, y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
		}
	}

	public Bounds CalculateBounds(Transform relativeParent)
	{
		Vector3[] c = relativeParent == null ? localCorners : worldCorners;
		if (relativeParent != null) for (int i = 0; i < 4; ++i) c[i] = relativeParent.InverseTransformPoint(c[i]);
		Bounds b = new Bounds(c[0], Vector3.zero);
		for (int i = 1; i < 4; ++i) b.Encapsulate(c[i]);
		return b;
	}

	public virtual Material material { get { return null; } set { } }
	public virtual Texture mainTexture { get { Material m = material; return m != null ? m.mainTexture : null; } set { } }

	// NGUI's widget order inside a panel: depth, then material.
	public static int PanelCompareFunc(UIWidget left, UIWidget right)
	{
		if (left.mDepth < right.mDepth) return -1;
		if (left.mDepth > right.mDepth) return 1;
		Material lm = left.material, rm = right.material;
		if (lm == rm) return 0;
		if (lm == null) return 1;
		if (rm == null) return -1;
		return lm.GetInstanceID() < rm.GetInstanceID() ? -1 : 1;
	}

	public UIPanel CreatePanel()
	{
		if (panel == null && enabled && gameObject.activeInHierarchy)
		{
			panel = mFixedPanel != null ? mFixedPanel : UIPanel.Find(cachedTransform);
			if (panel != null) panel.AddWidget(this);
		}
		return panel;
	}

	public void RemoveFromPanel()
	{
		// By reference: a panel destroyed first must still drop the widget from its lists.
		if ((object)panel != null)
		{
			panel.RemoveWidget(this);
			panel = null;
		}
		drawCall = null;
	}

	public void ParentHasChanged()
	{
		if (panel == null) { CreatePanel(); return; }
		UIPanel p = mFixedPanel != null ? mFixedPanel : UIPanel.Find(cachedTransform);
		if (p != panel)
		{
			RemoveFromPanel();
			CreatePanel();
		}
	}

	/// <summary>
	/// Does nothing in this stub; in NGUI it flags the widget as changed so its panel rebuilds the
	/// geometry.
	/// </summary>
	public virtual void MarkAsChanged() { }
	/// <summary>
	/// Empty in this stub; NGUI clears the widget's cached values there so they are worked out
	/// again.
	/// </summary>
	public void Invalidate(bool includeChildren) { }
	public void ForceUpdate() { OnUpdate(); }

	public void ResizeCollider()
	{
		if (gameObject.activeInHierarchy && GetComponent<BoxCollider>() != null) NGUITools.UpdateWidgetCollider(gameObject);
	}

	public virtual void MakePixelPerfect()
	{
		Transform t = cachedTransform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
		Vector3 ls = t.localScale;
		t.localScale = new Vector3(Mathf.Sign(ls.x), Mathf.Sign(ls.y), 1f);
	}

	// Joins its panel at Start (the hierarchy is built by then) and again whenever it is re-enabled.
	protected virtual void OnEnable() { if (mStarted) CreatePanel(); }
	protected virtual void Start() { mStarted = true; CreatePanel(); }
	protected virtual void OnDisable() { RemoveFromPanel(); }
	protected virtual void OnDestroy() { RemoveFromPanel(); }

	protected override void OnUpdate()
	{
		if (panel == null) CreatePanel();
	}
}

public abstract class UIBasicSprite : UIWidget
{
	/// <summary>
	/// Three of NGUI's sprite types; NGUI also has Sliced and Advanced, which are absent here.
	/// </summary>
	public enum Type { Simple, Tiled, Filled }
	/// <summary>
	/// Two of NGUI's four flip modes; NGUI also has Horizontally and Both, which are absent here.
	/// </summary>
	public enum Flip { Nothing, Vertically }

	[SerializeField] protected Type mType = Type.Simple;
	[SerializeField] protected Flip mFlip = Flip.Nothing;

	/// <summary>
	/// Only stores the value in this stub; NGUI's setter also marks the widget as changed when the
	/// value differs.
	/// </summary>
	public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value) return;
			mAtlas = value;
			if (string.IsNullOrEmpty(mSpriteName) && mAtlas != null && mAtlas.spriteList.Count > 0)
				mSpriteName = mAtlas.spriteList[0].name;
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		// Only stores the name in this stub; NGUI's setter also marks the widget as changed.
		set { mSpriteName = value; }
	}

	public bool isValid { get { return GetAtlasSprite() != null; } }

	public UISpriteData GetAtlasSprite()
	{
		return (mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } }
	public override Texture mainTexture { get { return mAtlas != null ? mAtlas.texture : null; } }
	public override bool hasVertices { get { return isValid; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mType == Type.Tiled) return;
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		if (mType == Type.Simple || mType == Type.Filled || !sp.hasBorder)
		{
			float ps = mAtlas.pixelSize;
			int x = Mathf.RoundToInt(ps * (sp.width + sp.paddingLeft + sp.paddingRight));
			int y = Mathf.RoundToInt(ps * (sp.height + sp.paddingTop + sp.paddingBottom));
			if ((x & 1) == 1) ++x;
			if ((y & 1) == 1) ++y;
			SetNativeSize(x, y);
		}
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Material mMat;
	[SerializeField] Shader mShader;

	public override Texture mainTexture
	{
		get { if (mTexture != null) return mTexture; return mMat != null ? mMat.mainTexture : null; }
		set { mTexture = value; }
	}

	public override Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	public Shader shader
	{
		get { return mMat != null ? mMat.shader : mShader; }
		set { mShader = value; }
	}

	public override bool hasVertices { get { return mainTexture != null; } }

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mType == Type.Tiled) return;
		Texture tex = mainTexture;
		if (tex == null) return;
		int w = tex.width, h = tex.height;
		if ((w & 1) == 1) ++w;
		if ((h & 1) == 1) ++h;
		SetNativeSize(w, h);
	}
}

/// <summary>
/// Keeps only the text and a TrueType font; nothing here measures or lays out the text as NGUI's
/// label does.
/// </summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] Font mTrueTypeFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Font trueTypeFont
	{
		get { return mTrueTypeFont; }
		set { mTrueTypeFont = value; }
	}

	public override bool hasVertices { get { return !string.IsNullOrEmpty(mText); } }
}
