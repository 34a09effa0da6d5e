/*
 * Keeps named TimeSlot clocks under a singleton. Init registers each child TimeSlot by its
 * GameObject name. GetTimeSlot returns a registered slot, or creates and registers a child slot
 * with that name. Each TimeSlot steps itself forward in its own Update from Time.time and scales
 * the step by its own timeScale. In the editor outside play mode, it reports real time with a zero
 * delta.
 */
using UnityEngine;
using WelreNia.API;

namespace WelreNia
{
	public class TimeSettings : Singleton<TimeSettings>
	{
		TimeSlotDictionary timeSlots = new TimeSlotDictionary();

		private bool initialized = false;

		protected override void Init()
		{
			base.Init();

			// The flag keeps a repeated Init from adding the child slots a second time.
			if (initialized)
			{ return; }

			TimeSlot[] slots = transform.GetComponentsInChildren<TimeSlot>();

			foreach (TimeSlot slot in slots)
			{
				timeSlots.Add(slot.gameObject.name, slot);
			}

			initialized = true;
		}

		public TimeSlot GetTimeSlot(string slotName)
		{
			TimeSlot result = null;
			if (timeSlots.TryGetValue(slotName, out result))
			{
				return result;
			}
			else
			{
				// An unknown name gets a new child slot, which later lookups with that name reuse.
				result = gameObject.CreateChildComponent(typeof(TimeSlot), slotName) as TimeSlot;

				timeSlots.Add(slotName, result);
				return result;
			}
		}
	}

	public class TimeSlot : TBBase
	{
		protected float _unscaledTime;
		protected float _unscaledDeltaTime;
		protected float _time;
		protected float _deltaTime;
		protected float _timeScale = 1f;

		public virtual void Reset()
		{

		}

		public virtual float unscaledTime
		{
			get
			{
				// Outside play mode the slot's Update does not run, so real time is read instead.
				if (Application.isEditor && !Application.isPlaying)
				{
					return Time.realtimeSinceStartup;
				}

				return _unscaledTime;
			}
		}

		public virtual float unscaledDeltaTime
		{
			get
			{
				if (Application.isEditor && !Application.isPlaying)
				{
					return 0;
				}

				return _unscaledDeltaTime;
			}
		}

		public virtual float time
		{
			get
			{
				if (Application.isEditor && !Application.isPlaying)
				{
					return Time.realtimeSinceStartup;
				}

				return _time;
			}
		}

		public virtual float deltaTime
		{
			get
			{
				if (Application.isEditor && !Application.isPlaying)
				{
					return 0;
				}

				return _deltaTime;
			}
		}

		public virtual float timeScale
		{
			get
			{
				return _timeScale;
			}

			set
			{
				_timeScale = value;
			}
		}

		protected virtual void CountTime()
		{
			// Time.time is already scaled by Unity's global Time.timeScale, so this slot's
			// timeScale applies on top of that.
			float time = Time.time;
			// The first frame measures from the current time, so its delta is 0.
			if (_unscaledTime == 0f) { _unscaledTime = time; }
			_unscaledDeltaTime = time - _unscaledTime;
			_unscaledTime = time;
			// For example, frames at 1.00 and 1.02 with timeScale 0.5 give a delta of 0.02, and
			// 0.01 is added to _time.
			_deltaTime = _unscaledDeltaTime * _timeScale;
			_time += _deltaTime;
		}

		void Update()
		{
			CountTime();
		}
	}
}
