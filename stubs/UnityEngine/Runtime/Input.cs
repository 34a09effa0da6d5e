// Stand-in for UnityEngine (engine not shipped): Input (touches, mouse from finger 0, keys, axes, tilt) fed by the start's driver calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		const int MaxFingers = 10;
		// Driver state (what the start says is held now) and the state latched for the current frame.
		static readonly Vector2?[] s_Held = new Vector2?[MaxFingers];
		static readonly Vector2?[] s_Prev = new Vector2?[MaxFingers];
		static Touch[] s_Touches = new Touch[0];
		static readonly HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>(), s_KeysPrev = new HashSet<KeyCode>(), s_KeysNow = new HashSet<KeyCode>();
		static Vector3 s_MousePosition;
		static bool s_Mouse, s_MouseDown, s_MouseUp;

		public static Vector3 acceleration { get; private set; } = new Vector3(0f, 0f, -1f);
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		// No scroll wheel on the device.
		public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= s_Touches.Length) throw new UnityException("Index out of bounds.");
			return s_Touches[index];
		}

		public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		public static bool GetKey(KeyCode key) { return s_KeysNow.Contains(key) || (key == KeyCode.Mouse0 && s_Mouse); }
		public static bool GetKeyDown(KeyCode key) { return (s_KeysNow.Contains(key) && !s_KeysPrev.Contains(key)) || (key == KeyCode.Mouse0 && s_MouseDown); }

		/// <summary>
		/// An axis name other than Horizontal or Vertical gives 0 in this stub, unlike Unity, which
		/// throws for an axis not set up in the input manager. The two axes also jump straight
		/// between -1, 0 and 1, without the smoothing of Unity's default axes.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal": return Key(KeyCode.RightArrow, KeyCode.D) - Key(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Key(KeyCode.UpArrow, KeyCode.W) - Key(KeyCode.DownArrow, KeyCode.S);
				default: return 0f;
			}
		}

		static float Key(KeyCode a, KeyCode b) { return s_KeysNow.Contains(a) || s_KeysNow.Contains(b) ? 1f : 0f; }

		// Driver: the fingers held from now on (screen pixels, origin bottom-left); none = all released.
		public static void SetTouches(params Vector2[] screenPositions)
		{
			for (int i = 0; i < MaxFingers; i++)
				s_Held[i] = screenPositions != null && i < screenPositions.Length ? screenPositions[i] : (Vector2?)null;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) s_KeysHeld.Add(key); else s_KeysHeld.Remove(key);
		}

		public static void SetAcceleration(Vector3 a) { acceleration = a; }

		// Latches the driver state for a new frame: touch phases frame to frame, key edges, mouse from finger 0.
		internal static void EngineBeginFrame()
		{
			var list = new List<Touch>();
			for (int i = 0; i < MaxFingers; i++)
			{
				Vector2? cur = s_Held[i], prev = s_Prev[i];
				if (cur == null && prev == null) continue;
				var t = new Touch { fingerId = i };
				if (cur != null && prev == null)
				{
					t.phase = TouchPhase.Began;
					t.position = cur.Value;
				}
				else if (cur != null)
				{
					t.position = cur.Value;
					t.phase = cur.Value == prev.Value ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				else
				{
					t.phase = TouchPhase.Ended;
					t.position = prev.Value;
				}
				list.Add(t);
				s_Prev[i] = cur;
			}
			s_Touches = list.ToArray();
			bool wasMouse = s_Mouse;
			s_Mouse = s_Held[0] != null;
			s_MouseDown = s_Mouse && !wasMouse;
			s_MouseUp = !s_Mouse && wasMouse;
			if (s_Touches.Length > 0 && s_Touches[0].fingerId == 0) s_MousePosition = s_Touches[0].position;
			s_KeysPrev.Clear();
			s_KeysPrev.UnionWith(s_KeysNow);
			s_KeysNow.Clear();
			s_KeysNow.UnionWith(s_KeysHeld);
		}
	}
}
