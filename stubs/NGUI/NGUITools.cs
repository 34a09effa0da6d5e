// Stand-in for NGUI (not shipped): NGUITools and NGUIMath helpers.
using UnityEngine;

public static class NGUITools
{
	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	// The first UI camera (or the main camera) that draws the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera uc in UICamera.list)
		{
			Camera c = uc != null ? uc.cachedCamera : null;
			if (c != null && (c.cullingMask & mask) != 0) return c;
		}
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;
		foreach (Camera c in Camera.allCameras)
			if (c != null && c.enabled && (c.cullingMask & mask) != 0) return c;
		return null;
	}

	// Gives the object a BoxCollider the size of its widget (or of the widgets below it).
	public static BoxCollider AddWidgetCollider(GameObject go) { return AddWidgetCollider(go, false); }

	public static BoxCollider AddWidgetCollider(GameObject go, bool considerInactive)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			UIWidget w = go.GetComponent<UIWidget>();
			if (w != null) w.autoResizeBoxCollider = true;
		}
		UpdateWidgetCollider(box, considerInactive);
		return box;
	}

	public static void UpdateWidgetCollider(GameObject go) { UpdateWidgetCollider(go, false); }

	public static void UpdateWidgetCollider(GameObject go, bool considerInactive)
	{
		if (go == null) return;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box != null) UpdateWidgetCollider(box, considerInactive);
	}

	public static void UpdateWidgetCollider(BoxCollider box, bool considerInactive)
	{
		if (box == null) return;
		GameObject go = box.gameObject;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null)
		{
			Vector3[] c = w.localCorners;
			box.center = Vector3.Lerp(c[0], c[2], 0.5f);
			box.size = c[2] - c[0];
		}
		else
		{
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, considerInactive);
			box.center = b.center;
			box.size = new Vector3(b.size.x, b.size.y, 0f);
		}
	}

	// Detaches the object first so that childCount drops at once; the object goes at the frame's end.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is Transform tr) obj = tr.gameObject;
		if (obj is GameObject go) go.transform.parent = null;
		// Always queues the object with Object.Destroy. NGUITools.Destroy calls DestroyImmediate
		// instead when the application is not playing.
		Object.Destroy(obj);
	}

	public static void DestroyChildren(Transform t)
	{
		// Outside play mode the children are still only detached and queued for destruction. NGUI
		// destroys them at once with DestroyImmediate there.
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	// Nothing is rendered, so this only makes sure the widgets below are registered with their panels.
	public static void ImmediatelyCreateDrawCalls(GameObject root)
	{
		if (root == null) return;
		foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>()) w.CreatePanel();
	}
}

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	// Box around the widgets in content (clipping panels below count by their clip area), in relativeTo's space.
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive, bool considerChildren = true)
	{
		if (content != null && relativeTo != null)
		{
			bool isSet = false;
			Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			Collect(relativeTo, content, considerInactive, true, considerChildren, ref vMin, ref vMax, ref isSet);
			if (isSet)
			{
				Bounds b = new Bounds(vMin, Vector3.zero);
				b.Encapsulate(vMax);
				return b;
			}
		}
		return new Bounds(Vector3.zero, Vector3.zero);
	}

	static void Collect(Transform relativeTo, Transform content, bool considerInactive, bool isRoot, bool considerChildren, ref Vector3 vMin, ref Vector3 vMax, ref bool isSet)
	{
		if (content == null || (!considerInactive && !content.gameObject.activeInHierarchy)) return;
		UIPanel p = isRoot ? null : content.GetComponent<UIPanel>();
		if (p != null && !p.enabled) return;
		if (p != null && p.clipping != UIDrawCall.Clipping.None)
		{
			foreach (Vector3 c in p.worldCorners) Expand(relativeTo.InverseTransformPoint(c), ref vMin, ref vMax, ref isSet);
			return;
		}
		UIWidget w = content.GetComponent<UIWidget>();
		if (w != null && w.enabled)
			foreach (Vector3 c in w.worldCorners) Expand(relativeTo.InverseTransformPoint(c), ref vMin, ref vMax, ref isSet);
		if (!considerChildren) return;
		for (int i = 0; i < content.childCount; ++i)
			Collect(relativeTo, content.GetChild(i), considerInactive, false, true, ref vMin, ref vMax, ref isSet);
	}

	static void Expand(Vector3 v, ref Vector3 vMin, ref Vector3 vMax, ref bool isSet)
	{
		vMin = Vector3.Min(v, vMin);
		vMax = Vector3.Max(v, vMax);
		isSet = true;
	}

	// Offset that brings the rectangle inside the area; content larger than the area only has to cover it.
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float contentX = maxRect.x - minRect.x, contentY = maxRect.y - minRect.y;
		float areaX = maxArea.x - minArea.x, areaY = maxArea.y - minArea.y;
		if (contentX > areaX) { float d = contentX - areaX; minArea.x -= d; maxArea.x += d; }
		if (contentY > areaY) { float d = contentY - areaY; minArea.y -= d; maxArea.y += d; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}

	// Share of the way a spring of this strength covers in deltaTime (stepped per millisecond).
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float keep = 1f - Mathf.Clamp01(strength * 0.001f);
		return 1f - Mathf.Pow(keep, ms);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
	}

	// Slows velocity down over deltaTime and returns the distance travelled meanwhile.
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		float f = 1f - strength * 0.001f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float total = Mathf.Pow(f, ms);
		Vector3 travelled = velocity * ((total - 1f) / Mathf.Log(f));
		velocity = velocity * total;
		return travelled * 0.06f;
	}
}
