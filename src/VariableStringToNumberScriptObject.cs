using UnityEngine;
using System.Globalization;

namespace WelreNia
{
	public class VariableStringToNumberScriptObject : VariableScriptObject
	{
		
		[Header("In")]
		public ScriptObject inString;
		public string inStringOut = string.Empty;



		/// <summary>
		/// Takes the first number found in the text: "abc12.5px" gives 12.5, and ".5" is accepted
		/// when a digit follows the point.
		/// </summary>
		public override float GetNumber(string outValue)
		{
			string inValue = string.Empty;
			if(inString != null)
			{
				inValue = inString.GetString(inStringOut);
			}else{
				SendError("No String found (VariableStringToNumberScriptObject)");
			}

			string actualNumber = inValue;

			bool flag = false;

			int startIndex = 0;
			int endIndex = 0;
			for(int i = 0; i < inValue.Length; i++)
			{
				if(!flag)
				{
					// Before a digit appears, a point only starts the number when the next
					// character is a digit.
					if(char.IsDigit(inValue,i))
					{
						startIndex = i;
						flag = true;
					}else if(inValue [i].Equals ('.'))
					{
						if(i+1 < inValue.Length)
						{
							if(char.IsDigit (inValue, i+1))
							{
								startIndex = i;
								flag = true;
							}
						}
					}

				}else{
					// Digits and points continue the number, so "1.2.3" is taken whole and
					// TryParse then returns 0.
					if(!char.IsNumber(inValue, i) && !inValue[i].Equals('.'))
					{
						endIndex = i;
						//We found it. No longer checking
						break;
					}
				}
			}

			//If final index is < end, the end index was never found. The entire thing is good
			if(flag && endIndex == 0)
				endIndex = inValue.Length;
			// Remove is done before Substring so endIndex still counts from the original start.
			// With no number found both indexes are 0 and the result is empty.
			actualNumber = actualNumber.Remove (endIndex);
			actualNumber = actualNumber.Substring (startIndex);


			if(actualNumber.NullOrEmptyOrWhiteSpaceOnly())
			{
				return 0;
			}
			
			float number;
			// Parsing uses the invariant culture, so the point is always read as the decimal
			// separator.
			if(float.TryParse (actualNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
				return number;
			return 0;

		}

	}
}
