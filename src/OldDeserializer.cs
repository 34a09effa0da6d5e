/*
 * Extracts a three-component vector from JSON whose "scale" key holds a nested object. Each
 * opening object pushes the property name before it and each closing object pops it, so the stack
 * mirrors object nesting. Inside the "scale" object every valued token, key names included, goes
 * to DeserializeVector3. Closing that object copies currentVector3 into result, which is returned
 * at the end.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class OldDeserializer : BaseDeserializer
	{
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
						DeserializeVector3(jsonReader.Value, jsonReader.TokenType);
					} 
				}
				else
				{
					if (jsonReader.TokenType == JsonToken.StartObject)
					{
						jsonObjectStack.Push(currentProperty);
						if (currentProperty == "scale")
						{
							currentCustomJsonToken = CustomJsonToken.Vector2;
						}
					}
					if (jsonReader.TokenType == JsonToken.EndObject)
					{
						string endProp = string.Empty;
						endProp = jsonObjectStack.Pop();
						if (endProp == "scale")
						{
							// Input without a "scale" object returns the zero vector set at the
							// start of the call.
							result = currentVector3;	
						}
					}
				}
			}
			jsonReader.Close();
			return result;
		}
	}
}
