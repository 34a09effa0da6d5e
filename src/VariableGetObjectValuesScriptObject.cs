/*
 * Answers typed queries from a script graph about one node, taken from inObject's output named by
 * inObjectOut. Each getter fetches the node afresh on every call, then switches on the outValue
 * key; for several keys, mode chooses between the node's authored original values and its live
 * transform or widget state. Keys a getter does not handle fall through to the base
 * implementation. A missing input or node sends an error first and then uses that same fallback.
 */
using UnityEngine;

namespace WelreNia
{

    /// <summary>
    /// Script block that reads properties of the node supplied by inObject; mode picks authored
    /// (Default) values or the node's live state.
    /// </summary>
    public class VariableGetObjectValuesScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;

		/// <summary>
		/// Default reads the node's original fields; any other value reads live state.
		/// </summary>
		public CurrentDefaultMode mode;

		public override TBNode GetObject (string outValue)
		{
			if(inObject != null)
			{
				TBNode tbNode = inObject.GetObject (inObjectOut);
				switch(outValue)
				{
					// The node is returned as it is, even when null, and no error is sent.
					case "out_object":
						return tbNode;
					case "out_parent":
						if(tbNode == null)
						{
							SendError ("No Node found (VariableGetObjectValuesScriptObject)");
							return base.GetObject (outValue);
						}
						// The search starts at the parent transform because GetComponentInParent
						// checks the object it is called on first and would otherwise return the
						// node itself.
						return tbNode.transform.parent.GetComponentInParent<TBNode>();
				}
			}else{
				SendError ("No Node found (VariableGetObjectValuesScriptObject)");
			}
			// Reached for unhandled keys and when inObject is missing; base decides the fallback
			// value.
			return base.GetObject (outValue);
		}

		public override string GetString(string outValue)
		{
			if(inObject != null)
			{
				TBNode tbNode = inObject.GetObject (inObjectOut);
				if(tbNode == null)
				{
					SendError ("No Node found (VariableGetObjectValuesScriptObject)");
					return base.GetString (outValue);
				}
				switch(outValue)
				{
					case "out_name":
						return tbNode.uuid;
					case "out_baseImage":
						// Default mode gives the sprite name the node was authored with; otherwise
						// the current sprite's name, or empty when no sprite is set.
						if(mode == CurrentDefaultMode.Default)
						{
							return tbNode.originalSpriteName;
						}else{
							if(tbNode.sprite)
								return tbNode.sprite.spriteName;
						}
						return string.Empty;
				}
			}else{
				SendError ("No Node found (VariableGetObjectValuesScriptObject)");
			}
			return base.GetString (outValue);
		}

		public override float GetNumber(string outValue)
		{
			if(inObject != null)
			{
				TBNode tbNode = inObject.GetObject (inObjectOut);
				if(tbNode == null)
				{
					SendError ("No Node found (VariableGetObjectValuesScriptObject)");
					return base.GetNumber (outValue);
				}
				switch(outValue)
				{
					case "out_localOrder":
						// zOrder is read from the live node whatever the mode.
						return (float)(tbNode.zOrder);
					case "out_isTouchable":
						// Touchable is read as having any Collider on the node: 1 when present, 0
						// otherwise.
						if(tbNode.GetComponent<Collider>())
						{
							return 1;
						}
						return 0;
					case "out_opacity":
						if(mode == CurrentDefaultMode.Default)
						{
							return tbNode.originalColor.a;
						}else if(tbNode.widget){
							return (float)tbNode.widget.alpha;
						}
						// In live mode with no widget, opacity falls through to the base value
						// without sending an error.
						break;
				}
			}else{
				SendError ("No Node found (VariableGetObjectValuesScriptObject)");
			}
			return base.GetNumber (outValue);
		}

		public override Vector3 GetVector(string outValue)
		{
			if(inObject != null)
			{
				TBNode tbNode = inObject.GetObject (inObjectOut);
				if(tbNode == null)
				{
					SendError ("No Node found (VariableGetObjectValuesScriptObject)");
					return base.GetVector (outValue);
				}
				switch(outValue)
				{
					case "out_position":
						if(mode == CurrentDefaultMode.Default)
						{
							// Positions and anchors go through ReaderUtils conversion in both
							// modes, so the two modes return values in the same space.
							return ReaderUtils.ConvertPositionValueToTC(tbNode.originalLocalPosition);
						}else{
							return ReaderUtils.ConvertPositionValueToTC(tbNode.myTransform.localPosition);
						}
					case "out_scale":
						if(mode == CurrentDefaultMode.Default)
						{
							// Scale is returned without ReaderUtils conversion, unlike position
							// and anchor.
							return tbNode.originalLocalScale;
						}else{
							return tbNode.myTransform.localScale;
						}
					case "out_anchor":
						if(mode == CurrentDefaultMode.Default)
						{
							return ReaderUtils.ConvertAnchorValueToTC(tbNode.originalAnchor);
						}else if(tbNode.widget){
							return ReaderUtils.ConvertAnchorValueToTC(tbNode.widget.customPivotOffset);
						}
						// Like opacity, a live anchor with no widget falls back to base silently.
						break;
					case "out_dimensions":
						if(mode == CurrentDefaultMode.Default)
						{
							// Dimensions are returned as a Vector3 with z fixed at 0.
							return new Vector3(tbNode.originalSize.ToVector2().x,tbNode.originalSize.ToVector2().y, 0);
						}else if(tbNode.widget){
							// Only the widget's local size is used; the transform's scale is not
							// applied.
							return new Vector3(tbNode.widget.localSize.x,tbNode.widget.localSize.y, 0);
						}
						break;
				}
			}else{
				SendError ("No Node found (VariableGetObjectValuesScriptObject)");
			}
			return base.GetVector (outValue);
		}

		public override Quaternion GetQuaternion(string outValue)
		{
			if(inObject != null)
			{
				TBNode tbNode = inObject.GetObject (inObjectOut);
				if(tbNode == null)
				{
					SendError ("No Node found (VariableGetObjectValuesScriptObject)");
					return base.GetQuaternion (outValue);
				}
				// outValue is not checked here, so every key on this getter returns the rotation,
				// converted through ReaderUtils in both modes.
				if(mode == CurrentDefaultMode.Default)
				{
					return ReaderUtils.ConvertQuaternionToTC(tbNode.originalLocalRotation);
				}else{
					return ReaderUtils.ConvertQuaternionToTC(tbNode.myTransform.localRotation);
				}
			}else{
				SendError ("No Node found (VariableGetObjectValuesScriptObject)");
			}
			return base.GetQuaternion (outValue);
		}
	}
}
