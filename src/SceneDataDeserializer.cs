/*
 * Reads a scene description from a JSON file one token at a time and fills a SceneData graph in a
 * single forward pass. Deserialize drives the loop. Before each token it refreshes the name on top
 * of the object-name stack, the name on top of the array-name stack and the child on top of the
 * child stack. It then sends scalar values to the typed handlers, or to the inherited color,
 * vector and size readers while a custom mode is set, and sends braces and brackets to the start
 * and end handlers. Start handlers push a marker or the owning property name and create the holder
 * being built; end handlers pop that name, copy the finished holder or composite value into its
 * parent and clear the holder. Where a value lands depends on the current object name and array
 * name plus the touch, keyframe-properties and script-configuration flags.
 */
namespace WelreNia
{
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// Custom scene data deserializer class.
    /// </summary>
    public class SceneDataDeserializer : BaseDeserializer
    {
        /// <summary>
        /// Getter and backing field for <see cref="SceneData"/>
        /// </summary>
        public SceneData sceneData = new SceneData();

        /// <summary>
        /// Multidimensional Arrays are a pain in the butt... Lets Stack 'em up!
        /// </summary>
        protected Stack<string> jsonArrayStack = new Stack<string>();

        /// <summary>
        /// Field used to keep track of the current JsonArray being deserialized.
        /// </summary>
        protected string currentJsonArray = string.Empty;

        /// <summary>
        /// Child Stack, incase we want to add child to child...
        /// </summary>
        protected Stack<SceneData.Child> childStack = new Stack<SceneData.Child>();

        /// <summary>
        /// Getter and backing field for current child.
        /// </summary>
        protected SceneData.Child currentChild = new SceneData.Child();

        /// <summary>
        /// Processing child object check
        /// </summary>
        private bool processingChild;

        /// <summary>
        /// <see cref="SceneData.TextBlock"/> backing variable to hold <see cref="SceneData.TextBlock"/>
        /// deserialization process.
        /// </summary>
        private SceneData.TextBlock currentTextBlock;

        /// <summary>
        /// Bezier backing variable to hold bezier deserialization.
        /// </summary>
        private SceneData.BezierPoints currentBezierPoint;

        /// <summary>
        /// Animation (tbanimation) backing variable to hold deserialization
        /// </summary>
        private SceneData.Animation currentAnimation;

        /// <summary>
        /// AnimationSound (sounds) backing variable to hold deserialization
        /// </summary>
        private SceneData.AnimationSound currentAnimationSound;

        /// <summary>
        /// SceneAnimation backing variable for deserialization process.
        /// </summary>
        private SceneData.SceneAnimation currentSceneAnimation = default;

        /// <summary>
        /// Keyframe (properties) backing variable to hold deserialization
        /// </summary>
        private SceneData.Keyframe currentKeyFrame;

        /// <summary>
        /// Script backing variable to hold deserialization
        /// </summary>
        private SceneData.Script currentScript;

        /// <summary>
        /// Script {configuration} backing variable to hold deserialization
        /// </summary>
        private SceneData.ScriptConfiguration currentScriptConfiguration;

        /// <summary>
        /// Variable backing variable for clarity purpose.
        /// </summary>
        private BaseData.Variable currentVariable;

        /// <summary>
        /// Boolean value deciding if we are deserializing the
        /// <see cref="SceneData.Touch"/> or not.
        /// </summary>
        private bool processingTouch;

        /// <summary>
        /// Boolean value deciding if we are deserializing the properties
        /// of a <see cref="SceneData.Animation"/> or not.
        /// </summary>
        private bool processingProperties;

        /// <summary>
        /// Boolean value deciding if we are deserializing the scripts
        /// <see cref="SceneData.Script"/> or not.
        /// </summary>
        private bool processingScriptConfiguration;

        /// <summary>
        /// Backing variable to hold a list of keyframes.
        /// </summary>
        private List<SceneData.Keyframe> keyFrameList = new List<SceneData.Keyframe>();

        /// <summary>
        /// Each depth field records the reader depth of the opening brace of the entity being
        /// built. The matching end handler compares the closing brace's depth against it, so the
        /// entity is finished only by its own closing brace and not by the close of an object
        /// nested inside it.
        /// </summary>
        private int currentTextBlockDepth;
        private int currentBezierPointDepth;
        private int currentAnimationDepth;
        /// <summary>
        /// One depth is shared by every keyframe array (Image, Position, Rotation, Scale, Opacity,
        /// PathMovement, Speech and the Audio: arrays), because only one keyframe is open at a
        /// time.
        /// </summary>
        private int currentKeyFrameDepth;
        private int currentScriptDepth;

        /// <summary>
        /// These hold the defaults copied into currentVector3 and into new keyframes. Vector3 is a
        /// value type, so each assignment copies the vector and a later write to the target leaves
        /// these defaults unchanged.
        /// </summary>
        private Vector3 oneVector = Vector3.one;
        private Vector3 zeroVector = Vector3.zero;
        /// <summary>
        /// Receives nodeName and animName for entries of a touch animations array.
        /// DeserializeEndObject adds it to the touch info's list when an entry closes; it is not
        /// replaced afterwards, so a field absent from the next entry keeps the value from the
        /// previous one.
        /// </summary>
        private SceneData.TouchAnimations currentTouchAnimation = default(SceneData.TouchAnimations);
        /// <summary>
        /// Receives fileName and the float fields of a touch sounds entry. It is swapped for a
        /// fresh instance each time an entry is added, so entries do not share one object.
        /// </summary>
        private SceneData.TouchSound currentTouchSound = new SceneData.TouchSound();

