/*
 * Reads a rectangle from a linked script object on every call and returns its position, size or
 * far edges as numbers.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableGetRectValuesScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject rect;
		public string rectOut = string.Empty;

		public override float GetNumber (string outValue)
		{

			if(rect != null)
			{
				Rect outRect = rect.GetRect(rectOut);

				switch(outValue)
				{
					case "out_xValue":
						return outRect.x;
					case "out_yValue":
						return outRect.y;
					case "out_wValue":
						return outRect.width;
					case "out_hValue":
						return outRect.height;
					// The far edges are x plus width and y plus height, so x 10 with width 5 gives
					// 15.
					case "out_bxValue":
						return outRect.xMax;
					case "out_byValue":
						return outRect.yMax;
				}

			}else{
				SendError ("No Rect found (VariableGetRectValuesScriptObject)");
			}
			// Unknown output names and a missing input both give 0.
			return 0;
		}
	}
}
