// Stand-in for NGUI (not shipped): UICamera, which turns UnityEngine.Input touches into NGUI events
// (OnPress, OnClick, OnDoubleClick, OnSelect, OnDragStart, OnDrag, OnDragEnd) sent by SendMessage to
// the BoxCollider under the finger.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType { UI_3D, WorldDepth_3D }

	public class MouseOrTouch
	{
		public Vector2 pos, delta, totalDelta;
		public GameObject last, current, pressed, dragged;
		public float clickTime = -1f;
		public bool pressStarted, dragStarted;
	}

	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void OnScreenResize();

	// Enabled UICameras, the highest camera depth first; the first one processes the input.
	public static List<UICamera> list = new List<UICamera>();

	public static Camera currentCamera;
	public static Vector2 lastEventPosition;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	// Receives the events of touches that hit no collider.
	public static GameObject fallThrough;

	public static BoolDelegate onPress;
	public static OnScreenResize onScreenResize;

	public EventType eventType = EventType.UI_3D;
	public LayerMask eventReceiverMask = -1;
	public bool useTouch = true;
	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;

	static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static int mScreenW = -1, mScreenH = -1;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	static UICamera eventHandler
	{
		get
		{
			foreach (UICamera c in list) if (c != null && c.enabled && c.gameObject.activeInHierarchy) return c;
			return null;
		}
	}

	public static bool IsPressed(GameObject go)
	{
		foreach (MouseOrTouch t in mTouches.Values) if (t.pressStarted && t.pressed == go) return true;
		return false;
	}

	// Touch input has no hover, so an object is highlighted while a finger presses it.
	public static bool IsHighlighted(GameObject go) { return go != null && IsPressed(go); }

	static int CompareFunc(UICamera a, UICamera b)
	{
		float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f, db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
		return db.CompareTo(da);
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this)) list.Add(this);
		list.Sort(CompareFunc);
	}

	protected virtual void OnDisable() { list.Remove(this); }

	protected virtual void Update()
	{
		if (eventHandler != this) return;
		if (mScreenW != Screen.width || mScreenH != Screen.height)
		{
			bool first = mScreenW < 0;
			mScreenW = Screen.width;
			mScreenH = Screen.height;
			if (!first && onScreenResize != null) onScreenResize();
		}
		if (!useTouch) return;
		// Only Input.touches is read here. NGUI's UICamera also turns mouse, keyboard and
		// controller input into events, but this stub sends no events for the mouse or for keys.
		Touch[] touches = Input.touches;
		foreach (Touch touch in touches) ProcessTouch(touch);
	}

	void ProcessTouch(Touch touch)
	{
		if (!mTouches.TryGetValue(touch.fingerId, out MouseOrTouch t))
		{
			t = new MouseOrTouch();
			mTouches[touch.fingerId] = t;
		}
		bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
		bool pressed = !t.pressStarted && (touch.phase == TouchPhase.Began || !released);
		if (!t.pressStarted && !pressed) return;

		t.delta = pressed ? Vector2.zero : touch.position - t.pos;
		t.pos = touch.position;
		lastEventPosition = t.pos;
		t.current = Raycast(t.pos) ? hoveredObject : fallThrough;

		float drag = touchDragThreshold, click = touchClickThreshold;
		if (pressed)
		{
			t.pressStarted = true;
			t.pressed = t.current;
			t.dragged = t.current;
			t.last = t.current;
			t.totalDelta = Vector2.zero;
			t.dragStarted = false;
			if (onPress != null) Guard(() => onPress(t.pressed, true));
			Notify(t.pressed, "OnPress", true);
			if (t.pressed != selectedObject)
			{
				if (selectedObject != null) Notify(selectedObject, "OnSelect", false);
				selectedObject = t.pressed;
				if (selectedObject != null) Notify(selectedObject, "OnSelect", true);
			}
		}
		else if (t.pressed != null && (t.delta.sqrMagnitude != 0f || t.current != t.last))
		{
			t.totalDelta += t.delta;
			bool justStarted = false;
			if (!t.dragStarted && (t.last != t.current || t.totalDelta.sqrMagnitude > drag * drag))
			{
				t.dragStarted = true;
				t.delta = t.totalDelta;
				justStarted = true;
			}
			if (t.dragStarted)
			{
				GameObject dragged = t.dragged;
				Vector2 d = t.delta;
				if (justStarted) Notify(dragged, "OnDragStart", null);
				Notify(dragged, "OnDrag", d);
				t.last = t.current;
			}
		}

		if (released)
		{
			t.pressStarted = false;
			GameObject go = t.pressed;
			if (go != null)
			{
				if (t.dragStarted)
				{
					Notify(t.dragged, "OnDragEnd", null);
				}
				if (onPress != null) Guard(() => onPress(go, false));
				Notify(go, "OnPress", false);
				if (go == t.current && t.totalDelta.sqrMagnitude < click * click)
				{
					float time = Time.unscaledTime;
					Notify(go, "OnClick", null);
					if (t.clickTime >= 0f && t.clickTime + 0.35f > time) Notify(go, "OnDoubleClick", null);
					t.clickTime = time;
				}
			}
			else if (onPress != null) Guard(() => onPress(null, false));
			t.dragStarted = false;
			t.pressed = null;
			t.dragged = null;
		}
	}

	static void Guard(Action a)
	{
		try { a(); }
		catch (Exception ex) { Debug.LogException(ex); }
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		try
		{
			if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		catch (Exception ex) { Debug.LogException(ex is System.Reflection.TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
	}

	// Finds the BoxCollider under the screen point: each UICamera in turn (highest depth first), the
	// collider's box projected to the screen; in UI mode the highest widget depth (panel depth first)
	// wins, in world mode the nearest. Sets hoveredObject, lastHit and currentCamera.
	public static bool Raycast(Vector3 inPos)
	{
		list.Sort(CompareFunc);
		BoxCollider[] colliders = null;
		foreach (UICamera cam in list.ToArray())
		{
			if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
			Camera c = cam.cachedCamera;
			if (c == null || !c.enabled) continue;
			currentCamera = c;
			if (!c.pixelRect.Contains(new Vector2(inPos.x, inPos.y))) continue;
			// Hits come from scanning every BoxCollider in the scene and projecting its box, not
			// from a physics raycast as in NGUI, so colliders of other shapes and 2D colliders are
			// never hit.
			if (colliders == null) colliders = UnityEngine.Object.FindObjectsOfType<BoxCollider>();
			int mask = c.cullingMask & cam.eventReceiverMask;
			BoxCollider best = null;
			int bestDepth = int.MinValue;
			float bestDist = float.MaxValue;
			Vector3 bestPoint = Vector3.zero;
			foreach (BoxCollider col in colliders)
			{
				if (col == null || !col.enabled) continue;
				GameObject go = col.gameObject;
				if (!go.activeInHierarchy || (mask & (1 << go.layer)) == 0) continue;
				if (!HitBox(c, col, inPos, out Vector3 point, out float dist)) continue;
				UIWidget w = go.GetComponent<UIWidget>();
				if (w != null) { if (!w.isVisible) continue; }
				else
				{
					UIRect rect = NGUITools.FindInParents<UIRect>(go.transform);
					if (rect != null && rect.finalAlpha < 0.001f) continue;
				}
				if (!IsVisibleThroughPanels(point, go, w)) continue;
				int depth = cam.eventType == EventType.UI_3D ? CalculateRaycastDepth(go) : 0;
				if (depth > bestDepth || (depth == bestDepth && dist < bestDist))
				{
					best = col;
					bestDepth = depth;
					bestDist = dist;
					bestPoint = point;
				}
			}
			if (best != null)
			{
				// Only the point is filled in. In NGUI, lastHit is the physics hit, with its
				// collider, normal and distance set.
				RaycastHit hit = new RaycastHit();
				hit.point = bestPoint;
				lastHit = hit;
				hoveredObject = best.gameObject;
				return true;
			}
		}
		hoveredObject = null;
		return false;
	}

	static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.raycastDepth;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return 0;
		int depth = int.MaxValue;
		foreach (UIWidget x in widgets) if (x.enabled) depth = Mathf.Min(depth, x.raycastDepth);
		return depth;
	}

	static bool IsVisibleThroughPanels(Vector3 worldPoint, GameObject go, UIWidget w)
	{
		UIPanel p = w != null && w.panel != null ? w.panel : NGUITools.FindInParents<UIPanel>(go.transform);
		for (; p != null; p = p.parentPanel) if (!p.IsVisible(worldPoint)) return false;
		return true;
	}

	// Projects the collider's 8 corners to the screen and tests the point against their convex hull;
	// the hit point is where the screen ray meets the collider's plane.
	static bool HitBox(Camera c, BoxCollider col, Vector3 pos, out Vector3 point, out float dist)
	{
		point = Vector3.zero;
		dist = 0f;
		Transform t = col.transform;
		Vector3 half = col.size * 0.5f, ctr = col.center;
		Vector2[] pts = new Vector2[8];
		float zsum = 0f;
		for (int i = 0; i < 8; ++i)
		{
			Vector3 local = ctr + new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
			Vector3 s = c.WorldToScreenPoint(t.TransformPoint(local));
			if (!c.orthographic && s.z <= 0f) return false;
			pts[i] = new Vector2(s.x, s.y);
			zsum += s.z;
		}
		if (!InsideHull(pts, new Vector2(pos.x, pos.y))) return false;
		Vector3 worldCenter = t.TransformPoint(ctr);
		Vector3 normal = t.rotation * Vector3.forward;
		Ray ray = c.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
		float denom = Vector3.Dot(ray.direction, normal);
		if (Mathf.Abs(denom) > 1e-6f)
		{
			dist = Vector3.Dot(worldCenter - ray.origin, normal) / denom;
			point = ray.GetPoint(dist);
		}
		else
		{
			dist = zsum / 8f;
			point = c.ScreenToWorldPoint(new Vector3(pos.x, pos.y, dist));
		}
		return true;
	}

	static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

	static bool InsideHull(Vector2[] p, Vector2 q)
	{
		Array.Sort(p, (a, b) => a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y));
		Vector2[] h = new Vector2[p.Length * 2];
		int k = 0;
		for (int i = 0; i < p.Length; ++i)
		{
			while (k >= 2 && Cross(h[k - 2], h[k - 1], p[i]) <= 0f) k--;
			h[k++] = p[i];
		}
		for (int i = p.Length - 2, lower = k + 1; i >= 0; --i)
		{
			while (k >= lower && Cross(h[k - 2], h[k - 1], p[i]) <= 0f) k--;
			h[k++] = p[i];
		}
		k--;
		if (k < 3) return false;
		for (int i = 0; i < k; ++i)
			if (Cross(h[i], h[i + 1], q) < 0f) return false;
		return true;
	}

	// Where the last event position meets the plane through t facing the camera (drags of
	// UIDragObject and UIScrollView).
	internal static bool EventPointOnPlane(Transform t, out Vector3 p)
	{
		p = Vector3.zero;
		Camera cam = currentCamera;
		if (cam == null) return false;
		Ray ray = cam.ScreenPointToRay(lastEventPosition);
		Vector3 n = t.rotation * Vector3.back;
		float denom = Vector3.Dot(ray.direction, n);
		if (Mathf.Abs(denom) < 1e-6f) return false;
		p = ray.GetPoint(Vector3.Dot(t.position - ray.origin, n) / denom);
		return true;
	}
}
