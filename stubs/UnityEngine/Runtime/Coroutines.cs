// Stand-in for UnityEngine (engine not shipped): coroutines and yield instructions, resumed by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// This is always true in the stub, so a coroutine yielding an operation resumes on the
		/// next frame. In Unity it stays false until the work finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Other, Done }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal Wait m_Wait;
		internal int m_Frame, m_FixedStep;
		internal double m_Until;
		internal AsyncOperation m_Async;
		readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Root = routine;
			EngineLoop.s_Coroutines.Add(this);
		}

		internal bool Done { get { return m_Wait == Wait.Done; } }

		// Runs the routine up to its next yield and records what it waits for.
		internal void Step()
		{
			if (Done) return;
			bool more;
			try { more = m_Root.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (Done) return;
			if (!more) { Finish(true); return; }
			object y = m_Root.Current;
			m_Frame = Time.frameCount;
			m_Wait = Wait.Frame;
			m_Async = null;
			switch (y)
			{
				case WaitForSeconds ws: m_Wait = Wait.Seconds; m_Until = Time.s_Time + ws.m_Seconds; break;
				case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; break;
				case WaitForFixedUpdate _: m_Wait = Wait.Fixed; m_FixedStep = EngineLoop.s_FixedStep; break;
				case AsyncOperation op: m_Wait = Wait.Other; m_Async = op; break;
				case Coroutine other:
					if (!other.Done) { m_Wait = Wait.Other; other.m_Waiters.Add(this); }
					break;
				case IEnumerator nested:
					m_Wait = Wait.Other;
					var child = new Coroutine(m_Owner, nested);
					m_Owner.m_Coroutines.Add(child);
					child.m_Waiters.Add(this);
					child.Step();
					break;
			}
		}

		// Whether the routine is due to resume in the given phase of the current frame.
		internal bool Due(Wait phase)
		{
			switch (m_Wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > m_Frame && Time.s_Time >= m_Until - 1e-5;
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				case Wait.Fixed: return phase == Wait.Fixed && EngineLoop.s_FixedStep > m_FixedStep;
				case Wait.Other: return phase == Wait.Frame && m_Async != null && m_Async.isDone && Time.frameCount > m_Frame;
				default: return false;
			}
		}

		internal void Stop() { Finish(false); }

		void Finish(bool completed)
		{
			if (Done) return;
			m_Wait = Wait.Done;
			m_Owner.m_Coroutines.Remove(this);
			EngineLoop.s_Coroutines.Remove(this);
			if (!completed) return;
			// A waiter resumes at once only in a later frame than its yield; otherwise next frame.
			foreach (Coroutine w in m_Waiters) if (!w.Done) { w.m_Wait = Wait.Frame; if (Time.frameCount > w.m_Frame) w.Step(); }
			m_Waiters.Clear();
		}
	}
}
