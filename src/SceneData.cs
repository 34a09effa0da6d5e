/*
 * Data model for one scene: background image or colour, a tree of Child nodes, scene-level
 * animations, an ambient sound, scripts, variables, physics borders and gravity, and the
 * navigation and menu button images. Each Child carries its transform, animations and touch info
 * alongside fields for text blocks, Bezier points, buttons, scratch, AR rotation and a movie, all
 * in one class. Animations hold keyframe lists per property name with sounds, speech and physics
 * or drag extras, and Touch links a tap to animations, sounds, a scene jump, a link, AR start or a
 * game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
    public class SceneData : BaseData
    {
        /// <summary>
        /// One scene node; children nest to any depth through the children list.
        /// </summary>
        public class Child
        {
            public int jsonDepth = 0;
            public string frameName;
            public string atlas;
            public string name;
            public Quaternion rotationQ = Quaternion.identity;
            public Vector3 position = Vector3.zero;
            public Vector3 anchor = new Vector3(0.5f, 0.5f, 0.5f);
            public Vector3 scale = Vector3.one;
            public Color color = Color.white;
            public IntVector2 size;
            public string nodeType;
            public int localOrder;
            public bool isTouchable;
            public bool showHintAtAnchor;
            public bool responsivePosition;
            public Touch touchInfo;
            /// <summary>
            /// children, animations, points, scripts, variables and tags start as empty lists so
            /// leaves need no null checks; blocks is the one list left null.
            /// </summary>
            public List<Child> children = new List<Child>();
            public List<Animation> animations = new List<Animation>();
            /// <summary>
            /// runtimeActive and showHint default to true, so a node is active and hinted unless
            /// the data turns that off.
            /// </summary>
            public bool runtimeActive = true;
            public bool showHint = true;

            //text elements
            public List<TextBlock> blocks;
            public int scrollbarSize;
            public Color scrollbarColor = Color.black;
            public bool fontScaling = false;
            /// <summary>
            /// Text sizing defaults are heightUnit 0.2 and both fill factors 1.0, while
            /// textHeight10, textHeight15 and textHeight20 start at 0.
            /// </summary>
            public float heightUnit = 0.2f;
            public float textFillW = 1.0f;
            public float textFillH = 1.0f;
            public float textHeight10;
            public float textHeight15;
            public float textHeight20;
            //for movement speeds and acceleration
            public float sceneMovementUnit = 0;
            /// <summary>
            /// Bezier points for this node, each a main point with two handles and an angle.
            /// </summary>
            public List<BezierPoints> points = new List<BezierPoints>();
            public AtlasEntry openButton;
            public AtlasEntry closeButton;
            public AtlasEntry background;
            public bool closed = false;
            public bool arClip;
            public int arRotationMode;
            public bool arRotationClamp;
            public float arRotationMin;
            public float arRotationMax;
            public string movieName;
            public List<Script> scripts = new List<Script>();
            public List<Variable> variables = new List<Variable>();
            public List<string> tags = new List<string>();
        }

        /// <summary>
        /// A value type: copies taken from a list are independent, so a changed copy must be
        /// written back to change the list.
        /// </summary>
        public struct SceneAnimation
        {
            public string nodeName;
            public string animName;
        }

        /// <summary>
        /// One animation of a node: keyframe lists keyed by property name, timing, sounds and
        /// optional speech, physics, drag and scratch data; the reference fields among these stay
        /// null unless the data supplies them.
        /// </summary>
        public class Animation
        {
            public string name;
            public float repetitions = 0;
            public float repetitionTime = 0;
            public float delay = 0;
            /// <summary>
            /// delaySteps starts at -1 while repetitions, repetitionTime and delay start at 0, so
            /// an unset delaySteps is distinguishable from an explicit 0.
            /// </summary>
            public float delaySteps = -1;
            public int totalFrames;
            public bool pingPong;
            public bool draggable;
            public bool startFromDefault = false;
            public bool controlMovie = false;

            /// <summary>
            /// Maps a property name to its keyframes; null until assigned.
            /// </summary>
            public Dictionary<string, List<Keyframe>> properties;
            public List<AnimationSound> sounds;
            public SpeechSound speechSound;
            public NextSpeech nextSpeech;
            public PhysicObject physics;
            public FreeDrag freeDrag;
            public Scratch scratchInfo;

            public Quaternion nodeRotation;
            public Vector3 nodeAnchor = new Vector3(0.5f, 0.5f, 0.5f);
            public Color highlightColor = Color.blue;
            public bool orientAlongPath;
            public bool orientAlongPathFlipXAtEnd;
            public bool orientAlongPathFlipYAtEnd;
            public bool orientAlongPathFlipZAtEnd;
            public string path;
            /// <summary>
            /// Animation volume defaults to 0, while Keyframe and BaseSound volumes default to 1.
            /// </summary>
            public float volume = 0;
            public List<string> tags = new List<string>();
        }

        /// <summary>
        /// One keyframe: an integer index and ease type, a sprite frame and atlas, a transform,
        /// opacity and volume, defaulting to an identity transform, full opacity and full volume.
        /// </summary>
        public class Keyframe
        {
            public int index = 0;
            public int easeType = 0;
            public string frameName;
            public string atlas;
            public Vector3 position = Vector3.zero;
            public Quaternion rotationQ = Quaternion.identity;
            public Vector3 scale = Vector3.one;
            public float opacity = 1;
            public float volume = 1;


            /// <summary>
            /// Builds a member-wise copy: Vector3 and Quaternion are structs and are copied by
            /// value, and strings are immutable, so the clone shares nothing mutable with the
            /// source. A field added to Keyframe must be added here too, or clones will carry its
            /// default.
            /// </summary>
            public Keyframe Clone()
            {
                return new Keyframe
                {
                    index = index,
                    easeType = easeType,
                    frameName = frameName,
                    atlas = atlas,
                    position = position,
                    rotationQ = rotationQ,
                    scale = scale,
                    opacity = opacity,
                    volume = volume
                };
            }
        }

        /// <summary>
        /// Tap behaviour for a node. isEmpty starts true, and mode, soundMode and startGame start
        /// at -1, a value no list index takes.
        /// </summary>
        public class Touch
        {
            public bool resumeFromZeroAtEnd = false;
            public JumpToScene jumpToScene;
            public string openLink;
            public bool startAR;
            public bool isEmpty = true;
            public int mode = -1;
            public int soundMode = -1;

            public BaseData.Transition openGameTransition { get; set; }
            public BaseData.Transition closeGameTransition { get; set; }

            public int startGame = -1;
            public GameData game;
            public bool useParentalGate = false;
            public int uiAction = 0;

            //the animations that should perform
            public List<TouchAnimations> animations = new List<TouchAnimations>();

            //sound that should be played
            public List<TouchSound> sounds = new List<TouchSound>();

        }

        /// <summary>
        /// Same shape as SceneAnimation but a distinct struct, so the two are not interchangeable.
        /// </summary>
        public struct TouchAnimations
        {
            public string nodeName;
            public string animName;
        }

        public class JumpToScene
        {
            public string scene;
            //delay in seconds
            public float delay = 0;
            public BaseData.Transition transition;

        }

        public class NextSpeech
        {
            public string nodeName;
            public string animName;

        }

        /// <summary>
        /// Base for every sound: a file name and a volume of 1; AmbientSound adds nothing, and the
        /// other subclasses add start, end, loop and delay times that all default to 0.
        /// </summary>
        public class BaseSound
        {
            //file reference name
            public string fileName;
            public float volume = 1;
        }

        public class AmbientSound : BaseSound
        {

        }

        public class SpeechSound : BaseSound
        {
            public float endTime;
            public float startTime;
        }

        public class AnimationSound : BaseSound
        {
            public float loopDelay;
            public float endTime = 0;
            public float startTime = 0;
        }

        public class TouchSound : BaseSound
        {
            public float loops = 0;
            public float delay = 0;
            public float endTime = 0;
            public float startTime = 0;
        }

        /// <summary>
        /// Marked Serializable for Unity; it holds position10, position15 and position20, an
        /// offset, rotation 0 and a black colour.
        /// </summary>
        [System.Serializable]
        public class TextBlock
        {
            public TextblockPosition position10;
            public TextblockPosition position15;
            public TextblockPosition position20;
            public string frameName;
            public string atlas;
            public Vector2 offset;
            public float rotation = 0;
            public Color color = Color.black;
        }

        public class AtlasEntry
        {
            public string frameName;
            public string atlas;
        }

        //scratch off scene nodes
        public class Scratch
        {
            public float completeUnit = 0;
            public float brushSize = 0;
            public bool ignoreTouchesAfterCompleted = true;
        }

        //physics objects
        public class PhysicObject
        {
            /// <summary>
            /// bodyType, shapeType and collisionGroup are stored as plain integers with no enum
            /// attached.
            /// </summary>
            public int bodyType = 0;
            public int shapeType;
            public float density = 0;
            public float gravityScale = 0;
            public bool fixedRotation;
            public int collisionGroup = 0;
            public float friction;
            public float restitution;
            public float widthUnits;
            public float heightUnits;
            public float radiusUnits;
            public BaseSound collisionSound;
        }

        //freedrag objects
        public class FreeDrag
        {
            public int shapeType;
            public int down = 0;
            public int up = 0;
            public int right = 0;
            public int left = 0;
            public int radius = 0;
            public float minPitch = 0;
            public float maxPitch = 0;
        }

        /// <summary>
        /// Transitions and button images for navigation, menus, the audio recorder, AR, hints,
        /// sound and speech, mostly as On/Off pairs; every entry is null until the data assigns it.
        /// </summary>
        public class SceneUI
        {
            public BaseData.Transition previousTransition;
            public BaseData.Transition nextTransition;

            public AtlasEntry nextNavigationButton;

            public AtlasEntry previousNavigationButton;

            public AtlasEntry menuNavigationButton;

            public AtlasEntry audioRecorderBackground;

            public AtlasEntry audioRecorderClose;

            public AtlasEntry mainMenuBackground;

            public AtlasEntry subMenuBackground;

            public AtlasEntry buttonAROn;

            public AtlasEntry buttonAROff;

            public AtlasEntry buttonAudioRecorderNavbar;

            public AtlasEntry buttonAudioRecorderAudioPlay;

            public AtlasEntry buttonAudioRecorderAudioStop;

            public AtlasEntry buttonAudioRecorderDelete;

            public AtlasEntry buttonAudioRecorderRecordOn;

            public AtlasEntry buttonAudioRecorderRecordOff;

            public AtlasEntry buttonAutoFocus;

            public AtlasEntry buttonCloseReader;

            public AtlasEntry buttonHintsOn;

            public AtlasEntry buttonHintsOff;

            public AtlasEntry buttonSoundOn;

            public AtlasEntry buttonSoundOff;

            public AtlasEntry buttonSpeechOn;

            public AtlasEntry buttonSpeechOff;

            public AtlasEntry buttonThumbnail;

            //freeze buttons
            public AtlasEntry buttonARFreezeOn;
            public AtlasEntry buttonARFreezeOff;
        }

        public class BezierPoints {
            public Vector3 main;
            /// <summary>
            /// Vector3 with two arguments sets z to 0, so ctrlA and ctrlB default to (Infinity,
            /// Infinity, 0), a value no finite point equals, which lets readers tell a missing
            /// handle from a real one.
            /// </summary>
            public Vector3 ctrlA = new Vector3( Mathf.Infinity,Mathf.Infinity );
            public Vector3 ctrlB = new Vector3( Mathf.Infinity,Mathf.Infinity );
            public float angle = 0;
        }

        public class Script
        {
            public string path;

            public Dictionary<string, ScriptConfiguration> configuration = new Dictionary<string, ScriptConfiguration>();
        }

        /// <summary>
        /// Each variable name and tag name has a uuid field beside it, and conf_value holds a raw
        /// string.
        /// </summary>
        public class ScriptConfiguration
        {
            //wenn die referenzzugewiesen wurde - ist die Zuweisung uuid der Referenz
            public string conf_variable_name_uuid;
            public string conf_variable_name;

            //wenn die referenz zugewisen wurde - ist die zuweisung uuid der Referenz
            public string conf_tagName_uuid;
            public string conf_tagName;

            public string conf_value;
        }

        public bool is3dScene;

        public string backgroundImage;

        public Color backgroundColor;

        public List<Child> children = new List<Child>();

        /// <summary>
        /// Null until assigned, unlike the children, scripts and variables lists.
        /// </summary>
        public List<SceneAnimation> sceneAnimations;

        public AmbientSound ambientSound;

        public List<Script> scripts = new List<Script>();

        public List<Variable> variables = new List<Variable>();

        /// <summary>
        /// All four collision borders are off by default, and gravity starts with force 0 and
        /// device-orientation gravity off.
        /// </summary>
        public bool bottomCollisionBorder = false;
        public bool topCollisionBorder = false;
        public bool rightCollisionBorder = false;
        public bool leftCollisionBorder = false;

        public bool deviceOrientationGravity = false;

        public float gravityForce = 0;

        public Vector2 screenRegion = Vector2.zero;

        public bool allowReviewPopup = false;

        public bool backgroundIsCover = false;

        public SceneUI navigation;
    }
}
