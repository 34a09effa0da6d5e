/*
 * Reads a minigame JSON file token by token into a MinigameData object, then turns its
 * type-specific fields into one uniform answer list. Deserialize drives the reader loop. Object
 * starts push a name onto the inherited stack, and object ends pop it and commit finished hotspot
 * or rhyme entries. Value tokens go by JSON type to DeserializeStrings, DeserializeFloats or
 * DeserializeBooleans, which route each value by enclosing object name and property name. The game
 * type is set as a side effect of which keys arrive and in what order. SimplifyData runs once
 * after the loop and reads the finished result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace WelreNia {
/// <summary>
/// Streaming reader for minigame JSON; the game type is inferred from which keys appear.
/// </summary>
public class MinigameDataDeserializer : BaseDeserializer {

	/// <summary>
	/// Holds the result; Deserialize replaces it with a new instance on each call, so a reference
	/// taken from an earlier call keeps the earlier data.
	/// </summary>
	public MinigameData minigameData = new MinigameData ();

	/// <summary>
	/// The hotspot being filled between its object start and end; DeserializeFloats writes into it,
	/// and it is null outside an entry.
	/// </summary>
	private MinigameData.Hotspot currentHotspot;
	/// <summary>
	/// The rhyme answer being filled between its object start and end; DeserializeStrings and
	/// DeserializeBooleans write into it.
	/// </summary>
	private MinigameData.RhymeAnswer currentRhymeAnswer;

	public MinigameDataDeserializer () {}

	/// <summary>
	/// Opens the file read-only and returns the same object it stores in minigameData.
	/// </summary>
	public MinigameData Deserialize(string pathToFile) {
		// A fresh stack per call keeps names left from an earlier read from misrouting values.
		jsonObjectStack = new Stack<string>();

		// Intro and outro exist even when the file lacks them; game is only created when a game
		// object is read.
		minigameData = new MinigameData();
		minigameData.intro = new MinigameData.Intro();
		minigameData.outro = new MinigameData.Outro();

		// Set while inside the spots or answers array so each object there is read as one entry.
		bool jsonContainsHotspotArray = false;
		bool jsonContainsRhymeAnswerArray = false;

		FileStream fs = new FileStream(pathToFile, FileMode.Open, FileAccess.Read);
		BufferedStream bs = new BufferedStream(fs);
		StreamReader sr = new StreamReader(bs);
		
		JsonTextReader reader = new JsonTextReader(sr);

		while(reader.Read()) {
			// The enclosing object is looked up before every token so string and float values go
			// to the right target.
			if (jsonObjectStack.Count > 0) {
				currentJsonObject = jsonObjectStack.Peek();
			} else {
				currentJsonObject = string.Empty;
			}
			// Property names and primitive values carry a Value; object and array starts and ends
			// do not and go to the else branch. A JSON null also has no Value, lands there and
			// matches no case, so it is ignored.
			if (reader.Value != null) {
				// The name is kept so the following value token can be matched to it.
				if (reader.TokenType == JsonToken.PropertyName) {
					currentProperty = (string)reader.Value;
				}
				// Values are read only while currentCustomJsonToken is None; any other state skips
				// the token.
				switch (currentCustomJsonToken) {
				case CustomJsonToken.None:
					switch (reader.TokenType) {
					case JsonToken.Float:
						DeserializeFloats(reader.Value);
						break;
					case JsonToken.Integer:
						// Whole numbers share the float path, so a coordinate written as 120 is
						// stored as 120f.
						DeserializeFloats(Convert.ToSingle(reader.Value));
						break;
					case JsonToken.String:
						DeserializeStrings(reader.Value);
						break;
					case JsonToken.Boolean:
						DeserializeBooleans(reader.Value);
						break;
					}
					break;
				default:
					break;
				}
			} else {
				switch (reader.TokenType) {
				case JsonToken.StartArray:
					// Arrays are recognised by the property name just read, e.g. "answers": [ sets
					// the rhyme flag.
					if (currentProperty == "spots") {
						jsonContainsHotspotArray = true;
						// Assumes the game object was already opened; spots outside game would
						// fail here.
						minigameData.game.spots = new List<MinigameData.Hotspot>();
					} else if (currentProperty == "answers") {
						jsonContainsRhymeAnswerArray = true;
						minigameData.game.answers = new List<MinigameData.RhymeAnswer>();
					}
					break;
				case JsonToken.EndArray:
					// Any array end clears both flags, so nested arrays inside entries would end
					// entry reading early.
					jsonContainsHotspotArray = false;
					jsonContainsRhymeAnswerArray = false;
					break;
				// Inside an entry array every object is one entry, whatever property name was last
				// seen.
				case JsonToken.StartObject:
					if (jsonContainsHotspotArray) {
						jsonObjectStack.Push("Hotspot");
						currentHotspot = new MinigameData.Hotspot();
					} else if (jsonContainsRhymeAnswerArray) {
						jsonObjectStack.Push("RhymeAnswer");
						currentRhymeAnswer = new MinigameData.RhymeAnswer();
					} else {
						switch (currentProperty) {
						// These pushed names are the object names DeserializeStrings switches on;
						// win, part and lost write into the outro created earlier or by an outro
						// object.
						case "game":
							jsonObjectStack.Push(currentProperty);
							minigameData.game = new MinigameData.Game();
							break;
						case "intro":
							jsonObjectStack.Push(currentProperty);
							minigameData.intro = new MinigameData.Intro();
							break;
						case "outro":
							jsonObjectStack.Push(currentProperty);
							minigameData.outro = new MinigameData.Outro();
							break;
						case "win":
							jsonObjectStack.Push(currentProperty);
							minigameData.outro.win = new MinigameData.OutroScreen();
							break;
						case "part":
							jsonObjectStack.Push(currentProperty);
							minigameData.outro.part = new MinigameData.OutroScreen();
							break;
						case "lost":
							jsonObjectStack.Push(currentProperty);
							minigameData.outro.lost = new MinigameData.OutroScreen();
							break;
						default:
							// Unknown objects are still pushed so the matching end pops the right
							// name.
							jsonObjectStack.Push(currentProperty);
							break;
						}
					}
					break;
				case JsonToken.EndObject:
					// Every object start pushes exactly one name, so this pop always returns the
					// name of the object being closed.
					string lastKey = jsonObjectStack.Pop();
					// Leaving any object clears the custom token state.
					currentCustomJsonToken = CustomJsonToken.None;
					switch (lastKey) {
					case "Hotspot":
						// A hotspot only marks a quest when no other type was inferred first.
						if (minigameData.gameType == MinigameType.Unknown) {
							minigameData.gameType = MinigameType.Quest;
						}
						minigameData.game.spots.Add(currentHotspot);
						currentHotspot = null;
						break;
					case "RhymeAnswer":
						// Rhymes replaces any type inferred before it.
						minigameData.gameType = MinigameType.Rhymes;
						minigameData.game.answers.Add(currentRhymeAnswer);
						currentRhymeAnswer = null;
						break;
					}
					break;
				}
			}
		}
		reader.Close();
		
		// Runs after the whole file is read, since the type may change until the last key.
		SimplifyData();

		return minigameData;
	}

	/// <summary>
	/// Only the two root-level flags and a rhyme answer's correct flag are read; booleans anywhere
	/// else are ignored.
	/// </summary>
	private void DeserializeBooleans(object obj) {
		bool val = DeserializeToBoolean(obj);
		if (currentJsonObject == string.Empty) {
			if (currentProperty == "showHelpIcon") {
				minigameData.showHelpIcon = val;
			} else if (currentProperty == "showIntroOnStart") {
				minigameData.showIntroOnStart = val;
			}
		} else if (currentJsonObject == "RhymeAnswer") {
			currentRhymeAnswer.correct = val;
		}
	}

	private void DeserializeStrings(object obj) {
		string val = DeserializeToString(obj);
		// Properties not listed under their enclosing object are ignored. The icon key at root and
		// inside game both set the same field.
		switch (currentJsonObject) {
		case "":
			if (currentProperty == "font") {
				minigameData.font = val;
			} else if (currentProperty == "helpIcon") {
				minigameData.helpIcon = val;
			} else if (currentProperty == "headline") {
				minigameData.headline = val;
			} else if (currentProperty == "icon") {
				minigameData.icon = val;
			}
			break;
		case "game":
			switch (currentProperty) {
			case "backgroundImage":
				minigameData.game.backgroundImage = val;
				break;
			case "correctAnswer":
				// Inferred type follows key order; a later key like word overrides this.
				minigameData.gameType = MinigameType.Quiz;
				minigameData.game.correctAnswer = val;
				break;
			case "correctAnswerAudio":
				minigameData.game.correctAnswerAudio = val;
				break;
			case "correctSfx":
				minigameData.game.correctSfx = val;
				break;
			case "image":
				// Each image key appends one more entry to images.
				minigameData.game.images.Add(val);
				break;
			// Either key order ends with images [a, b] and type Spot. With image1 "a" first: a is
			// added, SpotAR; then image2 "b" appends b and sets Spot. With image2 first: [b, b],
			// Spot; then image1 overwrites index 0, giving [a, b]. image1 alone gives SpotAR with
			// [a].
			case "image1":
				// A spot game already set by image2 stays spot.
				if (minigameData.gameType != MinigameType.Spot) {
					minigameData.gameType = MinigameType.SpotAR;
				}
				// With two or more images the first slot is replaced, keeping the second image
				// from image2.
				if (minigameData.game.images.Count > 1) {
					minigameData.game.images[0] = val;
				} else {
					minigameData.game.images.Add(val);
				}
				break;
			case "image2":
				minigameData.gameType = MinigameType.Spot;
				if (minigameData.game.images.Count > 0) {
					minigameData.game.images.Add(val);
				} else {
					// With no image yet, image2 is added twice so index 1 holds it and index 0
					// awaits image1.
					minigameData.game.images.Add(val);
					minigameData.game.images.Add(val);
				}
				break;
			case "intro":
				minigameData.game.intro = val;
				break;
			case "introAudio":
				minigameData.game.introAudio = val;
				break;
			case "question":
				minigameData.game.question = val;
				break;
			case "questionAudio":
				minigameData.game.questionAudio = val;
				break;
			case "word":
				minigameData.gameType = MinigameType.Spell;
				minigameData.game.word = val;
				break;
			case "wrongAnswer1":
				minigameData.game.wrongAnswer1= val;
				break;
			case "wrongAnswer1Audio":
				minigameData.game.wrongAnswer1Audio = val;
				break;
			case "wrongAnswer2":
				minigameData.game.wrongAnswer2 = val;
				break;
			case "wrongAnswer2Audio":
				minigameData.game.wrongAnswer2Audio = val;
				break;
			case "wrongAnswer3":
				minigameData.game.wrongAnswer3 = val;
				break;
			case "wrongAnswer3Audio":
				minigameData.game.wrongAnswer3Audio = val;
				break;
			case "wrongSfx":
				minigameData.game.wrongSfx = val;
				break;
			case "icon":
				minigameData.icon = val;
				break;
			}
			break;
		case "intro":
			switch (currentProperty) {
			case "backgroundImage":
				minigameData.intro.backgroundImage = val;
				break;
			case "soundfile":
				minigameData.intro.soundfile = val;
				break;
			case "text1":
				minigameData.intro.text1 = val;
				break;
			case "text2":
				minigameData.intro.text2 = val;
				break;
			}
			break;
		case "win":
			switch (currentProperty) {
			case "backgroundImage":
				minigameData.outro.win.backgroundImage = val;
				break;
			case "soundfile":
				minigameData.outro.win.soundfile = val;
				break;
			case "text":
				minigameData.outro.win.text = val;
				break;
			}
			break;
		case "part":
			switch (currentProperty) {
			case "backgroundImage":
				minigameData.outro.part.backgroundImage = val;
				break;
			case "soundfile":
				minigameData.outro.part.soundfile = val;
				break;
			case "text":
				minigameData.outro.part.text = val;
				break;
			}
			break;
		case "lost":
			switch (currentProperty) {
			case "backgroundImage":
				minigameData.outro.lost.backgroundImage = val;
				break;
			case "soundfile":
				minigameData.outro.lost.soundfile = val;
				break;
			case "text":
				minigameData.outro.lost.text = val;
				break;
			}
			break;
		case "RhymeAnswer":
			if (currentProperty == "audio") {
				currentRhymeAnswer.audio = val;
			} else if (currentProperty == "text") {
				currentRhymeAnswer.text = val;
			}
			break;
		}
	}

	private void DeserializeFloats(object obj) {
		// Only hotspot coordinates and sizes are numeric fields; numbers elsewhere are dropped.
		float val = DeserializeToFloat(obj);
		if (currentJsonObject == "Hotspot") {
			switch (currentProperty) {
			case "x":
				currentHotspot.x = val;
				break;
			case "y":
				currentHotspot.y = val;
				break;
			case "width":
				currentHotspot.width = val;
				break;
			case "height":
				currentHotspot.height = val;
				break;
			}
		}
	}

	/// <summary>
	/// Builds game.simplifiedAnswers from the inferred type. It needs a game object to have been
	/// read, and an Unknown type leaves the list empty.
	/// </summary>
	private void SimplifyData() {
		// Cleared first so repeated reads do not pile up answers.
		minigameData.game.simplifiedAnswers.Clear();

		switch (minigameData.gameType) {
		// Quiz answers are listed correct first, then the three wrong ones.
		case MinigameType.Quiz:
			// Always four entries whether or not each wrong-answer key was present; fields never
			// read keep their defaults.
			MinigameData.Answer correctQuizAnswer = new MinigameData.Answer();
			correctQuizAnswer.audio = minigameData.game.correctAnswerAudio;
			correctQuizAnswer.clickArea = null;
			correctQuizAnswer.correct = true;
			correctQuizAnswer.text = minigameData.game.correctAnswer;
			minigameData.game.simplifiedAnswers.Add(correctQuizAnswer);
			
			MinigameData.Answer wrongQuizAnswer1 = new MinigameData.Answer();
			wrongQuizAnswer1.audio = minigameData.game.wrongAnswer1Audio;
			wrongQuizAnswer1.clickArea = null;
			wrongQuizAnswer1.correct = false;
			wrongQuizAnswer1.text = minigameData.game.wrongAnswer1;
			minigameData.game.simplifiedAnswers.Add(wrongQuizAnswer1);
			
			MinigameData.Answer wrongQuizAnswer2 = new MinigameData.Answer();
			wrongQuizAnswer2.audio = minigameData.game.wrongAnswer2Audio;
			wrongQuizAnswer2.clickArea = null;
			wrongQuizAnswer2.correct = false;
			wrongQuizAnswer2.text = minigameData.game.wrongAnswer2;
			minigameData.game.simplifiedAnswers.Add(wrongQuizAnswer2);

			MinigameData.Answer wrongQuizAnswer3 = new MinigameData.Answer();
			wrongQuizAnswer3.audio = minigameData.game.wrongAnswer3Audio;
			wrongQuizAnswer3.clickArea = null;
			wrongQuizAnswer3.correct = false;
			wrongQuizAnswer3.text = minigameData.game.wrongAnswer3;
			minigameData.game.simplifiedAnswers.Add(wrongQuizAnswer3);
			break;
		case MinigameType.Rhymes:
			// One entry per rhyme answer in file order, with the answer's correct flag kept.
			for (int i = 0; i < minigameData.game.answers.Count; i++) {
				MinigameData.Answer rhymesAnswer = new MinigameData.Answer();
				rhymesAnswer.audio = minigameData.game.answers[i].audio;
				rhymesAnswer.clickArea = null;
				rhymesAnswer.correct = minigameData.game.answers[i].correct;
				rhymesAnswer.text = minigameData.game.answers[i].text;
				minigameData.game.simplifiedAnswers.Add(rhymesAnswer);
			}
			break;
		case MinigameType.Spell:
			// Each character becomes one correct answer; word must be set, e.g. "cat" gives c, a,
			// t.
			for (int i = 0; i < minigameData.game.word.Length; i++) {
				MinigameData.Answer letter = new MinigameData.Answer();
				letter.audio = string.Empty;
				letter.clickArea = null;
				letter.correct = true;
				letter.text = minigameData.game.word[i].ToString();
				minigameData.game.simplifiedAnswers.Add(letter);
			}
			break;
		case MinigameType.Quest:
		// These types read spots, the list created when a spots array was read.
		case MinigameType.Spot:
		case MinigameType.SpotAR:
			// Each hotspot becomes a correct click area with no text or audio.
			for (int i = 0; i < minigameData.game.spots.Count; i++) {
				MinigameData.Answer clickPoint = new MinigameData.Answer();
				clickPoint.audio = string.Empty;
				// The answer refers to the same Hotspot instance that is stored in spots.
				clickPoint.clickArea = minigameData.game.spots[i];
				clickPoint.correct = true;
				clickPoint.text = string.Empty;
				minigameData.game.simplifiedAnswers.Add(clickPoint);
			}
			break;
		}
	}
}
}
