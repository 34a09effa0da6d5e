/*
 * Holds one parsed visual script: a single event object and a list of script objects, all of the
 * same TigerObject shape. Each object is a bag of nullable strings named after the input, output
 * and configuration keys of the JSON, plus a type and a uuid; a key the data leaves out stays
 * null. The deserializer fills the event and the objects from different key sets, so a given
 * object uses only some of its fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class ScriptData : BaseData
    {
        /// <summary>
        /// Every in*, out* and conf_* field is a raw string, including those whose names suggest
        /// numbers or vectors, so any numeric meaning must be parsed from the string.
        /// </summary>
        public class TigerObject
        {
            // Define command names and inputs/outputs

            public string outAction = null;
            public string outAction_default = null;
            public string outAction_started = null;
            public string outAction_stopped = null;
            public string outAction_paused = null;
            public string outAction_resumed = null;
            public string outAction_didEndLoop = null;
            public string outAction_didEndDelay = null;
            public string outAction_ended = null;
            public string outAction_touchBegin = null;
            public string outAction_touchHold = null;
            public string outAction_touchRelease = null;
            public string outAction_ios = null;
            public string outAction_android = null;
            public string outAction_desktop = null;
            public string outAction_on = null;
            public string outAction_off = null;
            public string outAction_image = null;
            public string outAction_node = null;
            public string outAction_bezier = null;
            public string outAction_text = null;
            public string outMode_default = null;
            public string out_true = null;
            public string out_false = null;
            public string out_forEach = null;
            public string out_ended = null;

            public string in_animation = null;
            public string in_animationName = null;
            public string in_frame = null;
            public string in_object = null;
            public string in_objectName = null;
            public string in_quaternion = null;
            public string in_AName = null;
            public string in_BName = null;
            public string in_xValue = null;
            public string in_yValue = null;
            public string in_zValue = null;
            public string in_wValue = null;
            public string in_hValue = null;
            public string in_value = null;
            public string in_valueA = null;
            public string in_valueB = null;
            public string in_prefix = null;
            public string in_Vector3 = null;
            public string in_AVector = null;
            public string in_BVector = null;
            public string in_a_number = null;
            public string in_b_number = null;
            public string in_varReference = null;
            public string in_varValue = null;
            public string in_start = null;
            public string in_end = null;
            public string in_step = null;
            public string in_break = null;
            public string in_sceneName = null;
            public string in_transition = null;
            public string in_time = null;
            public string in_string = null;
            /// <summary>
            /// The only list among the inputs; it starts empty, and the deserializer replaces it
            /// with a new list when an in_tag array opens.
            /// </summary>
            public List<string> in_tag = new List<string>();
            public string conf_tagName = null;
            public string conf_value = null;
            public string conf_variable_name = null;

            public string uuid = null;

            /// <summary>
            /// Parsed from the type string by name; parse failures are logged and reported as
            /// alerts.
            /// </summary>
            public TigerScriptObjectType type;
        }

        /// <summary>
        /// Null until the JSON contains an event object.
        /// </summary>
        public TigerObject tigerEvent;

        /// <summary>
        /// Starts empty and is replaced by a fresh list when an objects array opens, so a script
        /// with no objects still has an empty list.
        /// </summary>
        public List<TigerObject> objects = new List<TigerObject>();
    }
}
