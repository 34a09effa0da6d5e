/*
 * Serializable keyframes. A base type holds a frame index and an easing type, and frames order by
 * index. Subclasses add a float, rotation, sprite, 2D vector or 3D vector value. Each subclass has
 * two constructors: one takes a numeric easing code and maps it, the other takes the easing type
 * directly. Each subclass also has a Clone that builds a new frame with the same fields.
 */
namespace WelreNia
{
	#region KeyFrames

	[System.Serializable]
	public class TBFloatKeyFrame : TBKeyFrame
	{
		public float value;

		public TBFloatKeyFrame(float value, int index, int easeType) : base(index, easeType)
		{
			this.value = value;
		}

		/// <summary>
		/// base(index) first sets the easing to None, and the lines below then overwrite it, along
		/// with the index it was already given.
		/// </summary>
		public TBFloatKeyFrame(float value, int index, EaseType easeType) : base(index)
		{
			this.index = index;
			this.easeType = easeType;
			this.value = value;
		}

		public TBFloatKeyFrame Clone()
		{
			// Clone goes through the EaseType overload, so the easing is copied as it is rather
			// than passed back through the numeric mapping.
			return new TBFloatKeyFrame(value, index, easeType);
		}
	}

	[System.Serializable]
	public class TBKeyFrame : System.IComparable
	{
		public int index;
		public EaseType easeType;
		
		public TBKeyFrame(int index)
		{
			this.index = index;
			easeType = EaseType.None;
		}

		/// <summary>
		/// Numeric codes map as follows: 0 Linear, 1 EaseIn, 2 EaseOut, 3 EaseInOut and 4 None. Any
		/// other code, such as 7 or -1, falls back to Linear.
		/// </summary>
		public TBKeyFrame(int index, int easeType)
		{
			this.index = index;
			switch (easeType)
			{
				case 0:
					this.easeType = EaseType.Linear;
					break;
				case 1:
					this.easeType = EaseType.EaseIn;
					break;
				case 2:
					this.easeType = EaseType.EaseOut;
					break;
				case 3:
					this.easeType = EaseType.EaseInOut;
					break;
				case 4:
					this.easeType = EaseType.None;
					break;
				default:
					this.easeType = EaseType.Linear;
					break;
			}
		}

		public TBKeyFrame(int index, EaseType easeType)
		{
			this.index = index;
			this.easeType = easeType;
		}

		/// <summary>
		/// A null argument sorts before this frame. Otherwise only the indices are compared: a
		/// frame at index 3 against one at index 7 returns a negative number, so sorting puts
		/// frames in ascending index order whatever their values or easing.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}

			TBKeyFrame other = (TBKeyFrame)obj;
			if (other == null)
			{
				return 1;
			}

			return index.CompareTo(other.index);
		}
	}

	[System.Serializable]
	public class TBQuaternionKeyFrame : TBKeyFrame
	{
		/// <summary>
		/// A rotation frame made without a value would start with no rotation.
		/// </summary>
		public UnityEngine.Quaternion value = UnityEngine.Quaternion.identity;

		public TBQuaternionKeyFrame(UnityEngine.Quaternion value, int index, int easeType) : base(index, easeType)
		{
			this.value = value;
		}

		public TBQuaternionKeyFrame(UnityEngine.Quaternion value, int index, EaseType easeType) : base(index)
		{
			this.index = index;
			this.easeType = easeType;
			this.value = value;
		}

		public TBQuaternionKeyFrame Clone()
		{
			return new TBQuaternionKeyFrame(value, index, easeType);
		}
	}

	[System.Serializable]
	public class TBSpriteKeyFrame : TBKeyFrame
	{
		/// <summary>
		/// The sprite frame refers to a sprite by its name within an atlas. Clone passes the same
		/// atlas object to the new frame.
		/// </summary>
		public UIAtlas atlas = null;
		public string spriteName = string.Empty;

		public TBSpriteKeyFrame(string spriteName, UIAtlas atlas, int index, int easeType) : base(index, easeType)
		{
			this.spriteName = spriteName;
			this.atlas = atlas;
		}

		public TBSpriteKeyFrame(string spriteName, UIAtlas atlas, int index, EaseType easeType) : base(index)
		{
			this.index = index;
			this.easeType = easeType;
			this.spriteName = spriteName;
			this.atlas = atlas;
		}

		public TBSpriteKeyFrame Clone()
		{
			return new TBSpriteKeyFrame(spriteName, atlas, index, easeType);
		}
	}

	[System.Serializable]
	public class TBVector2KeyFrame : TBKeyFrame
	{
		/// <summary>
		/// The vector frames, this one and the 3D one below, default to all ones rather than zeros.
		/// </summary>
		public UnityEngine.Vector2 value = UnityEngine.Vector2.one;

		public TBVector2KeyFrame(UnityEngine.Vector2 value, int index, int easeType) : base(index, easeType)
		{
			this.value = value;
		}

		public TBVector2KeyFrame(UnityEngine.Vector2 value, int index, EaseType easeType) : base(index)
		{
			this.index = index;
			this.easeType = easeType;
			this.value = value;
		}

		public TBVector2KeyFrame Clone()
		{
			return new TBVector2KeyFrame(value, index, easeType);
		}
	}

	[System.Serializable]
	public class TBVector3KeyFrame : TBKeyFrame
	{
		public UnityEngine.Vector3 value = UnityEngine.Vector3.one;

		public TBVector3KeyFrame(UnityEngine.Vector3 value, int index, int easeType) : base(index, easeType)
		{
			this.value = value;
		}

		public TBVector3KeyFrame(UnityEngine.Vector3 value, int index, EaseType easeType) : base(index)
		{
			this.index = index;
			this.easeType = easeType;
			this.value = value;
		}

		public TBVector3KeyFrame Clone()
		{
			return new TBVector3KeyFrame(value, index, easeType);
		}
	}

	#endregion //KeyFrames
}
