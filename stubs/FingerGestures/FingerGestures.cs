// Stand-in for FingerGestures (third-party gesture library, not shipped): the swipe and pinch
// recognizers that read UnityEngine.Input each frame and send "OnSwipe" / "OnPinch" by SendMessage.
// The project already holds the library's enums (GestureRecognitionState, ContinuousGesturePhase ...).
// Distances are set in centimetres and turned into pixels through Screen.dpi (160 when dpi is 0).
using UnityEngine;

public static class FingerGestures
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down
	}
}

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction;
}

public class PinchGesture
{
	// Change of the distance between the two fingers since the last event, in pixels.
	public float Delta;
}

public abstract class GestureRecognizer : MonoBehaviour
{
	public string EventMessageName;
	// Receiver of the message; null means this recognizer's own GameObject.
	public GameObject EventMessageTarget;

	protected static float CmToPixels(float cm)
	{
		float dpi = Screen.dpi > 0 ? Screen.dpi : 160f;
		return cm * dpi / 2.54f;
	}

	// Fingers held now (touches not Ended/Canceled; without touches the left mouse button) and
	// the first two positions.
	protected static int HeldFingers(out Vector2 p0, out Vector2 p1)
	{
		p0 = p1 = Vector2.zero;
		int held = 0;
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					continue;
				}
				if (held == 0) p0 = t.position; else if (held == 1) p1 = t.position;
				held++;
			}
		}
		else if (Input.GetMouseButton(0))
		{
			p0 = Input.mousePosition;
			held = 1;
		}
		return held;
	}

	protected void Raise(object gesture)
	{
		if (!string.IsNullOrEmpty(EventMessageName))
		{
			GameObject target = EventMessageTarget ? EventMessageTarget : gameObject;
			target.SendMessage(EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
		}
	}
}

// One finger pressed, moved and lifted: a swipe when it went at least MinDistance at MinVelocity or
// faster, staying within MaxDeviation degrees of the dominant axis. Sent on lift.
public class SwipeRecognizer : GestureRecognizer
{
	public float MinDistance = 1f;
	public float MinVelocity = 2f;
	public float MaxDeviation = 25f;

	bool tracking;
	bool wasHeld;
	Vector2 start, last;
	float startTime;

	public SwipeRecognizer()
	{
		EventMessageName = "OnSwipe";
	}

	void Update()
	{
		Vector2 p0, p1;
		int held = HeldFingers(out p0, out p1);
		if (held == 1 && !wasHeld)
		{
			tracking = true;
			start = last = p0;
			startTime = Time.time;
		}
		else if (held > 1)
		{
			tracking = false;
		}
		else if (held == 1 && tracking)
		{
			last = p0;
		}
		else if (held == 0 && tracking)
		{
			tracking = false;
			if (Input.touchCount > 0)
			{
				last = Input.GetTouch(0).position;
			}
			else if (wasHeld)
			{
				last = Input.mousePosition;
			}
			Recognize();
		}
		wasHeld = held > 0;
	}

	void Recognize()
	{
		Vector2 move = last - start;
		float distance = move.magnitude;
		float duration = Mathf.Max(Time.time - startTime, 0.0001f);
		if (distance < CmToPixels(MinDistance) || distance / duration < CmToPixels(MinVelocity))
		{
			return;
		}
		bool horizontal = Mathf.Abs(move.x) >= Mathf.Abs(move.y);
		float along = horizontal ? Mathf.Abs(move.x) : Mathf.Abs(move.y);
		float across = horizontal ? Mathf.Abs(move.y) : Mathf.Abs(move.x);
		if (Mathf.Atan2(across, along) * Mathf.Rad2Deg > MaxDeviation)
		{
			return;
		}
		SwipeGesture gesture = new SwipeGesture();
		gesture.Direction = horizontal
			? (move.x > 0 ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left)
			: (move.y > 0 ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down);
		Raise(gesture);
	}
}

// Two fingers held: once their distance has changed by MinDistance, every frame in which it
// changes sends the change as Delta; lifting a finger ends the pinch with one more event, Delta 0.
public class PinchRecognizer : GestureRecognizer
{
	public float MinDistance = 0.25f;

	bool twoHeld;
	bool started;
	float startGap, lastGap;

	public PinchRecognizer()
	{
		EventMessageName = "OnPinch";
	}

	void Update()
	{
		Vector2 p0, p1;
		int held = HeldFingers(out p0, out p1);
		if (held < 2)
		{
			if (started)
			{
				Send(0f);
			}
			twoHeld = started = false;
			return;
		}
		float gap = Vector2.Distance(p0, p1);
		if (!twoHeld)
		{
			twoHeld = true;
			startGap = lastGap = gap;
			return;
		}
		if (!started)
		{
			if (Mathf.Abs(gap - startGap) >= CmToPixels(MinDistance))
			{
				started = true;
				Send(gap - startGap);
				lastGap = gap;
			}
			return;
		}
		if (gap != lastGap)
		{
			Send(gap - lastGap);
			lastGap = gap;
		}
	}

	void Send(float delta)
	{
		PinchGesture gesture = new PinchGesture();
		gesture.Delta = delta;
		Raise(gesture);
	}
}