        /// <summary>
        /// Opens the file, runs the token loop to the end of input and returns the filled
        /// SceneData. Scalars are stored into whichever holder the current object name, array name
        /// and flags select; holders are attached to their parents as their closing braces arrive.
        /// If the file ends before an entity's closing brace, that entity is not attached to the
        /// result.
        /// </summary>
        public SceneData Deserialize(string pathToFile)
        {
            Debug.Log("Starting DeserializeProcess");
            // Fresh stacks keep names pushed during an earlier call from steering this run. The
            // mode is set back to None so the first scalars reach the typed handlers rather than a
            // vector or color reader.
            this.jsonObjectStack = new Stack<string>();
            this.jsonArrayStack = new Stack<string>();
            this.currentCustomJsonToken = CustomJsonToken.None;
            this.sceneData = new SceneData();

            // The holders are cleared because the start handlers test several of them for null to
            // tell a new entity from a nested object inside one. A holder left over from an
            // earlier run would send the first text block, bezier point, animation, script or
            // variable down the nested-object path.
            this.currentSceneAnimation = default(SceneData.SceneAnimation);
            this.currentTouchAnimation = default(SceneData.TouchAnimations);
            this.currentTouchSound = new SceneData.TouchSound();
            this.currentTextBlock = null;
            this.currentBezierPoint = null;
            this.currentAnimation = null;
            // The animation sound holder gets a new instance rather than null because the sounds
            // end handler adds it to a list without a null check.
            this.currentAnimationSound = new SceneData.AnimationSound();
            this.currentKeyFrame = null;
            this.currentScript = null;
            this.currentScriptConfiguration = null;
            this.currentVariable = null;
            // With processingChild false, the first object in a children array is treated as a new
            // child and not as a nested property of one.
            this.processingChild = false;
            Debug.Log("Looking for File");
            // FileMode.Open throws if the file does not exist. FileShare.Read lets other readers
            // open the same file while it is being parsed.
            FileStream file = new FileStream(pathToFile, FileMode.Open,
                 FileAccess.Read, FileShare.Read);

            BufferedStream bs = new BufferedStream(file);

            StreamReader streamReader = new StreamReader(bs);

            // The text reader is wrapped in a buffered stream. The token reader reads from it
            // forward only, so the file is never held in memory as a whole.
            JsonTextReader reader = new JsonTextReader(streamReader);
            Debug.Log("Going into Deserialize Loop");
            // Each pass handles exactly one token. All routing state lives in fields, so the order
            // of tokens in the file is the only input the handlers see besides their values.
            while (reader.Read())
            {
                // currentJsonObject names the innermost open object. It holds the property name
                // that owned that object, or a marker such as "child", "textblock", "tbanimation",
                // "keyframe", "script" or "variable" pushed by a start handler. An empty string
                // means no object name has been pushed.
                if (this.jsonObjectStack.Count > 0)
                {
                    this.currentJsonObject = this.jsonObjectStack.Peek();
                }
                else
                {
                    this.currentJsonObject = string.Empty;
                }

                // currentJsonArray names the innermost open array by the property that introduced
                // it. The start and end handlers switch on this value first, so the same property
                // name inside "children" and inside "blocks" can mean different things.
                if (this.jsonArrayStack.Count > 0)
                {
                    this.currentJsonArray = this.jsonArrayStack.Peek();
                }
                else
                {
                    this.currentJsonArray = string.Empty;
                }

                // currentChild follows the top of the child stack so that nested children write
                // into the innermost open child. Outside any child it is null, and the scripts and
                // variables end handlers use that null to attach an entity to the scene itself.
                if (this.childStack.Count > 0)
                {
                    this.currentChild = this.childStack.Peek();
                }
                else
                {
                    this.currentChild = null;
                }

                // Property names and scalars carry a value, while braces and brackets do not. A
                // JSON null also has no value and matches none of the branches below, so the field
                // it names keeps its earlier value.
                if (reader.Value != null)
                {
                    // The property name is remembered for every following token until the next
                    // name. That includes the start of an object or array, whose handlers read
                    // currentProperty to learn what they are opening.
                    if (reader.TokenType == JsonToken.PropertyName)
                    {
                        this.currentProperty = (string)reader.Value;
                    }

                    // A custom mode is set by the start handler of a composite value such as a
                    // color or vector and reset to None by the matching end handler. While it is
                    // set, every token with a value goes to that mode's reader with its token
                    // type, property names included, and the typed switch below is skipped.
                    switch (this.currentCustomJsonToken)
                    {
                        // With no mode, the token type picks the handler. A property name matches
                        // none of these cases and only updates currentProperty above.
                        case CustomJsonToken.None:
                            switch (reader.TokenType)
                            {
                                case JsonToken.Float:
                                    this.DeserializeFloats(reader.Value);
                                    break;
                                case JsonToken.Integer:
                                    this.DeserializeIntegers(reader.Value);
                                    break;
                                case JsonToken.String:
                                    this.DeserializeStrings(reader.Value);
                                    break;
                                case JsonToken.Boolean:
                                    this.DeserializeBooleans(reader.Value);
                                    break;
                            }

                            break;
                        // The composite readers are inherited. They receive both the property
                        // names and the numbers of the object being read, so they can tell which
                        // component each number belongs to.
                        case CustomJsonToken.Color:
                            this.DeserializeColor(reader.Value, reader.TokenType);
                            break;
                        case CustomJsonToken.Quaternion:
                            this.DeserializeQuaternion(reader.Value, reader.TokenType);
                            break;
                        case CustomJsonToken.Vector2:
                            this.DeserializeVector2(reader.Value, reader.TokenType);
                            break;
                        case CustomJsonToken.Vector3:
                            this.DeserializeVector3(reader.Value, reader.TokenType);
                            break;
                        case CustomJsonToken.Size:
                            this.DeserializeSize(reader.Value, reader.TokenType);
                            break;
                        case CustomJsonToken.TextblockPosition:
                            this.DeserializeTextblockPosition(reader.Value, reader.TokenType);
                            break;
                    }
                }
                else if (reader.TokenType == JsonToken.StartObject)
                {
                    this.DeserializeStartObject(reader);
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    this.DeserializeEndObject(reader);
                }
                else if (reader.TokenType == JsonToken.StartArray)
                {
                    this.DeserializeStartArray();
                }
                else if (reader.TokenType == JsonToken.EndArray)
                {
                    this.DeserializeEndArray();
                }
            }

            Debug.Log("Finished Deserialize Loop");

            // Closing the token reader ends the read of the file before the result is returned.
            reader.Close();
            return this.sceneData;
        }

        /// <summary>
        /// Runs when an object opens. The enclosing array name selects the context, and within it
        /// the handler decides whether the object begins a new entity or is a nested object of the
        /// one already open. A new entity pushes a marker and records its depth; a nested object
        /// pushes its own property name and may set a custom mode with a default starting value.
        /// Every path that pushes here has a matching pop in DeserializeEndObject for the same
        /// array name.
        /// </summary>
        private void DeserializeStartObject(JsonTextReader reader)
        {
            // currentJsonArray was refreshed from the array stack before this token, so it names
            // the array that directly or indirectly contains the new object.
            switch (this.currentJsonArray)
            {
                // Objects outside any array: the scene root and its nested objects such as
                // navigation, its transitions and buttons, ambientSound and the composite values.
                case "":
                    // Pushing the owning property name here lets the end handler pop it and store
                    // the composite value under the right field. Scalars read inside the object
                    // are also routed by this name.
                    this.jsonObjectStack.Push(this.currentProperty);
                    switch (this.currentProperty)
                    {
                        case "backgroundColor":
                            this.currentCustomJsonToken = CustomJsonToken.Color;
                            // The composite reader fills currentColor component by component, so
                            // it starts from white. Components absent from the file keep white's
                            // values.
                            this.currentColor = Color.white;
                            break;
                        case "pageBackground":
                            this.currentCustomJsonToken = CustomJsonToken.Color;
                            this.currentColor = Color.white;
                            break;
                        case "screenRegion":
                            this.currentCustomJsonToken = CustomJsonToken.Vector2;
                            this.currentVector2 = Vector2.zero;
                            break;
                        case "ambientSound":
                            // A fresh AmbientSound is created when the object opens so
                            // DeserializeStrings and DeserializeFloats can write fileName and
                            // volume into it under the "ambientSound" name.
                            this.sceneData.ambientSound = new SceneData.AmbientSound();
                            break;
                        case "navigation":
                            this.sceneData.navigation = new SceneData.SceneUI();
                            break;
                        // These assignments dereference sceneData.navigation, so they depend on a
                        // navigation object having opened earlier in the same run. The nesting in
                        // the file has to put the transitions and buttons inside it.
                        case "previousTransition":
                            this.sceneData.navigation.previousTransition = new BaseData.Transition();
                            break;
                        case "nextTransition":
                            this.sceneData.navigation.nextTransition = new BaseData.Transition();
                            break;
                        case "nextNavigationButton":
                            this.sceneData.navigation.nextNavigationButton = new SceneData.AtlasEntry();
                            break;
                        case "previousNavigationButton":
                            this.sceneData.navigation.previousNavigationButton = new SceneData.AtlasEntry();
                            break;
                        case "menuNavigationButton":
                            this.sceneData.navigation.menuNavigationButton = new SceneData.AtlasEntry();
                            break;
                    }

                    break;
                // Objects inside a children array or inside any of its nested objects that are not
                // within another array.
                case "children":
                    // processingChild is false only right after a children array opens or after a
                    // child has closed. In that state the next object is the next child entry, and
                    // any other object belongs to the child already open.
                    if (this.processingChild == false)
                    {
                        this.jsonObjectStack.Push("child");
                        this.currentChild = new SceneData.Child();
                        // The recorded depth lets DeserializeEndObject tell this child's closing
                        // brace from the closing braces of touchInfo, position and other nested
                        // objects, which close deeper.
                        this.currentChild.jsonDepth = reader.Depth;
                        // The child stack keeps outer children open while a nested children array
                        // is read. When the inner child closes, it is added to the parent found
                        // beneath it.
                        this.childStack.Push(this.currentChild);
                        this.processingChild = true;
                    }
                    else
                    {
                        // A nested object of the open child. Its property name is pushed so the
                        // end handler knows which child field receives the composite value.
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "scrollbarColor":
                                this.currentCustomJsonToken = CustomJsonToken.Color;
                                this.currentColor = Color.white;
                                break;
                            case "color":
                                this.currentCustomJsonToken = CustomJsonToken.Color;
                                this.currentColor = Color.white;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "anchor":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                // The anchor defaults to the centre, 0.5 on each axis, so an
                                // anchor object with missing components still centres on those
                                // axes.
                                this.currentVector3 = new Vector3(0.5f, 0.5f, 0.5f);
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "size":
                                this.currentCustomJsonToken = CustomJsonToken.Size;
                                this.currentSize = new IntVector2(0, 0);
                                break;
                            // processingTouch stays true until the touchInfo object closes.
                            // Meanwhile the animations and sounds arrays inside it are filled into
                            // the touch info instead of a node animation.
                            case "touchInfo":
                                this.processingTouch = true;
                                this.currentChild.touchInfo = new SceneData.Touch();
                                break;
                            case "jumpToScene":
                                // Opening a jumpToScene object counts as content, so isEmpty is
                                // cleared even if the object has no fields.
                                this.currentChild.touchInfo.isEmpty = false;
                                this.currentChild.touchInfo.jumpToScene = new SceneData.JumpToScene();
                                break;
                            // This dereferences jumpToScene, so a transition object in this
                            // context must sit inside a jumpToScene that has already opened.
                            case "transition":
                                this.currentChild.touchInfo.jumpToScene.transition = new BaseData.Transition();
                                break;
                            case "openButton":
                                this.currentChild.openButton = new SceneData.AtlasEntry();
                                break;
                            case "closeButton":
                                this.currentChild.closeButton = new SceneData.AtlasEntry();
                                break;
                            case "background":
                                this.currentChild.background = new SceneData.AtlasEntry();
                                break;
                        }
                    }

                    break;
                // A null currentTextBlock means the object is a new block entry;
                // DeserializeStartArray clears it when the blocks array opens, and the end handler
                // clears it after each block closes.
                case "blocks":
                    if (this.currentTextBlock == null)
                    {
                        this.jsonObjectStack.Push("textblock");
                        this.currentTextBlock = new SceneData.TextBlock();
                        this.currentTextBlockDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "color":
                                this.currentCustomJsonToken = CustomJsonToken.Color;
                                this.currentColor = Color.white;
                                break;
                            case "offset":
                                this.currentCustomJsonToken = CustomJsonToken.Vector2;
                                this.currentVector2 = Vector2.zero;
                                break;
                            // The three text block positions share one mode and one holder,
                            // currentTextblockPosition, which is not reset here. The end handler
                            // copies it into the field named by the popped name.
                            case "position10":
                                this.currentCustomJsonToken = CustomJsonToken.TextblockPosition;
                                break;
                            case "position15":
                                this.currentCustomJsonToken = CustomJsonToken.TextblockPosition;
                                break;
                            case "position20":
                                this.currentCustomJsonToken = CustomJsonToken.TextblockPosition;
                                break;
                        }
                    }

