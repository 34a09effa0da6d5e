/*
 * Holds the shared parsing state for token-by-token JSON readers. A subclass walks the tokens,
 * sets currentProperty from each property name, and passes value tokens to the Deserialize methods
 * here. Those methods write into the matching current* accumulator, chosen by property name. The
 * accumulators persist across calls, so a subclass must copy a finished value out and reset it
 * before the next object, as the atlas reader does for frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia {
public class BaseDeserializer {

	/// <summary>
	/// Marks which compound value the subclass is reading right now; the subclass sets and clears
	/// it.
	/// </summary>
	protected CustomJsonToken currentCustomJsonToken;

	/// <summary>
	/// Property names of the open objects, innermost on top; the subclass pushes on each object
	/// start and pops on each end.
	/// </summary>
	protected Stack<string> jsonObjectStack = new Stack<string>();

	protected string currentProperty = string.Empty;
	protected string currentJsonObject = string.Empty;
	protected TBRect currentTBRect = new TBRect();
	protected Vector2 currentVector2 = new Vector2();
	protected Vector3 currentVector3 = new Vector3();
	protected Quaternion currentQuaternion = Quaternion.identity;
	/// <summary>
	/// Starts as opaque white, so channels the input omits stay at 1.
	/// </summary>
	protected Color currentColor = new Color(1f, 1f, 1f, 1f);
	protected IntVector2 currentSize = new IntVector2();
	protected TextblockPosition currentTextblockPosition = new TextblockPosition();

	public  BaseDeserializer () {}

	/// <summary>
	/// These helpers are plain casts: the numeric and boolean ones unbox, so they succeed only when
	/// the boxed value is exactly an int, float or bool, and anything else throws
	/// InvalidCastException.
	/// </summary>
	protected string DeserializeToString(object obj) {
		return (string)obj;
	}

	protected bool DeserializeToBoolean(object obj) {
		return (bool)obj;
	}

	protected int DeserializeToInteger(object obj) {
		return (int)obj;
	}

	protected float DeserializeToFloat(object obj) {
		return (float)obj;
	}

	protected void DeserializeTBRect(object obj, JsonToken token) {
		// Only Integer tokens are read; float values leave the rect unchanged.
		if (token == JsonToken.Integer) {
			int propertyValue = DeserializeToInteger(obj);
			switch (currentProperty) {
			case "x":
				currentTBRect.x = propertyValue;
				break;
			case "y":
				currentTBRect.y = propertyValue;
				break;
			case "w":
				currentTBRect.w = propertyValue;
				break;
			case "h":
				currentTBRect.h = propertyValue;
				break;
			}
		}
	}

	protected void DeserializeVector2(object obj, JsonToken token) {
		// A token other than Integer or Float writes 0 to the matching component.
		float propertyValue = 0f;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger(obj);
		} else if (token == JsonToken.Float) {
			propertyValue = DeserializeToFloat(obj);
		}
		if (currentProperty == "x") {
			currentVector2.x = propertyValue;
		} else if (currentProperty == "y") {
			currentVector2.y = propertyValue;
		}
	}

	protected void DeserializeVector3(object obj, JsonToken token) {
		float propertyValue = 0f;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger (obj);
		} else if (token == JsonToken.Float) {
			propertyValue = DeserializeToFloat (obj);
		}
		if (currentProperty == "x") {
			currentVector3.x = propertyValue;
		} else if (currentProperty == "y") {
			currentVector3.y = propertyValue;
		} else if (currentProperty == "z") {
			currentVector3.z = propertyValue;
		}
	}

	/// <summary>
	/// Components are assigned one by one without normalising, and the accumulator starts at
	/// identity, so omitted components keep (0,0,0,1).
	/// </summary>
	protected void DeserializeQuaternion(object obj, JsonToken token) {
		float propertyValue = 0f;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger (obj);
		} else if (token == JsonToken.Float) {
			propertyValue = DeserializeToFloat (obj);
		}
		switch (currentProperty) {
		case "x":
			currentQuaternion.x = propertyValue;
			break;
		case "y":
			currentQuaternion.y = propertyValue;
			break;
		case "z":
			currentQuaternion.z = propertyValue;
			break;
		case "w":
			currentQuaternion.w = propertyValue;
			break;
		}
	}

	protected void DeserializeColor(object obj, JsonToken token) {
		float propertyValue = 0f;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger (obj);
		} else if (token == JsonToken.Float) {
			propertyValue = DeserializeToFloat (obj);
		}
		switch (currentProperty) {
		case "r":
			currentColor.r = propertyValue;
			break;
		case "g":
			currentColor.g = propertyValue;
			break;
		case "b":
			currentColor.b = propertyValue;
			break;
		case "a":
			currentColor.a = propertyValue;
			break;
		}
	}

	protected void DeserializeSize(object obj, JsonToken token) {
		int propertyValue = 0;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger (obj);
		} else if (token == JsonToken.Float) {
			// Floats are truncated toward zero, so 12.7 becomes 12 and -1.5 becomes -1.
			propertyValue = (int)DeserializeToFloat (obj);
		}
		// The size's w and h are stored in the x and y of the IntVector2.
		if (currentProperty == "w") {
			currentSize.x = propertyValue;
		} else if (currentProperty == "h") {
			currentSize.y = propertyValue;
		}
	}

	protected void DeserializeTextblockPosition(object obj, JsonToken token) {
		float propertyValue = 0f;
		if (token == JsonToken.Integer) {
			propertyValue = DeserializeToInteger (obj);
		} else if (token == JsonToken.Float) {
			propertyValue = DeserializeToFloat (obj);
		}
		if (currentProperty == "x") {
			currentTextblockPosition.x = propertyValue;
		} else if (currentProperty == "y") {
			currentTextblockPosition.y = propertyValue;
		} else if (currentProperty == "lineRef") {
			currentTextblockPosition.lineRef = propertyValue;
		}
	}
}
}
