/*
 * Builds an AtlasData from a JSON file by streaming its tokens. A top-level image string is kept,
 * and each named object inside sprites becomes one dictionary entry. That entry's frame comes from
 * the integer x, y, w and h of its frame object. A sprite is stored only when the next sprite
 * starts or sprites closes, so lastSpriteData holds the pending name while currentSpriteData
 * collects its frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace WelreNia {
public class AtlasDataDeserializer : BaseDeserializer {

	public AtlasData atlasData = new AtlasData();

	private bool fillingSpriteData = false;
	private AtlasData.TBSpriteData currentSpriteData = new AtlasData.TBSpriteData();
	private string lastSpriteData = string.Empty;

	public AtlasDataDeserializer () {}

	public AtlasData Deserialize(string pathToFile) {
		jsonObjectStack = new Stack<string>();
		currentCustomJsonToken = CustomJsonToken.None;

		atlasData = new AtlasData();
		atlasData.sprites = new Dictionary<string, AtlasData.TBSpriteData>();

		FileStream fs = new FileStream(pathToFile, FileMode.Open, FileAccess.Read);
		BufferedStream bs = new BufferedStream(fs);
		StreamReader sr = new StreamReader(bs);
		
		JsonTextReader reader = new JsonTextReader(sr);
		
		while(reader.Read()) {
			if (reader.Value != null) {
				if (jsonObjectStack.Count > 0) {
					currentJsonObject = jsonObjectStack.Peek();
				} else {
					currentJsonObject = string.Empty;
				}
				switch (reader.TokenType) {
				case JsonToken.PropertyName:
					currentProperty = (string)reader.Value;
					break;
				case JsonToken.String:
					DeserializeStrings(reader.Value);
					break;
				default:
					break;
				}
				if (currentCustomJsonToken == CustomJsonToken.TBRect) {
					DeserializeTBRect(reader.Value, reader.TokenType);
				}
			} else {
				if (reader.TokenType == JsonToken.StartObject) {
					// The root object pushes the empty name, which is why top-level properties see
					// currentJsonObject as empty.
					jsonObjectStack.Push(currentProperty);
					if (fillingSpriteData) {
						if (currentProperty == "frame") {
							currentCustomJsonToken = CustomJsonToken.TBRect;
						} else {
							// Inside sprites, {"s1":{"frame":{...}},"s2":{...}} stores s1 when s2
							// starts and s2 when sprites ends; a repeated sprite name makes Add
							// throw.
							if (lastSpriteData != string.Empty) {
								FinishSpriteData(lastSpriteData);
								lastSpriteData = currentProperty;
							} else {
								lastSpriteData = currentProperty;
							}
						}
					}
					// Set after the check above, so the sprites object itself is not taken as a
					// sprite name.
					if (currentProperty == "sprites") {
						fillingSpriteData = true;
					}
				} else if (reader.TokenType == JsonToken.EndObject) {
					string lastKey = jsonObjectStack.Pop();
					if (lastKey == "sprites") {
						FinishSpriteData(lastSpriteData);
						fillingSpriteData = false;
					} else if (lastKey == "frame") {
						currentCustomJsonToken = CustomJsonToken.None;
						currentSpriteData.frame = currentTBRect;
						currentTBRect = new TBRect();
					}
				}
			}
		}
		reader.Close();
		
		return atlasData;
	}

	private void FinishSpriteData(string dictKey) {
		atlasData.sprites.Add(dictKey, currentSpriteData);
		currentSpriteData = new AtlasData.TBSpriteData();
	}

	private void DeserializeStrings(object obj) {
		string val = DeserializeToString(obj);
		if (currentJsonObject == string.Empty) {
			if (currentProperty == "image") {
				atlasData.image = val;
			}
		}
	}
}
}
