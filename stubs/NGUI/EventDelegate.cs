// Stand-in for NGUI (not shipped): EventDelegate, a callback that survives copying (target + method name).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot = false;

	[NonSerialized] Callback mCallback;
	[NonSerialized] bool mRaw;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	// False once the target MonoBehaviour is destroyed.
	public bool isValid
	{
		get { return mRaw ? mCallback != null : (mTarget != null && !string.IsNullOrEmpty(mMethodName)); }
	}

	void Set(Callback call)
	{
		mCallback = call;
		if (call == null) { mTarget = null; mMethodName = null; mRaw = false; return; }
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
		mRaw = mTarget == null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCallback = null;
		mRaw = false;
	}

	public bool Execute()
	{
		if (mRaw)
		{
			if (mCallback == null) return false;
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		if (mCallback == null || !ReferenceEquals(mCallback.Target, mTarget))
		{
			MethodInfo mi = null;
			// Only a method without parameters is found here. NGUI's EventDelegate also binds
			// methods that take parameters. In this stub such a method logs an error and Execute
			// returns false.
			for (Type t = mTarget.GetType(); t != null && mi == null; t = t.BaseType)
				mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (mi == null)
			{
				Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
				return false;
			}
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi);
		}
		mCallback();
		return true;
	}

	bool Matches(Callback call)
	{
		if (call == null) return false;
		if (mRaw) return mCallback == call;
		return ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		if (obj is Callback cb) return Matches(cb);
		if (obj is EventDelegate ed)
		{
			if (ReferenceEquals(ed, this)) return true;
			if (mRaw || ed.mRaw) return mRaw == ed.mRaw && mCallback == ed.mCallback;
			return ReferenceEquals(mTarget, ed.mTarget) && mMethodName == ed.mMethodName;
		}
		return false;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public override string ToString()
	{
		if (mTarget != null) return mTarget.GetType().Name + "/" + mMethodName;
		return mRaw ? "[delegate]" : null;
	}

	// Runs every entry in order; one-shot entries are removed after they ran. An exception is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception ex) { Debug.LogException(ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex); }
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Matches(callback)) return d;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(ev)) { list.RemoveAt(i); return true; }
		return false;
	}
}
