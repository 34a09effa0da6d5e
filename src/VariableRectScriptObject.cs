/*
 * Builds a rectangle from four linked number inputs for position and size, read again on each
 * call. An unlinked input counts as 0 and sends no error.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableRectScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject x;
		public string xOut = string.Empty;
		
		public ScriptObject y;
		public string yOut = string.Empty;
		
		public ScriptObject width;
		public string widthOut = string.Empty;
		
		public ScriptObject height;
		public string heightOut = string.Empty;



		public override Rect GetRect (string outValue)
		{
			float xValue = 0;
			float yValue = 0;
			float widthValue = 0;
			float heightValue = 0;

			if(x != null)
			{
				xValue = x.GetNumber (xOut);
			} 
			
			if(y != null)
			{
				yValue = y.GetNumber (yOut);
			}

			if(width != null)
			{
				widthValue = width.GetNumber (widthOut);
			}

			if(height != null)
			{
				heightValue = height.GetNumber (heightOut);
			}

			// Negative sizes pass through as given, so x 10 with width -4 gives xMax 6.
			Rect rect = new Rect (xValue, yValue, widthValue, heightValue);

			return rect;
		}
	}
}
