/*
 * Loads a text asset when doit is set and reads it as JSON token by token, copying a fixed set of
 * top-level keys into public fields. lastTokenId remembers the last top-level key. Opening the
 * screenRegion object or the myList array sets currentCustomToken or currentContainerToken. While
 * either is set, key names go to subPropertyId instead, so values can be routed to the vector
 * components or the list. The matching closing token returns parsing to top-level mode.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using WelreNia;

public enum CustomJsonToken
{
	None,
	Vector2,
	List
}


public enum CustomContainerJsonToken
{
	None,
	List
}
public class ManualDeserialze : MonoBehaviour {
	public bool doit = false;
	public string pathToFile;
	public string fileName;
	public string backgroundImage = string.Empty;
	public Vector2 screenRegion = Vector2.one;
	public bool leftCollisionBorder = false;
	public float gravityForce = -1f;
	public int something = 0;
	public List<string> mylist = new List<string>();
	public CustomJsonToken currentCustomToken;
	public CustomContainerJsonToken currentContainerToken;

	void Update () {
		if (doit)
		{
			doit = false;
			// Loading finishes through the callbacks, and the flag is cleared first so one tick of
			// doit starts one load.
			Singleton<AssetLoader>.Instance.LoadText(pathToFile, content => OnFinishAssetLoad(content, fileName), OnErrorAssetLoad);
		}
	}
	
	void OnFinishAssetLoad(string content, string fileName)
	{
		StringReader sr = new StringReader(content);
		JsonTextReader jsonReader = new JsonTextReader(sr);
		string lastTokenId = string.Empty;
		string subPropertyId = string.Empty;
		
		while (jsonReader.Read())
		{
			if (jsonReader.Value != null)
			{
				JsonToken valueType = jsonReader.TokenType;
				// Regular value processing
				if (currentCustomToken == CustomJsonToken.None && currentContainerToken == CustomContainerJsonToken.None)
				{
					
					if (valueType == JsonToken.PropertyName)
					{
						lastTokenId = jsonReader.Value.ToString();
					}
					
					if (valueType == JsonToken.String && lastTokenId == "backgroundImage")
					{
						backgroundImage = jsonReader.Value.ToString();
					}
					if (valueType == JsonToken.Boolean && lastTokenId == "leftCollisionBorder")
					{
						leftCollisionBorder = (bool) jsonReader.Value;
					}
					if (valueType == JsonToken.Float && lastTokenId == "gravityForce")
					{
						// The reader yields floats for floats and ints for integers.
						gravityForce = (float) jsonReader.Value;
					}
					if (valueType == JsonToken.Integer && lastTokenId == "something")
					{
						something = (int) jsonReader.Value;
					}
					
				}
				else
				{
					if (valueType == JsonToken.PropertyName)
					{
						subPropertyId = jsonReader.Value.ToString();
					}
					// Only integer values are read here, so {"screenRegion":{"x":4,"y":3}} sets
					// (4,3), while a float such as 4.5 leaves that component unchanged.
					if (valueType == JsonToken.Integer && lastTokenId == "screenRegion")
					{
						if (subPropertyId == "x")
						{
							screenRegion.x = float.Parse(jsonReader.Value.ToString());
						}
						if (subPropertyId == "y")
						{
							screenRegion.y = float.Parse(jsonReader.Value.ToString());
						}
					}
					
					if (valueType == JsonToken.String && lastTokenId == "myList")
					{
						// The list is never cleared, so each load appends its strings to those
						// from earlier loads.
						mylist.Add(jsonReader.Value.ToString());
					}
				}
			}
			else
			{
				if (jsonReader.TokenType == JsonToken.StartObject && lastTokenId == "screenRegion")
				{
					currentCustomToken = CustomJsonToken.Vector2;
				}
				// Any closing object ends vector mode and any closing array ends list mode,
				// because nesting inside these containers is not tracked.
				if (jsonReader.TokenType == JsonToken.EndObject && currentCustomToken != CustomJsonToken.None)
				{
					currentCustomToken = CustomJsonToken.None;
				}
				if (jsonReader.TokenType == JsonToken.StartArray && lastTokenId == "myList")
				{
					currentContainerToken = CustomContainerJsonToken.List;
				}
				if (jsonReader.TokenType == JsonToken.EndArray && currentContainerToken != CustomContainerJsonToken.None)
				{
					currentContainerToken = CustomContainerJsonToken.None;
				}
			}
		}
	}
	
	void OnErrorAssetLoad(string error)
	{
		Debug.Log (error);
	}
}
