// Stand-in for UnityEngine (engine not shipped): the player loop (lifecycle calls, frames, coroutines, deferred Destroy), driven by the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static int FrameRate = 30;
		public static bool HasQuit;

		sealed class TypeInfo
		{
			public MethodInfo Update, LateUpdate, FixedUpdate;
		}

		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static int s_FixedStep;
		static readonly List<Component> s_Updatables = new List<Component>();
		static readonly HashSet<Component> s_InUpdatables = new HashSet<Component>();
		static readonly List<Component> s_StartQueue = new List<Component>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> s_TimedDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, TypeInfo> s_Types = new Dictionary<Type, TypeInfo>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();
		static bool s_InFrame, s_QuitRequested;

		public static void RunSeconds(float s)
		{
			int frames = (int)Math.Round(s * FrameRate);
			for (int i = 0; i < frames && !HasQuit; i++) RunFrame();
		}

		public static void RunFrame()
		{
			if (HasQuit) return;
			s_InFrame = true;
			float dt = 1f / FrameRate;
			Time.frameCount++;
			Time.s_UnscaledDeltaTime = dt;
			Time.s_UnscaledTime += dt;
			// Time.deltaTime is the fixed frame step times timeScale with no cap, where Unity
			// limits it to Time.maximumDeltaTime. For example, at FrameRate 30 and timeScale 20 a
			// frame advances 20/30 ≈ 0.667 s, and the loop below runs every fixed step in that
			// span.
			Time.s_DeltaTime = dt * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			Input.EngineBeginFrame();

			s_Updatables.RemoveAll(c => { bool drop = c.m_Destroyed || !c.m_EnabledNotified; if (drop) s_InUpdatables.Remove(c); return drop; });
			for (int i = 0; i < s_StartQueue.Count; i++)
			{
				Component c = s_StartQueue[i];
				c.m_StartQueued = false;
				if (c.m_Destroyed || !c.m_EnabledNotified || c.m_Started) continue;
				c.m_Started = true;
				SendLifecycle(c, "Start");
			}
			s_StartQueue.Clear();

			while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedStep = true;
				try
				{
					RunPhase(t => t.FixedUpdate);
					Guard(() => Physics2D.EngineFixedStep(Time.fixedDeltaTime));
					s_FixedStep++;
					RunCoroutines(Coroutine.Wait.Fixed);
				}
				finally { Time.s_InFixedStep = false; }
			}

			RunPhase(t => t.Update);
			RunCoroutines(Coroutine.Wait.Frame);
			RunPhase(t => t.LateUpdate);
			Guard(() => AudioSource.EngineStep(Time.deltaTime));
			Guard(() => Microphone.EngineStep(Time.deltaTime));
			RunCoroutines(Coroutine.Wait.EndOfFrame);
			RunDestroys();
			s_InFrame = false;
			if (s_QuitRequested) Quit();
		}

		static void Guard(Action step)
		{
			try { step(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		public static void SendApplicationPause(bool paused)
		{
			if (paused) Broadcast("OnApplicationFocus", false);
			Broadcast("OnApplicationPause", paused);
			if (!paused) Broadcast("OnApplicationFocus", true);
		}

		// OnApplicationQuit to every script, then the scene is torn down (OnDisable / OnDestroy) and HasQuit is set.
		public static void Quit()
		{
			if (HasQuit) return;
			if (s_InFrame) { s_QuitRequested = true; return; }
			Broadcast("OnApplicationQuit", null);
			foreach (GameObject go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null) go.DestroyNow();
			HasQuit = true;
		}

		static void Broadcast(string message, object value)
		{
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_Destroyed || !c.m_Awoken) continue;
					MethodInfo m = FindMessage(c.GetType(), message, value);
					if (m != null) Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			}
		}

		static void RunPhase(Func<TypeInfo, MethodInfo> pick)
		{
			int n = s_Updatables.Count;
			for (int i = 0; i < n; i++)
			{
				Component c = s_Updatables[i];
				if (c.m_Destroyed || !c.m_EnabledNotified || !c.m_Started) continue;
				MethodInfo m = pick(Info(c.GetType()));
				if (m != null) Call(c, m, null);
			}
		}

		static void RunCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.Done && co.Due(phase)) co.Step();
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (t > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
			else if (!obj.m_PendingDestroy)
			{
				obj.m_PendingDestroy = true;
				s_DestroyQueue.Add(obj);
			}
		}

		static void RunDestroys()
		{
			s_TimedDestroys.RemoveAll(p =>
			{
				if (p.Value > Time.s_Time + 1e-5) return false;
				ScheduleDestroy(p.Key, 0f);
				return true;
			});
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch) Object.DestroyImmediate(o);
			}
		}

		// Awake on first activation, then OnEnable when enabled; queues Start for the next frame.
		internal static void AwakeAndEnable(Component c)
		{
			if (c is Transform) return;
			GameObject go = c.m_GameObject;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				SendLifecycle(c, "Awake");
				if (c.m_Destroyed || !go.activeInHierarchy) return;
			}
			if (c.m_EnabledNotified || !c.EngineEnabled) return;
			c.m_EnabledNotified = true;
			TypeInfo info = Info(c.GetType());
			if ((info.Update != null || info.LateUpdate != null || info.FixedUpdate != null) && s_InUpdatables.Add(c)) s_Updatables.Add(c);
			if (!c.m_Started && !c.m_StartQueued)
			{
				c.m_StartQueued = true;
				s_StartQueue.Add(c);
			}
			SendLifecycle(c, "OnEnable");
		}

		internal static void Disable(Component c, bool deactivating)
		{
			if (c.m_EnabledNotified)
			{
				c.m_EnabledNotified = false;
				SendLifecycle(c, "OnDisable");
			}
			if (deactivating && c is MonoBehaviour mb) mb.StopAllCoroutines();
		}

		internal static void SendLifecycle(Component c, string message)
		{
			MethodInfo m = Parameterless(c.GetType(), message);
			if (m != null) Call(c, m, null);
		}

		// Calls a message method, logging what it throws; an IEnumerator result runs as a coroutine.
		internal static void Call(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(c, args);
				// Any message whose method returns IEnumerator runs as a coroutine here, Awake and
				// Update included. Unity does this only for messages allowed to be coroutines,
				// such as Start, and reports an error for an Update written as one.
				if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		static TypeInfo Info(Type t)
		{
			if (!s_Types.TryGetValue(t, out TypeInfo info))
			{
				info = new TypeInfo
				{
					Update = Parameterless(t, "Update"),
					LateUpdate = Parameterless(t, "LateUpdate"),
					FixedUpdate = Parameterless(t, "FixedUpdate")
				};
				s_Types[t] = info;
			}
			return info;
		}

		// A message method of that name (any access, declared in the type or a base), taking no
		// argument or one that accepts the value.
		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			if (!s_Methods.TryGetValue((type, name), out MethodInfo[] all))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
				all = list.ToArray();
				s_Methods[(type, name)] = all;
			}
			MethodInfo one = null, none = null;
			foreach (MethodInfo m in all)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) none ??= m;
				else if (value == null || ps[0].ParameterType.IsInstanceOfType(value)) one ??= m;
			}
			return value != null ? one ?? none : none ?? one;
		}

		static MethodInfo Parameterless(Type t, string name)
		{
			MethodInfo m = FindMessage(t, name, null);
			return m != null && m.GetParameters().Length == 0 ? m : null;
		}
	}
}
