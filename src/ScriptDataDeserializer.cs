/*
 * Streams a script JSON file token by token with Newtonsoft's JsonTextReader and builds a
 * ScriptData without loading a whole document tree. The driver loop refreshes the current object
 * and array names from two stacks, then routes each token: property names update currentProperty,
 * string values go to DeserializeStrings, and braces and brackets go to the start and end
 * handlers, which push and pop the stacks and create the event or a new script object. Where a
 * value lands depends on three pieces of shared state together, the innermost object name, the
 * innermost array name and the last property name, so every handler relies on the others keeping
 * those stacks balanced.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace WelreNia
{
    /// <summary>
    /// Parse state lives in fields, so one instance must not run two Deserialize calls at once;
    /// each call starts with a new ScriptData and array stack.
    /// </summary>
    public class ScriptDataDeserializer : BaseDeserializer
    {
        /// <summary>
        /// Replaced at the start of every Deserialize call; the returned reference is the one built
        /// during that call.
        /// </summary>
        public ScriptData scriptData = new ScriptData();
        /// <summary>
        /// Names of open arrays, innermost on top; pushed by DeserializeStartArray and popped by
        /// DeserializeEndArray.
        /// </summary>
        protected Stack<string> jsonArrayStack = new Stack<string>();
        /// <summary>
        /// Copy of the top of jsonArrayStack, or empty when no array is open, refreshed before each
        /// token.
        /// </summary>
        protected string currentJsonArray = string.Empty;

        /// <summary>
        /// The script object being filled inside the objects array; set to null once it has been
        /// added to the list.
        /// </summary>
        public ScriptData.TigerObject currentObject;

        public ScriptDataDeserializer()
        {

        }

        /// <summary>
        /// Opens the file for shared reading, wraps it in a buffer and a StreamReader, reads tokens
        /// until Read returns false, then closes the reader and returns the ScriptData built along
        /// the way. It resets the array stack, the custom token state and the result first.
        /// </summary>
        public ScriptData Deserialize(string pathToFile)
        {
            jsonArrayStack = new Stack<string>();
            currentCustomJsonToken = CustomJsonToken.None;
            scriptData = new ScriptData();

            // FileMode.Open throws if the file does not exist, and FileShare.Read lets other
            // readers open it meanwhile.
            FileStream fs = new FileStream(pathToFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            BufferedStream bs = new BufferedStream(fs);
            //we use StreamReader, because it uses UTF8 encoding by default.
            //using StreamReadder is a bit slower than File.ReadAllLines, but we need UTF8 encoding
            //and File.ReadAllLines doesn't have utf8 encoding (at least in .net 2)
            StreamReader streamReader = new StreamReader(bs);
            // JsonTextReader pulls tokens one at a time, so memory does not grow with file size
            // beyond the ScriptData being built.
            JsonTextReader reader = new JsonTextReader(streamReader);

            while (reader.Read())
            {
                // Refreshing currentJsonObject before handling the token means a push or pop made
                // on this iteration is seen only from the next token onwards.
                if (jsonObjectStack.Count > 0)
                {
                    currentJsonObject = jsonObjectStack.Peek();
                }

                else
                {
                    currentJsonObject = string.Empty;
                }

                // Same for arrays: inside in_tag the top is in_tag, inside the objects list it is
                // objects, and outside any array it is empty, which the object handlers treat as
                // the top level.
                if (jsonArrayStack.Count > 0)
                {
                    currentJsonArray = jsonArrayStack.Peek();
                }

                else
                {
                    currentJsonArray = string.Empty;
                }

                // Property names and scalar values carry a Value; JSON null has none and matches
                // none of the branches below, so a null key leaves the target field at its
                // default.
                if (reader.Value != null)
                {
                    // currentProperty keeps the last key until the next one, so every value in an
                    // array reads the key that introduced the array, for example in_tag for each
                    // tag string.
                    if (reader.TokenType == JsonToken.PropertyName)
                    {
                        //hier wird die aktuelle "Variable" gesetzt die der JsonReader ließt
                        currentProperty = (string) reader.Value;
                    }

                    // Property-name tokens also reach this switch; in the None state they are
                    // ignored because only String is handled, but the custom-token handlers
                    // receive them with TokenType PropertyName as well as the values.
                    switch (currentCustomJsonToken)
                    {
                        case CustomJsonToken.None:
                            // In the None state only strings are stored; floats, integers and
                            // booleans are read and dropped, matching ScriptData keeping every
                            // field as a string.
                            switch (reader.TokenType)
                            {
                                case JsonToken.Float:
                                    break;

                                case JsonToken.Integer:
                                    break;

                                case JsonToken.String:
                                    DeserializeStrings(reader.Value);
                                    break;

                                case JsonToken.Boolean:
                                    break;
                            }
                            break;

                        // The other states forward the raw value and token type to the matching
                        // inherited handler; in this class the state is only ever reset to None,
                        // at the start of Deserialize and when an object closes.
                        case CustomJsonToken.Color:
                            DeserializeColor(reader.Value, reader.TokenType);
                            break;

                        case CustomJsonToken.Quaternion:
                            DeserializeQuaternion(reader.Value, reader.TokenType);
                            break;
                        
                        case CustomJsonToken.Vector2:
                            DeserializeVector2(reader.Value, reader.TokenType);
                            break;
                        
                        case CustomJsonToken.Vector3:
                            DeserializeVector3(reader.Value, reader.TokenType);
                            break;

                        case CustomJsonToken.Size:
                            DeserializeSize(reader.Value, reader.TokenType);
                            break;

                        case CustomJsonToken.TextblockPosition:
                            DeserializeTextblockPosition(reader.Value, reader.TokenType);
                            break;
                    }

                }

                else if (reader.TokenType == JsonToken.StartObject)
                {
                    // Braces and brackets carry no value, so they arrive in these branches and are
                    // dispatched by token type to the stack handlers.
                    DeserializeStartObject(reader);
                }

                else if (reader.TokenType == JsonToken.EndObject)
                {
                    DeserializeEndObject(reader);
                }

                else if (reader.TokenType == JsonToken.StartArray)
                {
                    DeserializeStartArray();
                }

                else if (reader.TokenType == JsonToken.EndArray)
                {
                    DeserializeEndArray();
                }

            }

            Debug.Log("Finished Deserialize Loop");

            // Closing the JsonTextReader also closes the StreamReader and file beneath it, since
            // CloseInput defaults to true.
            reader.Close();

            return scriptData;
        }


        /// <summary>
        /// Decides what an opening brace means from the innermost array: at top level it pushes the
        /// last property name and, for event, creates tigerEvent; inside objects it pushes the
        /// fixed name scriptObject and starts a new currentObject. In any other array nothing is
        /// pushed, and DeserializeEndObject mirrors that by popping nothing there.
        /// </summary>
        private void DeserializeStartObject(JsonTextReader reader)
        {
            switch (currentJsonArray)
            {
                case "": {
                    // Trace: for {"event": {...}} the root brace pushes whatever currentProperty
                    // holds, then "event" becomes currentProperty and the inner brace pushes
                    // event, so its keys see currentJsonObject equal to event.
                    jsonObjectStack.Push(currentProperty);

                    switch (currentProperty)
                    {
                        case "event":
                            scriptData.tigerEvent = new ScriptData.TigerObject();
                            break;

                        default: break;
                    }

                    break;
                }

                // Every object opened while the innermost array is objects starts a fresh
                // TigerObject, and the fixed name lets DeserializeStrings pick the scriptObject
                // branch whatever keys follow.
                case "objects" : {
                    jsonObjectStack.Push("scriptObject");

                    currentObject = new ScriptData.TigerObject();
                    break;
                }

                default: break;
            }
        }


        /// <summary>
        /// Mirrors DeserializeStartObject: at top level it pops the name and resets the custom
        /// token state; inside objects it pops scriptObject, appends currentObject to
        /// scriptData.objects and clears it. Objects closing inside other arrays pop nothing,
        /// keeping the stack in step with the pushes.
        /// </summary>
        private void DeserializeEndObject(JsonTextReader reader)
        {
            switch (currentJsonArray)
            {
                case "": {
                    //remove the object itself
                    jsonObjectStack.Pop();

                    currentCustomJsonToken = CustomJsonToken.None;

                    break;
                }

                // Objects are appended in the order their braces close, which for the flat objects
                // list is their order in the file.
                case "objects" : {

                    //remove the object itself
                    jsonObjectStack.Pop();
                    //append it to the objects list as we are done with it.
                    scriptData.objects.Add(currentObject);
                    currentObject = null;
                    currentCustomJsonToken = CustomJsonToken.None;
                    break;
                }
                
                default: break;
            }
        }


        /// <summary>
        /// Pushes every array name so DeserializeEndArray can pop unconditionally; the objects and
        /// in_tag names also replace the target list with a new empty one, so a second such array
        /// discards what the first one collected.
        /// </summary>
        private void DeserializeStartArray()
        {
            jsonArrayStack.Push(currentProperty);

            switch (currentProperty)
            {
                case "objects": {

                    scriptData.objects = new List<ScriptData.TigerObject>();

                    break;
                }
                
                // Starts a new list on currentObject, the script object currently open inside the
                // objects array.
                case "in_tag": {
                    currentObject.in_tag = new List<string>();
                    break;
                }
                
                default: break;
            }
        }

        /// <summary>
        /// Pops exactly one name per closing bracket, balancing the push in DeserializeStartArray.
        /// </summary>
        private void DeserializeEndArray()
        {
            jsonArrayStack.Pop();
        }


        /// <summary>
        /// Stores one string value: the innermost object name picks the target (tigerEvent for
        /// event, currentObject for scriptObject) and currentProperty picks the field; unknown keys
        /// and strings in other objects are dropped. The value is converted once with the inherited
        /// DeserializeToString before dispatch.
        /// </summary>
        private void DeserializeStrings(System.Object obj)
        {
            string stringValue = DeserializeToString(obj);

            switch (currentJsonObject)
            {
                // The event branch accepts the lifecycle and touch outputs (started, paused,
                // touchBegin and the like) that the scriptObject branch does not, and lacks the
                // inputs and platform outputs that only script objects read.
                case "event": {
                    switch (currentProperty)
                    {
                        case "conf_value": {
                            scriptData.tigerEvent.conf_value = stringValue;
                            break;
                        }

                        case "in_animation": {
                            scriptData.tigerEvent.in_animation = stringValue;
                            break;
                        }

                        case "in_animationName": {
                            scriptData.tigerEvent.in_animationName = stringValue;
                            break;
                        }

                        case "in_object": {
                            scriptData.tigerEvent.in_object = stringValue;
                            break;
                        }

                        case "outAction": {
                            scriptData.tigerEvent.outAction = stringValue;
                            break;
                        }

                        case "outAction_started": {
                            scriptData.tigerEvent.outAction_started = stringValue;
                            break;
                        }

                        case "outAction_ended": {
                            scriptData.tigerEvent.outAction_ended = stringValue;
                            break;
                        }

                        case "outAction_paused": {
                            scriptData.tigerEvent.outAction_paused = stringValue;
                            break;
                        }

                        case "outAction_default": {
                            scriptData.tigerEvent.outAction_default = stringValue;
                            break;
                        }

                        case "outAction_resumed": {
                            scriptData.tigerEvent.outAction_resumed = stringValue;
                            break;
                        }
                        
                        case "outAction_stopped": {
                            scriptData.tigerEvent.outAction_stopped = stringValue;
                            break;
                        }

                        case "outAction_didEndLoop": {
                            scriptData.tigerEvent.outAction_didEndLoop = stringValue;
                            break;
                        }

                        case "outAction_didEndDelay": {
                            scriptData.tigerEvent.outAction_didEndDelay = stringValue;
                            break;
                        }
                        
                        case "outAction_touchBegin": {
                            scriptData.tigerEvent.outAction_touchBegin = stringValue;
                            break;
                        }

                        case "outAction_touchHold": {
                            scriptData.tigerEvent.outAction_touchHold = stringValue;
                            break;
                        }

                        case "outAction_touchRelease": {
                            scriptData.tigerEvent.outAction_touchRelease = stringValue;
                            break;
                        }

                        case "outAction_on": {
                            scriptData.tigerEvent.outAction_on = stringValue;
                            break;
                        }

                        case "outAction_off": {
                            scriptData.tigerEvent.outAction_off = stringValue;
                            break;
                        }

                        case "outMode_default": {
                            scriptData.tigerEvent.outMode_default = stringValue;
                            break;
                        }

                        // The type string is parsed into TigerScriptObjectType by name; an unknown
                        // name logs a warning and sends a TBValidator alert containing the text,
                        // and reading then continues with the next token.
                        case "type": {
                            if (EnumExtension.TryParse(stringValue, out scriptData.tigerEvent.type) == false)
                            {
                                Debug.LogWarning("Could not parse Eventtype. Maybe it's not implemented");
                                Singleton<TBValidator>.Instance.SendAlert("Scripting Card not implemented", "Could not parse Eventtype: " + stringValue + ". Maybe it's not implemented");
                            }
                            break;
                        }

                        case "uuid": {
                            scriptData.tigerEvent.uuid = stringValue;
                            break;
                        }

                        default: break;
                    }
                    
                    break;
                }

                // Script objects read configuration, input, output and type keys; each matched key
                // stores the string as it is, so numbers and vectors given as strings stay
                // unparsed here.
                case "scriptObject": {
                    switch (currentProperty)
                    {
                        case "conf_value": {
                            currentObject.conf_value = stringValue;
                            break;
                        }

                        case "conf_variable_name": {
                            currentObject.conf_variable_name = stringValue;
                            break;
                        }

                        case "conf_tagName": {
                            currentObject.conf_tagName = stringValue;
                            break;
                        }

                        case "in_animation": {
                            currentObject.in_animation = stringValue;
                            break;
                        }

                        case "in_animationName": {
                            currentObject.in_animationName = stringValue;
                            break;
                        }

                        case "in_frame": {
                            currentObject.in_frame = stringValue;
                            break;
                        }

                        case "in_object": {
                            currentObject.in_object = stringValue;
                            break;
                        }

                        case "in_objectName": {
                            currentObject.in_objectName = stringValue;
                            break;
                        }

                        case "in_AName": {
                            currentObject.in_AName = stringValue;
                            break;
                        }

                        case "in_BName": {
                            currentObject.in_BName = stringValue;
                            break;
                        }

                        case "in_a_number": {
                            currentObject.in_a_number = stringValue;
                            break;
                        }

                        case "in_b_number": {
                            currentObject.in_b_number = stringValue;
                            break;
                        }

                        case "in_value": {
                            currentObject.in_value = stringValue;
                            break;
                        }

                        case "in_valueA": {
                            currentObject.in_valueA = stringValue;
                            break;
                        }

                        case "in_valueB": {
                            currentObject.in_valueB = stringValue;
                            break;
                        }

                        case "in_prefix": {
                            currentObject.in_prefix = stringValue;
                            break;
                        }

                        case "in_varReference": {
                            currentObject.in_varReference = stringValue;
                            break;
                        }

                        case "in_varValue": {
                            currentObject.in_varValue = stringValue;
                            break;
                        }

                        case "in_xValue": {
                            currentObject.in_xValue = stringValue;
                            break;
                        }

                        case "in_yValue": {
                            currentObject.in_yValue = stringValue;
                            break;
                        }

                        case "in_zValue": {
                            currentObject.in_zValue = stringValue;
                            break;
                        }

                        case "in_wValue": {
                            currentObject.in_wValue = stringValue;
                            break;
                        }

                        case "in_hValue": {
                            currentObject.in_hValue = stringValue;
                            break;
                        }

                        case "in_Vector3": {
                            currentObject.in_Vector3 = stringValue;
                            break;
                        }

                        case "in_AVector": {
                            currentObject.in_AVector = stringValue;
                            break;
                        }

                        case "in_BVector": {
                            currentObject.in_BVector = stringValue;
                            break;
                        }

                        case "in_quaternion": {
                            currentObject.in_quaternion = stringValue;
                            break;
                        }

                        case "in_start": {
                            currentObject.in_start = stringValue;
                            break;
                        }

                        case "in_end": {
                            currentObject.in_end = stringValue;
                            break;
                        }

                        case "in_step": {
                            currentObject.in_step = stringValue;
                            break;
                        }

                        case "in_break": {
                            currentObject.in_break = stringValue;
                            break;
                        }

                        case "in_sceneName": {
                            currentObject.in_sceneName = stringValue;
                            break;
                        }

                        case "in_transition": {
                            currentObject.in_transition = stringValue;
                            break;
                        }

                        case "in_time": {
                            currentObject.in_time = stringValue;
                            break;
                        }

                        case "in_string": {
                            currentObject.in_string = stringValue;
                            break;
                        }

                        case "outAction": {
                            currentObject.outAction = stringValue;
                            break;
                        }

                        case "outAction_default": {
                            currentObject.outAction_default = stringValue;
                            break;
                        }

                        case "outAction_ended": {
                            currentObject.outAction_ended = stringValue;
                            break;
                        }

                        case "outAction_desktop": {
                            currentObject.outAction_desktop = stringValue;
                            break;
                        }

                        case "outAction_ios": {
                            currentObject.outAction_ios = stringValue;
                            break;
                        }

                        case "outAction_android": {
                            currentObject.outAction_android = stringValue;
                            break;
                        }

                        case "outAction_on": {
                            currentObject.outAction_on = stringValue;
                            break;
                        }

                        case "outAction_off": {
                            currentObject.outAction_off = stringValue;
                            break;
                        }

                        case "outAction_image": {
                            currentObject.outAction_image = stringValue;
                            break;
                        }

                        case "outAction_node": {
                            currentObject.outAction_node = stringValue;
                            break;
                        }

                        case "outAction_bezier": {
                            currentObject.outAction_bezier = stringValue;
                            break;
                        }

                        case "outAction_text": {
                            currentObject.outAction_text = stringValue;
                            break;
                        }

                        case "outMode_default": {
                            currentObject.outMode_default = stringValue;
                            break;
                        }

                        case "out_true": {
                            currentObject.out_true = stringValue;
                            break;
                        }

                        case "out_false": {
                            currentObject.out_false = stringValue;
                            break;
                        }

                        case "out_forEach": {
                            currentObject.out_forEach = stringValue;
                            break;
                        }

                        case "out_ended": {
                            currentObject.out_ended = stringValue;
                            break;
                        }

                        // Same parse and alert as for the event, with the failing text added to
                        // the log line too.
                        case "type": {
                            if (EnumExtension.TryParse(stringValue, out currentObject.type) == false)
                            {
                                Debug.LogWarning("Could not parse Eventtype: " + stringValue + ". Maybe it's not implemented");
                                Singleton<TBValidator>.Instance.SendAlert("Scripting Card not implemented", "Could not parse Eventtype: " + stringValue + ". Maybe it's not implemented");
                            }
                            break;
                        }

                        case "uuid": {
                            currentObject.uuid = stringValue;
                            break;
                        }

                        // An empty case, so tag strings are not assigned to any field here; the
                        // array switch below collects them.
                        case "in_tag": {
                            break;
                        }

                        default: break;
                    }
                    
                    break;
                }

                default: break;
            }

            //bei in_tag wird es anders gehändelt, da hier ein Array abgearbeitet wird
            switch (currentJsonArray)
            {
                // This check runs after the object switch for every string and is keyed on the
                // array rather than the object: with ["a","b"] under in_tag, both strings arrive
                // with currentJsonArray equal to in_tag and are appended in order, giving in_tag =
                // [a, b].
                case "in_tag": {
                    currentObject.in_tag.Add(stringValue);

                    break;
                }

                default: break;
            }
        }
    }
}
