/*
 * Reads a project options JSON file token by token and builds a ProjectData from it. Deserialize
 * walks the tokens, keeps stacks holding the names of the enclosing objects and arrays, and peeks
 * them into currentJsonObject and currentJsonArray before each token. The typed handlers then
 * route each value by that enclosing name plus the last property name read. Languages, AR targets,
 * variables and tags are filled in scratch instances and stored in ProjectData when their object
 * ends or the next one starts. Puzzle, memory and doodle settings collect in three GameData fields
 * that the game-type strings place into the games list. All of this state lives in fields, so one
 * call must finish before the next begins, and each call starts by resetting it.
 */
using ExternCalls;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Streaming deserializer for the project options file; it relies on the base class for the
    /// object stack, the last property name, the Size token mode and the value conversion helpers.
    /// </summary>
    public class OptionDataDeserializer : BaseDeserializer
    {
        /// <summary>
        /// Replaced with a new instance at the start of every Deserialize call, so a reference kept
        /// from an earlier call still points at the earlier result.
        /// </summary>
        public ProjectData projectData = new ProjectData();
        /// <summary>
        /// Holds one entry per open JSON array: the property name that preceded its StartArray,
        /// popped again on EndArray.
        /// </summary>
        protected Stack<string> jsonArrayStack = new Stack<string>();
        /// <summary>
        /// Top of jsonArrayStack, refreshed before each token; empty when the token is not inside
        /// any array.
        /// </summary>
        protected string currentJsonArray = string.Empty;

        /// <summary>
        /// Receives the values of the language object being read; FinishLanguage stores it under
        /// its key and replaces it with a fresh instance.
        /// </summary>
        private ProjectData.Language currentLanguage = new ProjectData.Language();
        /// <summary>
        /// Receives the image and size of the AR target being read until FinishARTargets stores it.
        /// </summary>
        private ProjectData.ARTarget currentARTarget = new ProjectData.ARTarget();
        /// <summary>
        /// Puzzle, memory and doodle settings are written here regardless of order; a
        /// firstGameType, secondGameType or thirdGameType string puts the matching instance into a
        /// slot of projectData.games.
        /// </summary>
        private GameData puzzleData = new GameData();
        private GameData memoryData = new GameData();
        private GameData doodleData = new GameData();

        /// <summary>
        /// True only between the start of the arTargets object (or the end of one target) and the
        /// start of the next target, so the next object start is taken as a target key.
        /// </summary>
        private bool deserializeARTargets;
        /// <summary>
        /// Null when no element of the variables array is open; the StartObject handling uses the
        /// null check to tell an element from an object nested inside it.
        /// </summary>
        private BaseData.Variable currentVariable;
        /// <summary>
        /// Same role as currentVariable, for elements of the tags array.
        /// </summary>
        private ProjectData.Tag currentTag;

        /// <summary>
        /// Resets the project result, both stacks, the last property and every in-progress value
        /// before each parse. Returns the filled ProjectData. A missing file throws from the
        /// FileStream because FileMode.Open does not create it.
        /// </summary>
        public ProjectData Deserialize(string pathToFile)
        {
            jsonObjectStack = new Stack<string>();
            jsonArrayStack = new Stack<string>();
            currentProperty = string.Empty;
            currentCustomJsonToken = CustomJsonToken.None;
            deserializeARTargets = false;
            currentLanguage = new ProjectData.Language();
            currentARTarget = new ProjectData.ARTarget();
            puzzleData = new GameData();
            memoryData = new GameData();
            doodleData = new GameData();
            projectData = new ProjectData();
            // Hints, languages and menuOptions are created up front because the handlers write
            // into them without null checks; arTargets is created only when the arTargets object
            // starts.
            projectData.hints = new ProjectData.Hint();
            projectData.languages = new Dictionary<string, ProjectData.Language>();
            projectData.menuOptions = new ProjectData.MenuOptions();
            currentVariable = null;
            currentTag = null;

            // Key of the language whose values currentLanguage is collecting; it stays empty until
            // the first language object starts.
            var jsonLangugeString = string.Empty;
            // Key of the AR target being filled, taken from the property name in front of its
            // object.
            var jsonARTargetString = string.Empty;

            using (FileStream fs = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BufferedStream bs = new BufferedStream(fs))
            using (StreamReader sr = new StreamReader(bs))
            using (JsonTextReader reader = new JsonTextReader(sr))
            {
                while (reader.Read())
                {
                    // Refreshing both tops before handling the token lets the handlers see the
                    // object and array that enclose it. For an EndObject this is still the
                    // container of the object being closed.
                    if (jsonObjectStack.Count > 0)
                    {
                        currentJsonObject = jsonObjectStack.Peek();
                    }
                    else
                    {
                        currentJsonObject = string.Empty;
                    }
                    if (jsonArrayStack.Count > 0)
                    {
                        currentJsonArray = jsonArrayStack.Peek();
                    }
                    else
                    {
                        currentJsonArray = string.Empty;
                    }
                    // Property names and primitive values carry a value. Start and end tokens go
                    // to the else branch and maintain the stacks instead.
                    if (reader.Value != null)
                    {
                        if (reader.TokenType == JsonToken.PropertyName)
                        {
                            // currentProperty keeps this name until the next property name is
                            // read. A StartObject or StartArray that follows it therefore takes
                            // the name of the property it belongs to.
                            currentProperty = (string)reader.Value;
                        }

                        // While a size object is open, every token with a value, property names
                        // included, goes to DeserializeSize with its token type, and the normal
                        // typed handlers are skipped.
                        switch (currentCustomJsonToken)
                        {
                            case CustomJsonToken.None:
                                switch (reader.TokenType)
                                {
                                    case JsonToken.Float:
                                        DeserializeFloats(reader.Value);
                                        break;
                                    case JsonToken.Integer:
                                        DeserializeIntegers(reader.Value);
                                        break;
                                    case JsonToken.String:
                                        DeserializeStrings(reader.Value);
                                        break;
                                    case JsonToken.Boolean:
                                        DeserializeBooleans(reader.Value);
                                        break;
                                }
                                break;
                            case CustomJsonToken.Size:
                                DeserializeSize(reader.Value, reader.TokenType);
                                break;
                        }
                    }
                    else
                    {
                        if (reader.TokenType == JsonToken.StartObject)
                        {
                            // Objects inside arrays other than variables and tags push nothing
                            // here. Their EndObject pops nothing either, because the end switch
                            // has no case for those arrays, so the stack stays balanced.
                            if (currentJsonArray == string.Empty)
                            {
                                // For the root object currentProperty is still empty, and both
                                // default branches push it as it stands. Top-level values
                                // therefore see an empty currentJsonObject, which is the first
                                // case in each handler.
                                switch (currentProperty)
                                {
                                    // Opening arTargets creates the dictionary and raises the
                                    // flag, so the next object start is read as the first target
                                    // key.
                                    case "arTargets":
                                        jsonObjectStack.Push(currentProperty);
                                        projectData.arTargets = new Dictionary<string, ProjectData.ARTarget>();
                                        deserializeARTargets = true;
                                        break;
                                    case "screenshots":
                                        jsonObjectStack.Push(currentProperty);
                                        currentLanguage.screenshots = new Dictionary<string, string>();
                                        break;
                                    case "rating":
                                        jsonObjectStack.Push(currentProperty);
                                        currentLanguage.rating = new ProjectData.Rating();
                                        break;
                                    // A size object switches to Size mode and zeroes currentSize.
                                    // Its EndObject turns the mode off again and copies the size
                                    // into the current AR target.
                                    case "size":
                                        jsonObjectStack.Push(currentProperty);
                                        currentCustomJsonToken = CustomJsonToken.Size;
                                        currentSize = new IntVector2(0, 0);
                                        break;
                                    default:
                                        // The first object start after the flag is raised is a
                                        // target. The flag is lowered so objects nested in the
                                        // target, like size, are not taken as further targets. The
                                        // fixed name DoingAARTarget is pushed so value routing and
                                        // the end handling can recognise the target.
                                        if (deserializeARTargets)
                                        {
                                            deserializeARTargets = false;

                                            jsonObjectStack.Push("DoingAARTarget");

                                            jsonARTargetString = currentProperty;
                                        }
                                        else if (LanguageUtils.ValidateLanguageKey(currentProperty))
                                        {
                                            jsonObjectStack.Push(currentProperty);

                                            // A language is stored only when the next one starts
                                            // or the enclosing languages object ends. For example,
                                            // with "en" then "de", starting "de" calls
                                            // FinishLanguage("en"), and the end of languages later
                                            // stores "de". This assumes both keys pass
                                            // ValidateLanguageKey.
                                            if (jsonLangugeString != string.Empty)
                                            {
                                                FinishLanguage(jsonLangugeString);
                                                jsonLangugeString = currentProperty;
                                            }
                                            else
                                            {
                                                jsonLangugeString = currentProperty;
                                            }
                                        }
                                        else
                                        {
                                            // Any other named object, such as hints, menuOptions,
                                            // games or formatOptions, is pushed by its property
                                            // name so that its values route by that name.
                                            jsonObjectStack.Push(currentProperty);
                                        }
                                        break;
                                }
                            }
                            else if (currentJsonArray == "variables")
                            {
                                // Only the outermost object of each array element starts a new
                                // variable. The null check keeps a second StartObject from
                                // replacing the one being filled; that nested object pushes its
                                // own name, so its end does not finish the variable.
                                if (currentVariable == null)
                                {
                                    jsonObjectStack.Push("variable");
                                    currentVariable = new BaseData.Variable();
                                }
                                else
                                {
                                    // A nested object inside a variable pushes its own property
                                    // name, so values within it are not routed as variable fields.
                                    jsonObjectStack.Push(currentProperty);
                                }
                            }
                            else if (currentJsonArray == "tags")
                            {
                                if (currentTag == null)
                                {
                                    jsonObjectStack.Push("tag");
                                    currentTag = new ProjectData.Tag();
                                }
                                else
                                {
                                    // Mirrors the variables handling: only the element object
                                    // pushes "tag", and nested objects push their own names.
                                    jsonObjectStack.Push(currentProperty);
                                }
                            }
                        }
                        else
                        {
                            if (reader.TokenType == JsonToken.EndObject)
                            {
                                // currentJsonArray was peeked before this token, so it names the
                                // array that directly contains the object being closed.
                                switch (currentJsonArray)
                                {
                                    case string _ when currentJsonArray == string.Empty:
                                        var objectJustFinished = jsonObjectStack.Pop();
                                        // Any object end outside an array leaves Size mode, which
                                        // covers the end of the size object itself.
                                        currentCustomJsonToken = CustomJsonToken.None;
                                        switch (objectJustFinished)
                                        {
                                            case "languages":
                                                // Stores the last language read, which no following
                                                // language start was left to finish.
                                                FinishLanguage(jsonLangugeString);
                                                break;
                                            case "DoingAARTarget":
                                                // FinishARTargets lowers the flag, and it is raised
                                                // again right after so that a sibling target object
                                                // is recognised as the next target.
                                                FinishARTargets(jsonARTargetString);
                                                deserializeARTargets = true;
                                                break;
                                            case "arTargets":
                                                // After arTargets closes, later object starts are no
                                                // longer taken as target keys.
                                                deserializeARTargets = false;
                                                break;
                                            case "size":
                                                // The finished size is always applied to
                                                // currentARTarget, so it lands on the target that is
                                                // still open.
                                                currentARTarget.size = currentSize.ToVector2();
                                                break;
                                        }
                                        break;
                                    case "variables":
                                        // The pop happens whatever its name, but only the
                                        // element's own "variable" entry completes the variable. A
                                        // nested object inside it pops its own name and leaves
                                        // currentVariable open.
                                        if (jsonObjectStack.Pop() == "variable")
                                        {
                                            projectData.variables.Add(currentVariable);
                                            currentVariable = null;
                                        }
                                        break;
                                    case "tags":
                                        if (jsonObjectStack.Pop() == "tag")
                                        {
                                            projectData.tags.Add(currentTag);
                                            currentTag = null;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                if (reader.TokenType == JsonToken.StartArray)
                                {
                                    // The array is named by the property before it. For example,
                                    // "scenes": [ ... ] pushes "scenes", so every string inside it
                                    // is appended to projectData.scenes.
                                    jsonArrayStack.Push(currentProperty);
                                }
                                else
                                {
                                    if (reader.TokenType == JsonToken.EndArray)
                                    {
                                        jsonArrayStack.Pop();
                                    }
                                }
                            }
                        }
                    }
                }

                reader.Close();
            }

            // Everything stored during the walk is in this instance; scratch items never completed
            // by their end token are not added.
            return projectData;
        }

        /// <summary>
        /// Dictionary.Add throws if the same language key appears twice. The replacement language
        /// gets its screenshots and rating created ahead of time.
        /// </summary>
        private void FinishLanguage(string dictKey)
        {
            projectData.languages.Add(dictKey, currentLanguage);
            currentLanguage = new ProjectData.Language();
            currentLanguage.screenshots = new Dictionary<string, string>();
            currentLanguage.rating = new ProjectData.Rating();
        }

        /// <summary>
        /// Also lowers the flag. Deserialize raises it again right after this call, when the target
        /// object ends.
        /// </summary>
        private void FinishARTargets(string dictKey)
        {
            deserializeARTargets = false;
            projectData.arTargets.Add(dictKey, currentARTarget);
            currentARTarget = new ProjectData.ARTarget();
        }

        /// <summary>
        /// Routes a boolean by the enclosing object name first, then by the property name. A name
        /// that matches no case is ignored.
        /// </summary>
        private void DeserializeBooleans(object obj)
        {
            var boolValue = DeserializeToBoolean(obj);

            switch (currentJsonObject)
            {
                // Properties of the root object.
                case string s1 when s1 == string.Empty:
                    switch (currentProperty)
                    {
                        case "landscape":
                            projectData.landscape = boolValue;
                            break;
                        case "startAppInArMode":
                            projectData.startAppInArMode = boolValue;
                            break;
                        case "hideArUiButton":
                            projectData.hideArUiButton = boolValue;
                            break;
                        case "openBookToLatestScene":
                            projectData.openBookToLatestScene = boolValue;
                            break;
                        case "doubleSizeTextRendering":
                            projectData.doubleSizeTextRendering = boolValue;
                            break;
                        case "hasSpeech":
                            projectData.hasSpeech = boolValue;
                            break;
                        case "hasSound":
                            projectData.hasSound = boolValue;
                            break;
                        case "hasHints":
                            projectData.hasHints = boolValue;
                            break;
                        case "supportSuperWideDisplays":
                            projectData.supportSuperWideDisplays = boolValue;
                            break;
                        // useFixed43Aspect is accepted both at the top level and inside
                        // formatOptions. Both write the same field, so the one read last wins.
                        case "useFixed43Aspect":
                            projectData.useFixed43Aspect = boolValue;
                            break;
                    }
                    break;
                case "formatOptions":
                    if (currentProperty == "allowSwiping")
                    {
                        projectData.allowSwiping = boolValue;
                    }
                    else if (currentProperty == "useFixed43Aspect")
                    {
                        projectData.useFixed43Aspect = boolValue;
                    }
                    break;
                case "hints":
                    switch (currentProperty)
                    {
                        case "fade":
                            projectData.hints.fade = boolValue;
                            break;
                        case "scale":
                            projectData.hints.scale = boolValue;
                            break;
                        case "active":
                            projectData.hints.active = boolValue;
                            break;
                    }
                    break;
                case "menuOptions":
                    switch (currentProperty)
                    {
                        case "showAudioRecorderButton":
                            projectData.menuOptions.showAudioRecorderButton = boolValue;
                            break;
                        case "showGamesButton":
                            projectData.menuOptions.showGamesButton = boolValue;
                            break;
                        case "showHintsButton":
                            projectData.menuOptions.showHintsButton = boolValue;
                            break;
                        case "showLanguagesButton":
                            projectData.menuOptions.showLanguagesButton = boolValue;
                            break;
                        case "showMenuIcon":
                            projectData.menuOptions.showMenuIcon = boolValue;
                            break;
                        case "showNarratorButton":
                            projectData.menuOptions.showNarratorButton = boolValue;
                            break;
                        case "showSoundEffectsButton":
                            projectData.menuOptions.showSoundEffectsButton = boolValue;
                            break;
                        case "showThumbnailsButton":
                            projectData.menuOptions.showThumbnailsButton = boolValue;
                            break;
                    }
                    break;
                // The fade flag goes to puzzleData whether or not a game type has named Puzzle
                // yet.
                case "games":
                    if (currentProperty == "puzzleFadeOnFinish")
                    {
                        puzzleData.puzzleFadeOnFinish = boolValue;
                    }
                    break;
                case "rating":
                    if (currentProperty == "requireInternetConnection")
                    {
                        currentLanguage.rating.requireInternetConnection = boolValue;
                    }
                    break;
                // Inside a language object, its "default" flag is written to the language being
                // collected.
                default:
                    if (LanguageUtils.ValidateLanguageKey(currentJsonObject) && currentProperty == "default")
                    {
                        currentLanguage.defaultt = boolValue;
                    }
                    break;
            }
        }

        /// <summary>
        /// Integers go to the integer fields by enclosing object, and names listed by ShouldBeFloat
        /// are also handed to the float handler.
        /// </summary>
        private void DeserializeIntegers(object obj)
        {
            var intValue = DeserializeToInteger(obj);

            // Lets whole numbers fill float settings. For example, "duration": 3 inside hints
            // yields intValue 3, ShouldBeFloat is true, and hints.duration becomes 3. The switch
            // below still runs, but none of its cases use these names.
            if (ShouldBeFloat())
            {
                DeserializeFloats(intValue);
            }

            switch (currentJsonObject)
            {
                case string s1 when s1 == string.Empty:
                    if (currentProperty == "scenesCount")
                    {
                        projectData.scenesCount = intValue;
                    }
                    else if (currentProperty == "arScenesCount")
                    {
                        projectData.arScenesCount = intValue;
                    }
                    else if (currentProperty == "bookVersion")
                    {
                        projectData.bookVersion = intValue;
                    }
                    break;
                case "rating":
                    switch (currentProperty)
                    {
                        case "delayAfterInstallInSeconds":
                            currentLanguage.rating.delayAfterInstallInSeconds = intValue;
                            break;
                        case "delayAfterLaunchInSeconds":
                            currentLanguage.rating.delayAfterLaunchInSeconds = intValue;
                            break;
                        case "postponeCooldownInSeconds":
                            currentLanguage.rating.postponeCooldownInSeconds = intValue;
                            break;
                        case "minSessionCount":
                            currentLanguage.rating.minSessionCount = intValue;
                            break;
                        case "minCustomEventsCount":
                            currentLanguage.rating.minCustomEventsCount = intValue;
                            break;
                    }
                    break;
                // Only the numeric type of a variable is read here; its name, value and uuid come
                // through as strings.
                case "variable":
                    if (currentProperty == "type")
                    {
                        currentVariable.type = intValue;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Strings are routed like the other types. After the switch, the language name and scene
        /// list checks run on their own.
        /// </summary>
        private void DeserializeStrings(object obj)
        {
            var stringValue = DeserializeToString(obj);

            switch (currentJsonObject)
            {
                case string s1 when s1 == string.Empty:
                    if (currentProperty == "arKey")
                    {
                        projectData.arKey = stringValue;
                    }
                    else if (currentProperty == "appName")
                    {
                        projectData.appName = stringValue;
                    }
                    break;
                case "games":
                    switch (currentProperty)
                    {
                        // The games list is padded so index 0 exists. With Count 0, the loop adds
                        // once, Count becomes 1, and the next test 1 < 0 fails. With Count 1 or
                        // more, nothing is added.
                        case "firstGameType":
                            {
                                for (int i = 0; i < 1 - projectData.games.Count; i++)
                                {
                                    projectData.games.Add(new GameData());
                                }

                                // "Memo" and "Memory" both pick the memory settings. Any other
                                // string leaves the blank GameData that padding put in this slot.
                                switch (stringValue)
                                {
                                    case "Puzzle":
                                        puzzleData.gameType = GameType.Puzzle;
                                        projectData.games[0] = puzzleData;
                                        break;
                                    case "Memo":
                                    case "Memory":
                                        memoryData.gameType = GameType.Memory;
                                        projectData.games[0] = memoryData;
                                        break;
                                    case "Doodle":
                                        doodleData.gameType = GameType.Doodle;
                                        projectData.games[0] = doodleData;
                                        break;
                                }
                            }
                            break;
                        case "secondGameType":
                            {
                                // Padding up to three entries keeps index 1 valid even if
                                // firstGameType was never read.
                                while (projectData.games.Count < 2)
                                {
                                    projectData.games.Add(new GameData());
                                }

                                switch (stringValue)
                                {
                                    case "Puzzle":
                                        puzzleData.gameType = GameType.Puzzle;
                                        projectData.games[1] = puzzleData;
                                        break;
                                    case "Memo":
                                    case "Memory":
                                        memoryData.gameType = GameType.Memory;
                                        projectData.games[1] = memoryData;
                                        break;
                                    case "Doodle":
                                        doodleData.gameType = GameType.Doodle;
                                        projectData.games[1] = doodleData;
                                        break;
                                }
                            }
                            break;
                        case "thirdGameType":
                            {
                                // As with the second slot, the list grows to three entries before
                                // index 2 is written.
                                while (projectData.games.Count < 3)
                                {
                                    projectData.games.Add(new GameData());
                                }

                                switch (stringValue)
                                {
                                    case "Puzzle":
                                        puzzleData.gameType = GameType.Puzzle;
                                        projectData.games[2] = puzzleData;
                                        break;
                                    case "Memo":
                                    case "Memory":
                                        memoryData.gameType = GameType.Memory;
                                        projectData.games[2] = memoryData;
                                        break;
                                    case "Doodle":
                                        doodleData.gameType = GameType.Doodle;
                                        projectData.games[2] = doodleData;
                                        break;
                                }
                            }
                            break;
                        // These game settings are written to the shared per-game instances, not to
                        // a slot of the games list.
                        case "doodleBackgroundOrder":
                            doodleData.doodleBackgroundOrder = stringValue;
                            break;
                        case "puzzleClick":
                            puzzleData.puzzleClick = stringValue;
                            break;
                        case "puzzleEasy":
                            puzzleData.puzzleEasy = stringValue;
                            break;
                        case "puzzleFinish":
                            puzzleData.puzzleFinish = stringValue;
                            break;
                        case "puzzleHard":
                            puzzleData.puzzleHard = stringValue;
                            break;
                        case "puzzleMedium":
                            puzzleData.puzzleMedium = stringValue;
                            break;
                    }
                    break;
                case "hints":
                    if (currentProperty == "icon")
                    {
                        projectData.hints.icon = stringValue;
                    }
                    break;
                // Every string property inside screenshots is added under its property name. A
                // repeated name makes Dictionary.Add throw.
                case "screenshots":
                    currentLanguage.screenshots.Add(currentProperty, stringValue);
                    break;
                case "rating":
                    switch (currentProperty)
                    {
                        case "URL":
                            currentLanguage.rating.URL = stringValue;
                            break;
                        case "message":
                            currentLanguage.rating.message = stringValue;
                            break;
                        case "postponeButton":
                            currentLanguage.rating.postponeButton = stringValue;
                            break;
                        case "rateButton":
                            currentLanguage.rating.rateButton = stringValue;
                            break;
                        case "rejectButton":
                            currentLanguage.rating.rejectButton = stringValue;
                            break;
                        case "title":
                            currentLanguage.rating.title = stringValue;
                            break;
                    }
                    break;
                // Inside an AR target object, only its image string is read here; its size comes
                // through the Size mode.
                case "DoingAARTarget":
                    if (currentProperty == "image")
                    {
                        currentARTarget.image = stringValue;
                    }
                    break;
                // currentVariable is non-null here, because the "variable" name is pushed only
                // together with a new variable.
                case "variable":
                    switch (currentProperty)
                    {
                        case "name":
                            currentVariable.name = stringValue;
                            break;
                        case "value":
                            currentVariable.value = stringValue;
                            break;
                        case "uuid":
                            currentVariable.uuid = stringValue;
                            break;
                    }
                    break;
                case "tag":
                    if (currentProperty == "name")
                    {
                        currentTag.name = stringValue;
                    } else if (currentProperty == "uuid")
                    {
                        currentTag.uuid = stringValue;
                    }
                    break;
            }

            // Runs after the switch, so a "name" string directly inside a language object sets
            // that language's display name.
            if (LanguageUtils.ValidateLanguageKey(currentJsonObject) && currentProperty == "name")
            {
                currentLanguage.name = stringValue;
            }

            // Runs for any string inside the scenes array, whatever object encloses it.
            if (currentJsonArray == "scenes")
            {
                projectData.scenes.Add(stringValue);
            }
        }

        /// <summary>
        /// Converts the raw token value, then routes it through the float overload shared with
        /// integer input.
        /// </summary>
        private void DeserializeFloats(object obj)
        {
            var floatValue = DeserializeToFloat(obj);
            DeserializeFloats(floatValue);
        }

        /// <summary>
        /// Only the hints timing fields take floats; any other object or property name is ignored.
        /// </summary>
        private void DeserializeFloats(float floaty)
        {
            if (currentJsonObject == "hints")
            {
                switch (currentProperty)
                {
                    case "initialWait":
                        projectData.hints.initialWait = floaty;
                        break;
                    case "postponeWait":
                        projectData.hints.postponeWait = floaty;
                        break;
                    case "duration":
                        projectData.hints.duration = floaty;
                        break;
                    case "repeat":
                        projectData.hints.repeat = floaty;
                        break;
                }
            }
        }

        /// <summary>
        /// Names whose values are handled as floats even when the JSON writes them as whole
        /// numbers.
        /// </summary>
        private bool ShouldBeFloat()
        {
            if (currentProperty == "initialWait"
                || currentProperty == "postponeWait"
                || currentProperty == "delay"
                || currentProperty == "wait"
                || currentProperty == "duration"
                || currentProperty == "repeat")
            {
                return true;
            }

            return false;
        }
    }

}
