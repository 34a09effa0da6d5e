/*
 * Reads a JSON document for a "scale" key whose value is a comma-separated string and turns that
 * string into a vector. Deserialize enters vector mode after seeing the "scale" key and leaves it
 * at the next key, so only that key's value is split by DeserializeStringVector3.
 * CustomParseNumber then picks a parsing route for each part from the characters it holds.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class StringDeserializer : BaseDeserializer 
	{
		public Vector3 result = new Vector3();
		private string[] vecSplitter = { ", " };
		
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
						currentCustomJsonToken = CustomJsonToken.None;
					}
					
					if (currentCustomJsonToken == CustomJsonToken.Vector2)
					{
						// Only the scale key's value is parsed: the next property name ends the mode.
						result = DeserializeStringVector3(jsonReader.Value, jsonReader.TokenType);
					} 
					// Setting the mode after the check above keeps the key name itself from being
					// parsed as a vector.
					if (currentProperty == "scale")
					{
						currentCustomJsonToken = CustomJsonToken.Vector2;
					}
				}
			}
			jsonReader.Close();
			return result;
		}
		
		private Vector3 DeserializeStringVector3(object obj, JsonToken token)
		{
			Vector3 vec = Vector3.zero;
			string content = string.Empty;
			if (token == JsonToken.String)
			{
				content =  DeserializeToString(obj);
			}
			
			// At most three parts, so "1, 2.5, 3e2" gives "1", "2.5" and "3e2", parsed in integer,
			// decimal and exponent form. Fewer than three parts makes the indexing below throw.
			string[] dataArray = content.Split(vecSplitter, 3, StringSplitOptions.RemoveEmptyEntries);
			vec.x = CustomParseNumber(dataArray[0]);
			vec.y = CustomParseNumber(dataArray[1]);
			vec.z = CustomParseNumber(dataArray[2]);
			return vec;
		}
		
		private float CustomParseNumber(string number)
		{
			float result = 0.0f;
			// Counts removed characters to test for a lowercase e; only this branch handles
			// exponents.
			if (number.Length - number.Replace("e", string.Empty).Length > 0)
			{
				result = Convert.ToSingle(number, CultureInfo.InvariantCulture);
			} 
			else if (number.Length - number.Replace(".", string.Empty).Length > 0)
			{
				result = StringUtils.CustomParseToFloat(number);
			} 
			else
			{
				result = StringUtils.CustomParseToInt(number);
			}
			return result;
		}
	}
}
