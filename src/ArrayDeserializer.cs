/*
 * Extracts a three-component vector from JSON whose "scale" key holds an array, reading tokens one
 * at a time. Deserialize pushes the preceding property name on a stack at each opening array and
 * pops it at each closing one. When the "scale" array opens it switches into vector mode and hands
 * each valued token to DeserializeMyVector3, which fills x, y and z in order using
 * customTypeIndex. Closing that array copies the accumulated vector into result.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class ArrayDeserializer : BaseDeserializer 
	{
		/// <summary>
		/// Next component to fill: 0 is x, 1 is y, 2 is z; it is reset whenever a "scale" array
		/// opens, and values past the third write nothing.
		/// </summary>
		int customTypeIndex = 0;
		public Vector3 result = new Vector3();
		
		public Vector3 Deserialize(string jsonContent)
		{
			jsonObjectStack = new Stack<string>();
			currentCustomJsonToken = CustomJsonToken.None;
			result = new Vector3();
			StringReader sr = new StringReader(jsonContent);
			JsonTextReader jsonReader = new JsonTextReader(sr);
			
			while (jsonReader.Read())
			{
				if (jsonObjectStack.Count > 0)
				{
					currentJsonObject = jsonObjectStack.Peek();
				}
				else
				{
					currentJsonObject = string.Empty;
				}
				
				if (jsonReader.Value != null)
				{
					if (jsonReader.TokenType == JsonToken.PropertyName)
					{
						currentProperty = (string) jsonReader.Value;
					}
					
					if (currentCustomJsonToken == CustomJsonToken.Vector2)
					{
						DeserializeMyVector3(jsonReader.Value, jsonReader.TokenType);
					} 
				}
				else
				{
					if (jsonReader.TokenType == JsonToken.StartArray)
					{
						jsonObjectStack.Push(currentProperty);
						if (currentProperty == "scale")
						{
							customTypeIndex = 0;
							currentCustomJsonToken = CustomJsonToken.Vector2;
						}
					}
					if (jsonReader.TokenType == JsonToken.EndArray)
					{
						string endProp = string.Empty;
						endProp = jsonObjectStack.Pop();
						// For {"scale":[1, 2.5, 3]} the three values have already set x=1, y=2.5
						// and z=3 by the time this pop yields "scale".
						if (endProp == "scale")
						{
							result = currentVector3;	
						}
					}
				}
			}
			jsonReader.Close();
			return result;
		}
		
		protected void DeserializeMyVector3(object obj, JsonToken token)
		{
			float number = 0;
			if (token == JsonToken.Integer)
			{
				number = DeserializeToInteger(obj);
			} 
			else if (token == JsonToken.Float)
			{
				number = DeserializeToFloat(obj);	
			}
			
			if (customTypeIndex == 0)
			{
				currentVector3.x = number;
			}
			else if (customTypeIndex == 1)
			{
				currentVector3.y = number;
			}
			else if (customTypeIndex == 2)
			{
				currentVector3.z = number;
			}
			customTypeIndex ++;
		}
	}
}