                    break;
                // A null holder means a new bezier point. Unlike blocks, the points array has no
                // start-array reset, so the end handler's clearing after each point keeps this
                // test correct.
                case "points":
                    if (this.currentBezierPoint == null)
                    {
                        this.jsonObjectStack.Push("bezier");
                        this.currentBezierPoint = new SceneData.BezierPoints();
                        this.currentBezierPointDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);

                        switch (this.currentProperty)
                        {
                            case "ctrlA":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "ctrlB":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "main":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;
                // Animation entries of a node. Inside touchInfo the animations array holds touch
                // animations, which push nothing here and are completed by the end handler alone.
                case "animations":
                    if (this.processingTouch == false)
                    {
                        if (this.currentAnimation == null)
                        {
                            // The "tbanimation" marker routes the animation's scalars in the typed
                            // handlers. The recorded depth separates the animation's own closing
                            // brace from those of nextSpeech, physics, properties and other nested
                            // objects.
                            this.jsonObjectStack.Push("tbanimation");
                            this.currentAnimation = new SceneData.Animation();
                            this.currentAnimationDepth = reader.Depth;
                        }
                        else
                        {
                            this.jsonObjectStack.Push(this.currentProperty);
                            switch (this.currentProperty)
                            {
                                case "highlightColor":
                                    this.currentCustomJsonToken = CustomJsonToken.Color;
                                    // The highlight color starts from blue, so components not
                                    // given in the file keep blue's values.
                                    this.currentColor = Color.blue;
                                    break;
                                case "nodeRotation":
                                    this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                    this.currentQuaternion = Quaternion.identity;
                                    break;
                                case "nodeAnchor":
                                    this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                    this.currentVector3 = new Vector3(0.5f, 0.5f, 0.5f);
                                    break;
                                case "nextSpeech":
                                    this.currentAnimation.nextSpeech = new SceneData.NextSpeech();
                                    break;
                                case "speechSound":
                                    this.currentAnimation.speechSound = new SceneData.SpeechSound();
                                    break;
                                case "physics":
                                    this.currentAnimation.physics = new SceneData.PhysicObject();
                                    break;
                                case "freeDrag":
                                    this.currentAnimation.freeDrag = new SceneData.FreeDrag();
                                    break;
                                case "scratchInfo":
                                    this.currentAnimation.scratchInfo = new SceneData.Scratch();
                                    break;
                                case "collisionSound":
                                    // This dereferences the animation's physics object, so
                                    // collisionSound must appear inside a physics object that has
                                    // already opened.
                                    this.currentAnimation.physics.collisionSound = new SceneData.BaseSound();
                                    break;
                                case "properties":
                                    // processingProperties marks that keyframe arrays are being
                                    // read. DeserializeEndArray only stores a finished keyframe
                                    // list into this dictionary while the flag is set; the flag is
                                    // cleared when the properties object closes.
                                    this.processingProperties = true;
                                    this.currentAnimation.properties = new Dictionary<string, List<SceneData.Keyframe>>();
                                    break;
                            }
                        }
                    }

                    break;
                // A null holder means a new script entry. The same context serves scripts of a
                // child and scripts of the scene; the end handler picks the owner by whether a
                // child is open.
                case "scripts":
                    if (this.currentScript == null)
                    {
                        this.jsonObjectStack.Push("script");
                        this.currentScript = new SceneData.Script();
                        this.currentScriptDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);

                        // Inside a configuration object every nested object is one configuration
                        // entry. Its property name, already pushed, becomes the dictionary key
                        // when the entry closes.
                        if (this.processingScriptConfiguration)
                        {
                            this.currentScriptConfiguration = new SceneData.ScriptConfiguration();
                        }
                        else if (this.currentProperty == "configuration")
                        {
                            // Opening configuration creates the dictionary and switches on
                            // configuration mode, so the next objects are taken as entries and not
                            // as further script properties.
                            this.currentScript.configuration = new Dictionary<string, SceneData.ScriptConfiguration>();
                            this.processingScriptConfiguration = true;
                        }
                    }

                    break;
                case "variables":
                    // A nested object in a variable entry pushes its own name, so its end does
                    // not finish the variable.
                    if (this.currentVariable == null)
                    {
                        this.jsonObjectStack.Push("variable");
                        this.currentVariable = new BaseData.Variable();
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                    }

                    break;
                // Each object in a keyframe array is one keyframe; objects nested inside it are
                // composite values. The seven named arrays and the Audio: arrays share this logic.
                case "Image":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        // The first keyframe of an array starts from fixed defaults: opacity and
                        // volume 1, position zero, identity rotation, scale one, easeType 0.
                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            // Later keyframes start as a clone of the previous one, so a keyframe
                            // inherits any field it leaves out. For example, if the first keyframe
                            // sets position (2, 3, 0) and the second gives only its index, the
                            // second is stored with position (2, 3, 0). easeType alone is set back
                            // to 0, so an ease is not inherited.
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        // The keyframe depth tells the keyframe's own closing brace from those of
                        // its rotationQ, position or scale objects.
                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        // A nested value of the open keyframe. The pushed name tells the end
                        // handler which keyframe field gets the composite value, and the mode
                        // makes the inherited reader fill it.
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;
                // Same handling as Image: a new keyframe built from defaults or cloned from the
                // previous one, or a composite value of the open keyframe.
                case "Position":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image, for Rotation keyframes.
                case "Rotation":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image, for Scale keyframes.
                case "Scale":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image, for Opacity keyframes.
                case "Opacity":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image, for PathMovement keyframes.
                case "PathMovement":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image, for Speech keyframes.
                case "Speech":

                    if (this.currentKeyFrame == null)
                    {
                        this.jsonObjectStack.Push("keyframe");
                        this.currentKeyFrame = new SceneData.Keyframe();

                        if (this.keyFrameList.Count == 0)
                        {
                            this.currentKeyFrame.easeType = 0;
                            this.currentKeyFrame.opacity = 1.0f;
                            this.currentKeyFrame.position = zeroVector;
                            this.currentKeyFrame.rotationQ = Quaternion.identity;
                            this.currentKeyFrame.scale = oneVector;
                            this.currentKeyFrame.volume = 1.0f;
                        }
                        else
                        {
                            this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            this.currentKeyFrame.easeType = 0;
                        }

                        this.currentKeyFrameDepth = reader.Depth;
                    }
                    else
                    {
                        this.jsonObjectStack.Push(this.currentProperty);
                        switch (this.currentProperty)
                        {
                            case "rotationQ":
                                this.currentCustomJsonToken = CustomJsonToken.Quaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentCustomJsonToken = CustomJsonToken.Vector3;
                                this.currentVector3 = oneVector;
                                break;
                        }
                    }

                    break;

