/*
 * Gives each keyed collection the program serializes its own non-generic dictionary type. It also
 * defines the plain data records that hold deserialized atlas, transition and variable data, along
 * with a comparable text block position value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WelreNia {
#region AllNodesDictionary
[Serializable]
public class AllNodesDictionary : SerializableDictionary<string, TBNode> {}
#endregion

#region AllScriptsDictionary
[Serializable]
public class AllScriptsDictionary : SerializableDictionary<string, GameObject> {}
#endregion

#region AtlasDictionary
[Serializable]
public class AtlasDictionary : SerializableDictionary<string, UIAtlas> {}
#endregion

#region AudioSlotDictionary
[Serializable]
public class AudioSlotDictionary : SerializableDictionary<string, AudioSlot> {}
#endregion

#region ObjectVariableDIctionary
[Serializable]
public class ObjectVariableDictionary : SerializableDictionary<string, GameObject> {}
#endregion

#region ProjectTagDictionary
[Serializable]
public class ProjectTagDictionary : SerializableDictionary<string, string> {}
#endregion

#region RatingDataDictionary
[Serializable]
public class RatingDataDictionary : SerializableDictionary<string, ProjectData.Rating> {}
#endregion

#region TimeSlotDictionary
[Serializable]
public class TimeSlotDictionary : SerializableDictionary<string, TimeSlot> {}
#endregion

public class AtlasData : BaseData {

	public AtlasData () {}

	public string image {get;set;}

	public Dictionary<string, TBSpriteData> sprites {get;set;}

	/// <summary>
	/// Being a struct, each stored entry is its own copy, so later changes to the deserializer's
	/// working value never reach an entry already added.
	/// </summary>
	public struct TBSpriteData {
		public TBRect frame {get;set;}
	}
}

public class BaseData {

	public BaseData () {}

	public class Transition {
		public Transition () {}

		public int type = 0;
		public float time = 0f;
		public int direction = 0;
		public string sound;
		public bool useRandomPitch = false;
		public Color pageBackground = UnityEngine.Color.white;
	}

	public class Variable {
		public Variable () {}

		public string value;
		public string name;
		public string uuid;
		public int type = 0;
	}
}

[System.Serializable]
public struct TextblockPosition{
	public float x;
	public float y;
	public float lineRef;
	
	public TextblockPosition(float x, float y, float lineRef)
	{
		this.x = x;
		this.y = y;
		this.lineRef = lineRef;
	}
	
	public override bool Equals(object obj)
	{
		// The cast is unconditional: a null or any other type throws instead of returning false.
		TextblockPosition other = (TextblockPosition)obj;
		return (other.x == x && other.y == y && other.lineRef == lineRef);
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}

	public override string ToString()
	{
		return "(" + x + "/" + y + "/" + lineRef + ")";
	}
	
	/// <summary>
	/// lineRef becomes z, so (1, 2, 3) maps to Vector3(1, 2, 3), and ToString gives (1/2/3).
	/// </summary>
	public Vector3 ConvertToVector3()
	{
		return new Vector3(x, y, lineRef);
	}
	
	/// <summary>
	/// Both operators compare floats with ==, so a position holding NaN is unequal to itself: ==
	/// gives false and != gives true.
	/// </summary>
	public static bool operator != (TextblockPosition lhs, TextblockPosition rhs)
	{
		return lhs.x != rhs.x || lhs.y != rhs.y || lhs.lineRef != rhs.lineRef;
	}
	
	/// <summary>
	/// Goes through Equals, which boxes rhs for its object parameter.
	/// </summary>
	public static bool operator == (TextblockPosition lhs, TextblockPosition rhs)
	{
		return lhs.Equals(rhs);
	}
}
}