                // Arrays whose name starts with "Audio:" hold keyframes too. Objects in any other
                // array name, such as sceneAnimations or sounds entries, push nothing, and their
                // end handlers add the holder without popping, which keeps the object stack
                // balanced.
                default:
                    if (this.currentJsonArray.StartsWith("Audio:"))
                    {
                        if (this.currentKeyFrame == null)
                        {
                            this.jsonObjectStack.Push("keyframe");
                            this.currentKeyFrame = new SceneData.Keyframe();

                            // An audio keyframe's first entry sets only opacity and volume. A
                            // cloned one keeps the previous easeType, because easeType is not
                            // reset on this path.
                            if (this.keyFrameList.Count == 0)
                            {
                                this.currentKeyFrame.opacity = 1.0f;
                                this.currentKeyFrame.volume = 1.0f;
                            }
                            else
                            {
                                this.currentKeyFrame = (this.keyFrameList[this.keyFrameList.Count - 1]).Clone();
                            }

                            this.currentKeyFrameDepth = reader.Depth;
                        }
                        else
                        {
                            // A nested object in an audio keyframe pushes its name so the end
                            // handler has a matching entry to pop. No mode is set, so its contents
                            // reach the typed handlers under that name.
                            this.jsonObjectStack.Push(this.currentProperty);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Runs when an object closes. It mirrors DeserializeStartObject by switching on the same
        /// array name, pops what the start pushed, and either finishes the current entity by
        /// attaching it to its parent or stores a composite value into the open entity. Returning
        /// the mode to None here makes scalars after the object reach the typed handlers again.
        /// </summary>
        private void DeserializeEndObject(JsonTextReader reader)
        {
            // Stays empty on the paths that have nothing to pop.
            string poppedString = string.Empty;
            switch (this.currentJsonArray)
            {
                // Outside arrays every object pushed its property name on start, so a pop here
                // always has a matching push. The mode is reset before the stored value is used.
                case "":
                    poppedString = this.jsonObjectStack.Pop();
                    this.currentCustomJsonToken = CustomJsonToken.None;

                    switch (poppedString)
                    {
                        case "backgroundColor":
                            this.sceneData.backgroundColor = this.currentColor;
                            this.currentColor = Color.white;
                            break;
                        case "pageBackground":
                            // After the pop, the top of the stack names the parent object, which
                            // decides the transition that receives the color. For example,
                            // navigation holding nextTransition holding pageBackground leaves
                            // "nextTransition" on top, so the color goes to the next transition.
                            string peeked = this.jsonObjectStack.Peek();
                            if (peeked == "previousTransition")
                            {
                                this.sceneData.navigation.previousTransition.pageBackground = this.currentColor;
                            }
                            else if (peeked == "nextTransition")
                            {
                                this.sceneData.navigation.nextTransition.pageBackground = this.currentColor;
                            }
                            else if (peeked == "transition")
                            {
                                this.currentChild.touchInfo.jumpToScene.transition.pageBackground = this.currentColor;
                            }

                            this.currentColor = Color.white;
                            break;
                        case "screenRegion":
                            this.sceneData.screenRegion = this.currentVector2;
                            this.currentVector2 = Vector2.zero;
                            break;
                    }

                    break;
                // Entries of sceneAnimations pushed nothing when they opened, so nothing is
                // popped; the finished entry is added to the list created when the array opened.
                case "sceneAnimations":
                    this.sceneData.sceneAnimations.Add(this.currentSceneAnimation);
                    break;
                // A closing brace in the children context is either the end of the open child or
                // the end of one of its nested objects.
                case "children":
                    poppedString = this.jsonObjectStack.Pop();
                    // Only a brace at the depth recorded when the child opened finishes it. For
                    // example, a child opened at depth 2 keeps its touchInfo object, which closes
                    // at depth 3, as a nested value; the child's own brace at depth 2 completes
                    // the child.
                    if (this.childStack.Count > 0 && reader.Depth == this.childStack.Peek().jsonDepth)
                    {
                        var child = this.childStack.Pop();

                        // If an outer child is still open, the finished child becomes one of its
                        // children and the outer child becomes current again. Otherwise it is a
                        // top-level child of the scene.
                        if (this.childStack.Count > 0)
                        {
                            this.currentChild = this.childStack.Peek();
                            this.currentChild.children.Add(child);
                        }
                        else
                        {
                            this.currentChild = null;
                            this.sceneData.children.Add(child);
                        }

                        // The next object in the same children array is a sibling entry, so it
                        // must start a new child.
                        this.processingChild = false;
                    }
                    else
                    {
                        // A nested object of the open child closed; its popped name selects the
                        // child field that receives the composite value.
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentChild.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentChild.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "anchor":
                                this.currentChild.anchor = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentChild.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "color":
                                this.currentChild.color = this.currentColor;
                                this.currentColor = Color.white;
                                break;
                            case "scrollbarColor":
                                this.currentChild.scrollbarColor = this.currentColor;
                                this.currentColor = Color.white;
                                break;
                            case "size":
                                // currentSize is not reset here; the next size object sets it to
                                // (0, 0) when it opens.
                                this.currentChild.size = this.currentSize;
                                break;
                            case "touchInfo":
                                // Closing touchInfo ends touch mode, so a later animations or
                                // sounds array of this child is read as node animations and node
                                // sounds again.
                                this.processingTouch = false;
                                break;
                        }
                    }

                    break;
                case "animations":
                    // Touch animation entries pushed nothing on start, so nothing is popped; the
                    // holder is added to the list that DeserializeStartArray created on the touch
                    // info.
                    if (this.processingTouch)
                    {
                        this.currentChild.touchInfo.animations.Add(this.currentTouchAnimation);
                    }
                    else
                    {
                        poppedString = this.jsonObjectStack.Pop();
                        // The animation's own closing brace attaches it to the open child and
                        // clears the holder, so the next object in this array starts a new
                        // animation.
                        if (reader.Depth == this.currentAnimationDepth)
                        {
                            this.currentChild.animations.Add(this.currentAnimation);
                            this.currentAnimation = null;
                        }
                        else
                        {
                            this.currentCustomJsonToken = CustomJsonToken.None;
                            switch (poppedString)
                            {

                                case "nodeRotation":
                                    this.currentAnimation.nodeRotation = this.currentQuaternion;
                                    this.currentQuaternion = Quaternion.identity;
                                    break;
                                case "nodeAnchor":
                                    this.currentAnimation.nodeAnchor = this.currentVector3;
                                    this.currentVector3 = zeroVector;
                                    break;
                                case "highlightColor":
                                    this.currentAnimation.highlightColor = this.currentColor;
                                    this.currentColor = Color.white;
                                    break;
                                case "properties":
                                    // Closing properties ends keyframe collection, so keyframe
                                    // arrays are no longer stored into the animation's dictionary.
                                    this.processingProperties = false;
                                    break;
                            }
                        }
                    }

                    break;
                // Sound entries push nothing on start and pop nothing here. Which list receives
                // the holder depends on whether the entry sits inside touchInfo.
                case "sounds":
                    if (this.processingTouch)
                    {
                        this.currentChild.touchInfo.sounds.Add(this.currentTouchSound);
                        // Each entry gets a new holder so the next sound does not overwrite the
                        // one just added.
                        this.currentTouchSound = new SceneData.TouchSound();
                    }
                    else
                    {
                        this.currentAnimation.sounds.Add(this.currentAnimationSound);
                        this.currentAnimationSound = new SceneData.AnimationSound();
                    }

                    break;
                case "blocks":
                    poppedString = this.jsonObjectStack.Pop();
                    // The block's own closing brace attaches the block to the open child's list,
                    // which was created when the blocks array opened.
                    if (reader.Depth == this.currentTextBlockDepth)
                    {
                        this.currentChild.blocks.Add(this.currentTextBlock);
                        this.currentTextBlock = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "color":
                                this.currentTextBlock.color = this.currentColor;
                                // The alpha of a text block color is always stored as 1. For
                                // example, a color read with alpha 0.25 is kept with its red,
                                // green and blue values but alpha 1.
                                this.currentTextBlock.color.a = 1f;
                                this.currentColor = Color.white;
                                break;
                            case "offset":
                                this.currentTextBlock.offset = this.currentVector2;
                                this.currentVector2 = Vector2.zero;
                                break;
                            // The shared position holder goes into the field named by the popped
                            // name, which is one of the three names that set the TextblockPosition
                            // mode on start.
                            case "position10":
                                this.currentTextBlock.position10 = this.currentTextblockPosition;
                                break;
                            case "position15":
                                this.currentTextBlock.position15 = this.currentTextblockPosition;
                                break;
                            case "position20":
                                this.currentTextBlock.position20 = this.currentTextblockPosition;
                                break;
                        }
                    }

                    break;
                case "points":
                    poppedString = this.jsonObjectStack.Pop();
                    // A bezier point is finished by the brace at its recorded depth and added to
                    // the open child's points; closes of ctrlA, ctrlB or main store vectors into
                    // the point instead.
                    if (reader.Depth == this.currentBezierPointDepth)
                    {
                        this.currentChild.points.Add(this.currentBezierPoint);
                        this.currentBezierPoint = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "ctrlA":
                                this.currentBezierPoint.ctrlA = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "ctrlB":
                                this.currentBezierPoint.ctrlB = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "main":
                                this.currentBezierPoint.main = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;
                case "scripts":
                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentScriptDepth)
                    {
                        // A script closing while a child is open belongs to that child; with no
                        // child open it belongs to the scene.
                        if (this.currentChild != null)
                        {
                            this.currentChild.scripts.Add(this.currentScript);
                            this.currentScript = null;
                        }
                        else
                        {
                            this.sceneData.scripts.Add(this.currentScript);
                            this.currentScript = null;
                        }
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        // The configuration object's own close ends configuration mode before the
                        // check below, so the configuration itself is not added as an entry.
                        if (poppedString == "configuration")
                        {
                            this.processingScriptConfiguration = false;
                        }

                        // An entry's close adds it under its property name. For example,
                        // configuration holding an entry named speed with conf_value "3" ends with
                        // configuration["speed"] holding that value. A repeated key makes
                        // Dictionary.Add throw.
                        if (this.processingScriptConfiguration)
                        {
                            this.currentScript.configuration.Add(poppedString, this.currentScriptConfiguration);
                            this.currentScriptConfiguration = null;
                        }
                    }

                    break;
                case "variables":
                    poppedString = this.jsonObjectStack.Pop();
                    // Only the brace that popped the "variable" marker ends a variable.
                    if (poppedString != "variable")
                    {
                        break;
                    }
                    // A variable is owned by the open child, or by the scene when no child is
                    // open; the holder is then cleared so the next object starts a new variable.
                    if (this.currentChild != null)
                    {
                        this.currentChild.variables.Add(this.currentVariable);
                        this.currentVariable = null;
                    }
                    else
                    {
                        this.sceneData.variables.Add(this.currentVariable);
                        this.currentVariable = null;
                    }

                    break;
                case "Image":

                    poppedString = this.jsonObjectStack.Pop();
                    // A finished keyframe is appended to keyFrameList. That list is where the next
                    // keyframe of the same array is cloned from and what DeserializeEndArray
                    // copies into the animation.
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                // The reset value does not reach the next scale object, whose
                                // start sets currentVector3 to one again.
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;
                // Same handling as Image for a Position keyframe or one of its composite values.
                case "Position":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image for a Rotation keyframe or one of its composite values.
                case "Rotation":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image for a Scale keyframe or one of its composite values.
                case "Scale":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image for an Opacity keyframe or one of its composite values.
                case "Opacity":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image for a PathMovement keyframe or one of its composite
                // values.
                case "PathMovement":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                // Same handling as Image for a Speech keyframe or one of its composite values.
                case "Speech":

                    poppedString = this.jsonObjectStack.Pop();
                    if (reader.Depth == this.currentKeyFrameDepth)
                    {
                        this.keyFrameList.Add(this.currentKeyFrame);
                        this.currentKeyFrame = null;
                    }
                    else
                    {
                        this.currentCustomJsonToken = CustomJsonToken.None;
                        switch (poppedString)
                        {
                            case "rotationQ":
                                this.currentKeyFrame.rotationQ = this.currentQuaternion;
                                this.currentQuaternion = Quaternion.identity;
                                break;
                            case "position":
                                this.currentKeyFrame.position = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                            case "scale":
                                this.currentKeyFrame.scale = this.currentVector3;
                                this.currentVector3 = zeroVector;
                                break;
                        }
                    }

                    break;

                default:
                    // Audio keyframes finish like the other keyframes. Any other array name
                    // reaching here pushed nothing on start, so nothing is popped.
                    if (this.currentJsonArray.StartsWith("Audio:"))
                    {
                        poppedString = this.jsonObjectStack.Pop();
                        if (reader.Depth == this.currentKeyFrameDepth)
                        {
                            this.keyFrameList.Add(this.currentKeyFrame);
                            this.currentKeyFrame = null;
                        }
                        else
                        {
                            // A nested object inside an audio keyframe only resets the mode; no
                            // composite value is stored from it.
                            this.currentCustomJsonToken = CustomJsonToken.None;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Runs when an array opens. The array is named by the last property name, and that name
        /// becomes the context for every brace and scalar until the matching close. Some names also
        /// create the list the entries will be added to or reset the holder the entries will fill.
        /// </summary>
        private void DeserializeStartArray()
        {
            // A directly nested array finds the same last property name and is pushed under it
            // too, so both levels share one context.
            this.jsonArrayStack.Push(this.currentProperty);
            switch (this.currentProperty)
            {
                case "sceneAnimations":
                    this.sceneData.sceneAnimations = new List<SceneData.SceneAnimation>();
                    break;
                case "children":
                    // The first object in any children array, including a nested one, must begin a
                    // new child.
                    this.processingChild = false;
                    break;
                case "animations":
                    if (this.processingTouch)
                    {
                        // Inside touchInfo the animations list is created here. Node animations
                        // add to a list on the child that this method does not create.
                        this.currentChild.touchInfo.animations = new List<SceneData.TouchAnimations>();
                    }

                    break;
                case "sounds":
                    if (this.processingTouch)
                    {
                        this.currentChild.touchInfo.sounds = new List<SceneData.TouchSound>();
                    }
                    else
                    {
                        // Outside touchInfo this dereferences the open animation, so a sounds
                        // array there must sit inside an animation entry.
                        this.currentAnimation.sounds = new List<SceneData.AnimationSound>();
                    }

                    break;
                case "blocks":
                    // The blocks list is created on the open child, and the holder is cleared so
                    // the first object is taken as a new block.
                    this.currentChild.blocks = new List<SceneData.TextBlock>();
                    this.currentTextBlock = null;
                    break;
                case "Image":

                    // Each keyframe array starts with an empty list, so its first keyframe gets
                    // the defaults instead of cloning the last keyframe of another property.
                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "Position":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "Rotation":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "Scale":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "Opacity":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "PathMovement":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                case "Speech":

                    this.keyFrameList = new List<SceneData.Keyframe>();
                    this.currentKeyFrame = null;
                    break;

                default:

                    // Audio keyframe arrays are recognised by prefix because their full names
                    // vary; they get the same fresh list as the named arrays.
                    if (this.currentProperty.StartsWith("Audio:"))
                    {
                        this.keyFrameList = new List<SceneData.Keyframe>();
                        this.currentKeyFrame = null;
                    }

                    break;
            }
        }

        /// <summary>
        /// Runs when an array closes. It pops the array's name and, during keyframe collection,
        /// stores the finished list in the animation under that name. Closing a children array sets
        /// processingChild back to true, so any later objects of the outer child are read as its
        /// nested properties.
        /// </summary>
        private void DeserializeEndArray()
        {
            var poppedString = this.jsonArrayStack.Pop();
            // Keyframe arrays closed while processingProperties is false are not stored.
            if (this.processingProperties)
            {
                switch (poppedString)
                {
                    case "Image":

                        // A copy of the list is stored, so clearing keyFrameList afterwards leaves
                        // the stored keyframes untouched. A second array with the same name in one
                        // properties object makes Dictionary.Add throw.
                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "Position":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "Rotation":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "Scale":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "Opacity":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "PathMovement":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    case "Speech":

                        this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                        this.keyFrameList.Clear();
                        break;

                    default:
                        // Audio arrays are stored under their full name, prefix included.
                        if (poppedString.StartsWith("Audio:"))
                        {
                            this.currentAnimation.properties.Add(poppedString, new List<SceneData.Keyframe>(this.keyFrameList));
                            this.keyFrameList.Clear();
                        }

                        break;
                }
            }
            else if (poppedString == "children")
            {
                // The inner children array is done and the outer child is still open, so further
                // objects at this level belong to it rather than starting new children.
                this.processingChild = true;
            }
        }

        /// <summary>
        /// Stores a boolean according to the innermost object name and the current property; names
        /// not listed are ignored.
        /// </summary>
        private void DeserializeBooleans(object obj)
        {
            var value = this.DeserializeToBoolean(obj);
            // The object name chooses the target: the scene root, a transition, the open child,
            // its touch info, the open animation or its physics or scratch objects.
            switch (this.currentJsonObject)
            {
                case "":
                    switch (this.currentProperty)
                    {
                        case "bottomCollisionBorder":
                            this.sceneData.bottomCollisionBorder = value;
                            break;
                        case "topCollisionBorder":
                            this.sceneData.topCollisionBorder = value;
                            break;
                        case "rightCollisionBorder":
                            this.sceneData.rightCollisionBorder = value;
                            break;
                        case "leftCollisionBorder":
                            this.sceneData.leftCollisionBorder = value;
                            break;
                        case "deviceOrientationGravity":
                            this.sceneData.deviceOrientationGravity = value;
                            break;
                        case "is3dScene":
                            this.sceneData.is3dScene = value;
                            break;
                        case "allowReviewPopup":
                            this.sceneData.allowReviewPopup = value;
                            break;
                        case "backgroundIsCover":
                            this.sceneData.backgroundIsCover = value;
                            break;
                    }

                    break;
                case "previousTransition":
                    // Each transition context accepts only useRandomPitch as a boolean.
                    if (this.currentProperty == "useRandomPitch")
                    {
                        this.sceneData.navigation.previousTransition.useRandomPitch = value;
                    }

                    break;
                case "nextTransition":
                    if (this.currentProperty == "useRandomPitch")
                    {
                        this.sceneData.navigation.nextTransition.useRandomPitch = value;
                    }

                    break;
                case "transition":
                    if (this.currentProperty == "useRandomPitch")
                    {
                        this.currentChild.touchInfo.jumpToScene.transition.useRandomPitch = value;
                    }

                    break;
                // Booleans written directly on the open child entry.
                case "child":
                    switch (this.currentProperty)
                    {
                        case "fontScaling":
                            this.currentChild.fontScaling = value;
                            break;
                        case "closed":
                            this.currentChild.closed = value;
                            break;
                        case "arClip":
                            this.currentChild.arClip = value;
                            break;
                        case "arRotationClamp":
                            this.currentChild.arRotationClamp = value;
                            break;
                        case "showHint":
                            this.currentChild.showHint = value;
                            break;
                        case "showHintAtAnchor":
                            this.currentChild.showHintAtAnchor = value;
                            break;
                        case "responsivePosition":
                            this.currentChild.responsivePosition = value;
                            break;
                        case "isTouchable":
                            this.currentChild.isTouchable = value;
                            break;
                        case "runtimeActive":
                            this.currentChild.runtimeActive = value;
                            break;
                    }

                    break;
                case "touchInfo":
                    switch (this.currentProperty)
                    {
                        // Only some touch fields clear isEmpty: resumeFromZeroAtEnd and startAR do
                        // here, while useParentalGate and puzzleFadeOnFinish leave it as it was.
                        case "resumeFromZeroAtEnd":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.resumeFromZeroAtEnd = value;
                            break;
                        case "startAR":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.startAR = value;
                            break;
                        case "puzzleFadeOnFinish":
                            // The game data is created the first time any puzzle field arrives, so
                            // the puzzle fields can appear in any order.
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.game.puzzleFadeOnFinish = value;
                            break;
                        case "useParentalGate":
                            this.currentChild.touchInfo.useParentalGate = value;
                            break;
                        case "showHintAtAnchor":
                            // showHintAtAnchor read inside touchInfo is written to the child
                            // itself, the same field the child context sets.
                            this.currentChild.showHintAtAnchor = value;
                            break;
                    }

                    break;
                // Booleans of the open node animation, matched by the "tbanimation" marker.
                case "tbanimation":
                    switch (this.currentProperty)
                    {
                        case "pingPong":
                            this.currentAnimation.pingPong = value;
                            break;
                        case "draggable":
                            this.currentAnimation.draggable = value;
                            break;
                        case "startFromDefault":
                            this.currentAnimation.startFromDefault = value;
                            break;
                        case "orientAlongPath":
                            this.currentAnimation.orientAlongPath = value;
                            break;
                        case "orientAlongPathFlipXAtEnd":
                            this.currentAnimation.orientAlongPathFlipXAtEnd = value;
                            break;
                        case "orientAlongPathFlipYAtEnd":
                            this.currentAnimation.orientAlongPathFlipYAtEnd = value;
                            break;
                        case "orientAlongPathFlipZAtEnd":
                            this.currentAnimation.orientAlongPathFlipZAtEnd = value;
                            break;
                    }

                    break;
                case "physics":
                    if (this.currentProperty == "fixedRotation")
                    {
                        this.currentAnimation.physics.fixedRotation = value;
                    }

                    break;
                case "scratchInfo":
                    if (this.currentProperty == "ignoreTouchesAfterCompleted")
                    {
                        this.currentAnimation.scratchInfo.ignoreTouchesAfterCompleted = value;
                    }

                    break;
            }
        }

        /// <summary>
        /// Stores an integer according to the innermost object name and the current property. Some
        /// properties are declared as floats even when the file writes them without a decimal
        /// point, and those are also passed to the float handler.
        /// </summary>
        private void DeserializeIntegers(object obj)
        {
            var value = this.DeserializeToInteger(obj);

            // A whole number for a float property, such as volume written as 1, reaches
            // DeserializeFloats as 1.0. The integer switch below still runs afterwards, but none
            // of its property names is in the float list.
            if (this.ShouldBeFloat())
            {
                this.DeserializeFloats(value);
            }

            switch (this.currentJsonObject)
            {
                case "previousTransition":
                    if (this.currentProperty == "type")
                    {
                        this.sceneData.navigation.previousTransition.type = value;
                    }
                    else if (this.currentProperty == "direction")
                    {
                        this.sceneData.navigation.previousTransition.direction = value;
                    }

                    break;
                case "nextTransition":
                    if (this.currentProperty == "type")
                    {
                        this.sceneData.navigation.nextTransition.type = value;
                    }
                    else if (this.currentProperty == "direction")
                    {
                        this.sceneData.navigation.nextTransition.direction = value;
                    }

                    break;
                case "transition":
                    if (this.currentProperty == "type")
                    {
                        this.currentChild.touchInfo.jumpToScene.transition.type = value;
                    }
                    else if (this.currentProperty == "direction")
                    {
                        this.currentChild.touchInfo.jumpToScene.transition.direction = value;
                    }

                    break;
                case "child":
                    switch (this.currentProperty)
                    {
                        case "localOrder":
                            this.currentChild.localOrder = value;
                            break;
                        case "scrollbarSize":
                            this.currentChild.scrollbarSize = value;
                            break;
                        case "arRotationMode":
                            this.currentChild.arRotationMode = value;
                            break;
                    }

                    break;
                case "touchInfo":
                    switch (this.currentProperty)
                    {
                        case "mode":
                            // Each of these touch fields counts as content, so isEmpty is cleared
                            // along with the value.
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.mode = value;
                            break;
                        case "soundMode":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.soundMode = value;
                            break;
                        case "startGame":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.startGame = value;
                            break;
                        case "uiAction":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.uiAction = value;
                            break;
                    }

                    break;
                case "tbanimation":
                    if (this.currentProperty == "totalFrames")
                    {
                        this.currentAnimation.totalFrames = value;
                    }

                    break;
                case "physics":
                    switch (this.currentProperty)
                    {
                        case "bodyType":
                            this.currentAnimation.physics.bodyType = value;
                            break;
                        case "collisionGroup":
                            this.currentAnimation.physics.collisionGroup = value;
                            break;
                        case "shapeType":
                            this.currentAnimation.physics.shapeType = value;
                            break;
                    }

                    break;
                case "freeDrag":
                    switch (this.currentProperty)
                    {
                        // The free drag shape follows the last field read: up, down, right or left
                        // select shape 0 and radius selects shape 1. For example, a freeDrag
                        // object with only radius 40 ends with shape 1 and radius 40.
                        case "up":
                            this.currentAnimation.freeDrag.shapeType = 0;
                            this.currentAnimation.freeDrag.up = value;
                            break;
                        case "down":
                            this.currentAnimation.freeDrag.shapeType = 0;
                            this.currentAnimation.freeDrag.down = value;
                            break;
                        case "right":
                            this.currentAnimation.freeDrag.shapeType = 0;
                            this.currentAnimation.freeDrag.right = value;
                            break;
                        case "left":
                            this.currentAnimation.freeDrag.shapeType = 0;
                            this.currentAnimation.freeDrag.left = value;
                            break;
                        case "radius":
                            this.currentAnimation.freeDrag.shapeType = 1;
                            this.currentAnimation.freeDrag.radius = value;
                            break;
                    }

                    break;
                case "keyframe":
                    // A keyframe's easeType given in the file replaces the 0 set when the keyframe
                    // opened; index is stored as read.
                    if (this.currentProperty == "index")
                    {
                        this.currentKeyFrame.index = value;
                    }
                    else if (this.currentProperty == "easeType")
                    {
                        this.currentKeyFrame.easeType = value;
                    }

                    break;
                case "variable":
                    // A variable's type is the only integer it takes; its name, value and uuid
                    // arrive as strings.
                    if (this.currentProperty == "type")
                    {
                        this.currentVariable.type = value;
                    }

                    break;
            }
        }

        /// <summary>
        /// Stores a string through two independent switches: first by the innermost object name,
        /// then by the innermost array name. The second switch serves entries that pushed no object
        /// name, such as sceneAnimations and sounds entries, and tag strings.
        /// </summary>
        private void DeserializeStrings(object obj)
        {
            var value = this.DeserializeToString(obj);
            // Only a string property named backgroundImage is taken at the top level.
            switch (this.currentJsonObject)
            {
                case "":
                    if (this.currentProperty == "backgroundImage")
                    {
                        this.sceneData.backgroundImage = value;
                    }

                    break;
                case "ambientSound":
                    if (this.currentProperty == "fileName")
                    {
                        this.sceneData.ambientSound.fileName = value;
                    }

                    break;
                case "previousTransition":
                    if (this.currentProperty == "sound")
                    {
                        this.sceneData.navigation.previousTransition.sound = value;
                    }

                    break;
                case "nextTransition":
                    if (this.currentProperty == "sound")
                    {
                        this.sceneData.navigation.nextTransition.sound = value;
                    }

                    break;
                case "transition":
                    if (this.currentProperty == "sound")
                    {
                        this.currentChild.touchInfo.jumpToScene.transition.sound = value;
                    }

                    break;
                case "nextNavigationButton":
                    if (this.currentProperty == "atlas")
                    {
                        this.sceneData.navigation.nextNavigationButton.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.sceneData.navigation.nextNavigationButton.frameName = value;
                    }

                    break;
                case "previousNavigationButton":
                    if (this.currentProperty == "atlas")
                    {
                        this.sceneData.navigation.previousNavigationButton.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.sceneData.navigation.previousNavigationButton.frameName = value;
                    }

                    break;
                case "menuNavigationButton":
                    if (this.currentProperty == "atlas")
                    {
                        this.sceneData.navigation.menuNavigationButton.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.sceneData.navigation.menuNavigationButton.frameName = value;
                    }

                    break;
                case "child":
                    switch (this.currentProperty)
                    {
                        case "frameName":
                            this.currentChild.frameName = value;
                            break;
                        case "atlas":
                            this.currentChild.atlas = value;
                            break;
                        case "name":
                            this.currentChild.name = value;
                            break;
                        case "nodeType":
                            this.currentChild.nodeType = value;
                            break;
                        case "movieName":
                            this.currentChild.movieName = value;
                            break;
                    }

                    break;
                case "touchInfo":
                    switch (this.currentProperty)
                    {
                        // openLink clears isEmpty when the link string is stored.
                        case "openLink":
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.openLink = value;
                            break;
                        case "puzzleEasy":
                            // puzzleEasy, puzzleHard, puzzleClick and puzzleFinish create game
                            // data if needed but leave isEmpty and the game type unchanged.
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.game.puzzleEasy = value;
                            break;
                        case "puzzleMedium":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            // puzzleMedium is the puzzle field that marks the touch as non-empty
                            // and sets the game type to puzzle.
                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.game.puzzleMedium = value;
                            this.currentChild.touchInfo.game.gameType = GameType.Puzzle;
                            break;
                        case "puzzleHard":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.game.puzzleHard = value;
                            break;
                        case "puzzleClick":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.game.puzzleClick = value;
                            break;
                        case "puzzleFinish":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.game.puzzleFinish = value;
                            break;
                        // The string's content is not read here; the presence of startMemory or
                        // startDoodle sets the game type and marks the touch as non-empty.
                        case "startMemory":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.game.gameType = GameType.Memory;
                            break;
                        case "startDoodle":
                            if (this.currentChild.touchInfo.game == null)
                            {
                                this.currentChild.touchInfo.game = new GameData();
                            }

                            this.currentChild.touchInfo.isEmpty = false;
                            this.currentChild.touchInfo.game.gameType = GameType.Doodle;
                            break;
                    }

                    break;
                case "jumpToScene":
                    if (this.currentProperty == "scene")
                    {
                        this.currentChild.touchInfo.jumpToScene.scene = value;
                    }

                    break;
                case "openButton":
                    if (this.currentProperty == "atlas")
                    {
                        this.currentChild.openButton.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.currentChild.openButton.frameName = value;
                    }

                    break;
                case "closeButton":
                    if (this.currentProperty == "atlas")
                    {
                        this.currentChild.closeButton.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.currentChild.closeButton.frameName = value;
                    }

                    break;
                case "background":
                    if (this.currentProperty == "atlas")
                    {
                        this.currentChild.background.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.currentChild.background.frameName = value;
                    }

                    break;
                case "textblock":
                    if (this.currentProperty == "atlas")
                    {
                        this.currentTextBlock.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.currentTextBlock.frameName = value;
                    }

                    break;
                case "tbanimation":
                    if (this.currentProperty == "name")
                    {
                        this.currentAnimation.name = value;
                    }
                    else if (this.currentProperty == "path")
                    {
                        this.currentAnimation.path = value;
                    }

                    break;
                case "nextSpeech":
                    if (this.currentProperty == "nodeName")
                    {
                        this.currentAnimation.nextSpeech.nodeName = value;
                    }
                    else if (this.currentProperty == "animName")
                    {
                        this.currentAnimation.nextSpeech.animName = value;
                    }

                    break;
                case "speechSound":
                    if (this.currentProperty == "fileName")
                    {
                        this.currentAnimation.speechSound.fileName = value;
                    }

                    break;
                case "collisionSound":
                    if (this.currentProperty == "fileName")
                    {
                        this.currentAnimation.physics.collisionSound.fileName = value;
                    }

                    break;
                // Atlas and frame name of the open keyframe. A cloned keyframe keeps the previous
                // frame unless these are given again.
                case "keyframe":
                    if (this.currentProperty == "atlas")
                    {
                        this.currentKeyFrame.atlas = value;
                    }
                    else if (this.currentProperty == "frameName")
                    {
                        this.currentKeyFrame.frameName = value;
                    }

                    break;
                case "script":
                    if (this.currentProperty == "path")
                    {
                        this.currentScript.path = value;
                    }

                    break;
                case "variable":
                    switch (this.currentProperty)
                    {
                        case "name":
                            this.currentVariable.name = value;
                            break;
                        case "value":
                            this.currentVariable.value = value;
                            break;
                        case "uuid":
                            this.currentVariable.uuid = value;
                            break;
                    }

                    break;
                default:
                    // Inside a configuration entry the object name is the entry's key, which none
                    // of the cases above lists, so the conf_ fields are picked up here. An entry
                    // named like one of the objects matched above would be routed there instead.
                    if (this.processingScriptConfiguration)
                    {
                        switch (this.currentProperty)
                        {
                            case "conf_variable_name_uuid":
                                this.currentScriptConfiguration.conf_variable_name_uuid = value;
                                break;
                            case "conf_variable_name":
                                this.currentScriptConfiguration.conf_variable_name = value;
                                break;
                            case "conf_tagName_uuid":
                                this.currentScriptConfiguration.conf_tagName_uuid = value;
                                break;
                            case "conf_tagName":
                                this.currentScriptConfiguration.conf_tagName = value;
                                break;
                            case "conf_value":
                                this.currentScriptConfiguration.conf_value = value;
                                break;
                        }
                    }

                    break;
            }

            // Runs after the object switch for every string, so a value can be stored by both when
            // the object name and the array name both match.
            switch (this.currentJsonArray)
            {
                // Scene animation entries push no name, so their fields are matched by the array
                // name alone.
                case "sceneAnimations":
                    switch (this.currentProperty)
                    {
                        case "nodeName":
                            this.currentSceneAnimation.nodeName = value;
                            break;
                        case "animName":
                            this.currentSceneAnimation.animName = value;
                            break;
                    }

                    break;
                case "animations":
                    // Inside touchInfo, string fields of a touch animation entry; outside it, the
                    // open animation collects tag strings when the object name is tags.
                    if (this.processingTouch)
                    {
                        switch (this.currentProperty)
                        {
                            case "nodeName":
                                this.currentTouchAnimation.nodeName = value;
                                break;
                            case "animName":
                                this.currentTouchAnimation.animName = value;
                                break;
                        }
                    }
                    else if (this.currentJsonObject == "tags")
                    {
                        this.currentAnimation.tags.Add(value);
                    }

                    break;
                case "sounds":
                    // fileName goes to the touch sound or the animation sound holder, depending on
                    // whether the entry sits inside touchInfo.
                    if (this.processingTouch)
                    {
                        if (this.currentProperty == "fileName")
                        {
                            this.currentTouchSound.fileName = value;
                        }
                    }
                    else
                    {
                        if (this.currentProperty == "fileName")
                        {
                            this.currentAnimationSound.fileName = value;
                        }
                    }

                    break;
                case "children":
                    // A child collects tag strings while the array context is children and the
                    // object name is tags.
                    if (this.currentJsonObject == "tags")
                    {
                        this.currentChild.tags.Add(value);
                    }

                    break;
            }
        }

        /// <summary>
        /// Converts the raw token value with the inherited converter and hands it to the float
        /// handler, which DeserializeIntegers also calls for whole-numbered float properties.
        /// </summary>
        private void DeserializeFloats(object obj)
        {
            var value = this.DeserializeToFloat(obj);
            this.DeserializeFloats(value);
        }

        /// <summary>
        /// Stores a float through two switches: by the innermost object name, then by the innermost
        /// array name for sound entries, which push no object name.
        /// </summary>
        private void DeserializeFloats(float floaty)
        {
            // The object name chooses the target: the scene root, a transition, the ambient sound,
            // the open child, jumpToScene, or the open animation, text block, bezier point or
            // keyframe.
            switch (this.currentJsonObject)
            {
                case "":
                    if (this.currentProperty == "gravityForce")
                    {
                        this.sceneData.gravityForce = floaty;
                    }

                    break;
                case "previousTransition":
                    if (this.currentProperty == "time")
                    {
                        this.sceneData.navigation.previousTransition.time = floaty;
                    }

                    break;
                case "nextTransition":
                    if (this.currentProperty == "time")
                    {
                        this.sceneData.navigation.nextTransition.time = floaty;
                    }

                    break;
                case "transition":
                    if (this.currentProperty == "time")
                    {
                        this.currentChild.touchInfo.jumpToScene.transition.time = floaty;
                    }

                    break;
                case "ambientSound":
                    if (this.currentProperty == "volume")
                    {
                        this.sceneData.ambientSound.volume = floaty;
                    }

                    break;
                case "child":
                    switch (this.currentProperty)
                    {
                        case "heightUnit":
                            this.currentChild.heightUnit = floaty;
                            break;
                        case "sceneMovementUnit":
                            this.currentChild.sceneMovementUnit = floaty;
                            break;
                        case "textFillW":
                            this.currentChild.textFillW = floaty;
                            break;
                        case "textFillH":
                            this.currentChild.textFillH = floaty;
                            break;
                        case "arRotationMin":
                            this.currentChild.arRotationMin = floaty;
                            break;
                        case "arRotationMax":
                            this.currentChild.arRotationMax = floaty;
                            break;
                        case "textHeight10":
                            this.currentChild.textHeight10 = floaty;
                            break;
                        case "textHeight15":
                            this.currentChild.textHeight15 = floaty;
                            break;
                        case "textHeight20":
                            this.currentChild.textHeight20 = floaty;
                            break;
                    }

                    break;
                case "jumpToScene":
                    if (this.currentProperty == "delay")
                    {
                        this.currentChild.touchInfo.jumpToScene.delay = floaty;
                    }

                    break;
                case "scratchInfo":
                    if (this.currentProperty == "brushSize")
                    {
                        this.currentAnimation.scratchInfo.brushSize = floaty;
                    }
                    else if (this.currentProperty == "completeUnit")
                    {
                        this.currentAnimation.scratchInfo.completeUnit = floaty;
                    }

                    break;
                case "textblock":
                    if (this.currentProperty == "rotation")
                    {
                        this.currentTextBlock.rotation = floaty;
                    }

                    break;
                case "bezier":
                    if (this.currentProperty == "angle")
                    {
                        this.currentBezierPoint.angle = floaty;
                    }

                    break;
                case "speechSound":
                    switch (this.currentProperty)
                    {
                        case "volume":
                            this.currentAnimation.speechSound.volume = floaty;
                            break;
                        case "endTime":
                            this.currentAnimation.speechSound.endTime = floaty;
                            break;
                        case "startTime":
                            this.currentAnimation.speechSound.startTime = floaty;
                            break;
                    }

                    break;
                case "tbanimation":
                    switch (this.currentProperty)
                    {
                        case "delay":
                            this.currentAnimation.delay = floaty;
                            break;
                        case "delaySteps":
                            this.currentAnimation.delaySteps = floaty;
                            break;
                        case "repetitions":
                            this.currentAnimation.repetitions = floaty;
                            break;
                        case "repetitionTime":
                            this.currentAnimation.repetitionTime = floaty;
                            break;
                        case "volume":
                            this.currentAnimation.volume = floaty;
                            break;
                    }

                    break;
                case "physics":
                    switch (this.currentProperty)
                    {
                        case "density":
                            this.currentAnimation.physics.density = floaty;
                            break;
                        case "friction":
                            this.currentAnimation.physics.friction = floaty;
                            break;
                        case "gravityScale":
                            this.currentAnimation.physics.gravityScale = floaty;
                            break;
                        case "heightUnits":
                            this.currentAnimation.physics.heightUnits = floaty;
                            break;
                        case "radiusUnits":
                            this.currentAnimation.physics.radiusUnits = floaty;
                            break;
                        case "restitution":
                            this.currentAnimation.physics.restitution = floaty;
                            break;
                        case "widthUnits":
                            this.currentAnimation.physics.widthUnits = floaty;
                            break;
                    }

                    break;
                case "freeDrag":
                    switch (this.currentProperty)
                    {
                        case "minPitch":
                            this.currentAnimation.freeDrag.minPitch = floaty;
                            break;
                        case "maxPitch":
                            this.currentAnimation.freeDrag.maxPitch = floaty;
                            break;
                    }

                    break;
                case "keyframe":
                    // opacity and volume of the open keyframe. Values given here replace the ones
                    // inherited by cloning or set as first-keyframe defaults.
                    if (this.currentProperty == "opacity")
                    {
                        this.currentKeyFrame.opacity = floaty;
                    }
                    else if (this.currentProperty == "volume")
                    {
                        this.currentKeyFrame.volume = floaty;
                    }

                    break;
            }

            // Sound entries sit inside the sounds array without a name of their own, so their
            // floats are matched by the array name.
            switch (this.currentJsonArray)
            {
                case "sounds":
                    if (this.processingTouch)
                    {
                        switch (this.currentProperty)
                        {
                            case "loops":
                                this.currentTouchSound.loops = floaty;
                                break;
                            case "delay":
                                this.currentTouchSound.delay = floaty;
                                break;
                            // delaySteps in a touch sound is accepted and left unstored.
                            case "delaySteps":
                                break;
                            case "endTime":
                                this.currentTouchSound.endTime = floaty;
                                break;
                            case "startTime":
                                this.currentTouchSound.startTime = floaty;
                                break;
                            case "volume":
                                this.currentTouchSound.volume = floaty;
                                break;
                        }
                    }
                    else
                    {
                        switch (this.currentProperty)
                        {
                            // Animation sounds take loopDelay, endTime and startTime; other float
                            // names in an animation sound are not stored by this switch.
                            case "loopDelay":
                                this.currentAnimationSound.loopDelay = floaty;
                                break;
                            case "endTime":
                                this.currentAnimationSound.endTime = floaty;
                                break;
                            case "startTime":
                                this.currentAnimationSound.startTime = floaty;
                                break;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Tells whether the current property holds a float even when the file writes it as a whole
        /// number. DeserializeIntegers asks this before storing the value as an integer.
        /// </summary>
        private bool ShouldBeFloat()
        {
            // The length check rejects names that cannot be in the list before the string
            // comparisons: the shortest listed name, time, has 4 characters and the longest,
            // sceneMovementUnit, has 17.
            if (this.currentProperty.Length < 4 || this.currentProperty.Length > 17)
            {
                return false;
            }

            // These names match the float fields that DeserializeFloats stores. A name added there
            // that may arrive as a whole number must also be added here, and kept within the
            // length bounds above.
            switch (this.currentProperty)
            {
                case "gravityForce":
                case "angle":
                case "time":
                case "heightUnit":
                case "sceneMovementUnit":
                case "textFillW":
                case "textFillH":
                case "textHeight10":
                case "textHeight15":
                case "textHeight20":
                case "arRotationMin":
                case "arRotationMax":
                case "loops":
                case "delay":
                case "delaySteps":
                case "loopDelay":
                case "endTime":
                case "startTime":
                case "volume":
                case "brushSize":
                case "completeUnit":
                case "rotation":
                case "repetitions":
                case "repetitionTime":
                case "density":
                case "friction":
                case "gravityScale":
                case "heightUnits":
                case "radiusUnits":
                case "restitution":
                case "widthUnits":
                case "opacity":
                case "maxPitch":
                case "minPitch":
                    return true;
            }

            return false;
        }
    }
}
