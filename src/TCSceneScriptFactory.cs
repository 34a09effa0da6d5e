/*
 * Turns the script chunks of a page into live node graphs. The first chunk for a script path loads
 * and deserializes its JSON, instantiates one event and its objects into a template under
 * "AllScripts", and links them by uuid. Every chunk, first or not, then gets a copy of that
 * template under its own page object, and ConnectSceneAndScript binds the copy to the scene being
 * built. Calls share state through fields: scriptObjectByUUID is the lookup for whichever graph is
 * being linked or configured, tigerScript and objectParent point at the template under
 * construction, sceneData holds the current chunk, and scriptsManagerGameObject holds the current
 * scene's manager. StartFactory is meant to run once per scene, before that scene's
 * CreateTigerScript calls, so a fresh manager is made under the new scene. The two CreateVariable
 * overloads stand apart from this flow and build page-level or book-level variable objects from
 * variable data.
 */
using System.Collections.Generic;
using UnityEngine;


namespace WelreNia
{
	/// <summary>
	/// Builds node scripts for a page. Each script file is built once as a template under
	/// "AllScripts", then copied onto every page object that uses it. Each copy is then wired to
	/// the scene under construction: touch, animation, scene start and fullscreen handling, plus
	/// scene and project variables.
	/// </summary>
	public class TCSceneScriptFactory : TBBase
	{
		/// <summary>
		/// Holds the template root as a child of its game object, the project tag table used when
		/// tag configuration is resolved, and the reader-level variables. ConnectSceneAndScript
		/// also hands it to every project variable of a copy before that variable's GetVariable
		/// call.
		/// </summary>
		public MireVio reader;
		/// <summary>
		/// Only passed on to visible-rect variables in CreateObject, so every template that has one
		/// shares this single instance.
		/// </summary>
		public TBSceneCoordinator coordinator;
		/// <summary>
		/// Collects the script managers of scenes that contain fullscreen-mode scripts.
		/// ConnectSceneAndScript appends to its scriptManagers list, and nothing in this class
		/// removes entries from it.
		/// </summary>
		public FullScreenManager fullScreenManager;

		/// <summary>
		/// sceneFactory supplies the scene under construction, whose root receives the per-scene
		/// "Scripts" manager. It also supplies the fade, move and page-flip controllers that are
		/// copied into transition variables when a template is built.
		/// </summary>
		[Header("Factories")]
		public TBSceneFactory sceneFactory;

		/// <summary>
		/// soundModel is injected into the narrator and non-narrator sound actions when a template
		/// is created. It is not set again per copy, so every copy of a template refers to this
		/// same model.
		/// </summary>
		[Header("Models")]
		public SoundModel soundModel;
		/// <summary>
		/// Assigned to load-scene actions while the template is being connected, not per copy,
		/// because it does not depend on the scene.
		/// </summary>
		public TBSceneModel sceneModel;
		/// <summary>
		/// Handed to get-device actions when they are created, and only to them.
		/// </summary>
		public SimulatorViewModel simModel;
		/// <summary>
		/// Handed to visible-rect variables at creation, together with the coordinator.
		/// </summary>
		public ARModel arModel;

		//Script Manager
		public string pathToCymevex = string.Empty;
		/// <summary>
		/// scriptManagerPrefab is instantiated once per scene under the scene root and named
		/// "Scripts". CopyScriptIntoScene and ConnectSceneAndScript both fetch its
		/// TigerScriptManager component, so the prefab must carry one.
		/// </summary>
		[Header("Prefabs")]
		public GameObject scriptManagerPrefab;

		// Script
		public GameObject scriptPrefab;
		/// <summary>
		/// The "Scripts" manager object of the scene currently being built. It is null right after
		/// StartFactory and is created by the first CopyScriptIntoScene of that scene.
		/// ConnectSceneAndScript reads it, so a copy must be made before any scene wiring.
		/// </summary>
		private GameObject scriptsManagerGameObject;

		//Variable
		public GameObject numberVariablePrefab;
		/// <summary>
		/// numberVariablePrefab and stringVariablePrefab back the page and book variables built by
		/// CreateVariable, and must carry ScriptNumberVariable and ScriptStringVariable
		/// respectively. The internal variable prefabs further down are separate and are used only
		/// for nodes inside scripts.
		/// </summary>
		public GameObject stringVariablePrefab;

		#region Prefabs
		/// <summary>
		/// Each event prefab must carry the EventScriptObject subclass that ConnectEvent and
		/// ConnectSceneAndScript look for. The touch-node prefab, for example, is read back as
		/// EventTouchNodeScriptObject, and its mode field is set right after creation.
		/// </summary>
		[Header("Event Prefabs")]
		// Events
		public GameObject animationEventPrefab;

		public GameObject touchEventPrefab;
		public GameObject touchScreenEventPrefab;
		public GameObject enterFrameEventPrefab;
		public GameObject startSceneEventPrefab;
		public GameObject fullscreenEventPrefab;
		public GameObject visibleAreaEventPrefab;

		/// <summary>
		/// Two prefabs serve more than one object type: setAnimationStateActionPrefab is used for
		/// both play and set-state actions, and setAnimationProgressActionPrefab for both progress
		/// and frame actions. ConnectObject casts each created object to one specific component
		/// type, so a prefab swapped here must keep the component its cases expect.
		/// </summary>
		[Header("Action Prefabs")]
		// Actions
		public GameObject combineFlowActionPrefab;
		public GameObject setAnimationStateActionPrefab;
		public GameObject getAnimationStateActionPrefab;
		public GameObject setAnimationProgressActionPrefab;
		public GameObject setPositionActionPrefab;
		public GameObject setRotationActionPrefab;
		public GameObject setScaleActionPrefab;
		public GameObject setOpacityActionPrefab;
		public GameObject setToDefaultImageActionPrefab;
		public GameObject compareNumberActionPrefab;
		public GameObject setStringVariableActionPrefab;
		public GameObject setNumberVariableActionPrefab;
		public GameObject addTagActionPrefab;
		public GameObject removeTagActionPrefab;
		public GameObject loopTagsActionPrefab;
		public GameObject hasTagsActionPrefab;
		public GameObject addAnimationTagActionPrefab;
		public GameObject removeAnimationTagActionPrefab;
		public GameObject loopAnimationTagsActionPrefab;
		public GameObject hasAnimationTagsActionPrefab;
		public GameObject loadSceneActionPrefab;
		public GameObject deleteActionPrefab;
		public GameObject duplicateActionPrefab;
		public GameObject forLoopActionPrefab;
		public GameObject setActiveActionPrefab;
		public GameObject speakerSoundStateActionPrefab;
		public GameObject backgroundSoundStateActionPrefab;
		public GameObject getSpeakerSoundStateActionPrefab;
		public GameObject getBackgroundSoundStateActionPrefab;
		public GameObject getObjectTypeActionPrefab;
		public GameObject getDeviceActionPrefab;
		public GameObject debugNumberActionPrefab;
		public GameObject debugStringActionPrefab;
		public GameObject debugTagActionPrefab;
		public GameObject fullscreenActionPrefab;

		/// <summary>
		/// selfObjectPrefab must carry ObjectSelfScriptObject, which CreateObject adds to the
		/// script's self list. The ObjectNodeScriptObject on objectPrefab later receives the scene,
		/// but only on copies.
		/// </summary>
		[Header("Object Prefabs")]
		// Objects
		public GameObject animationObjectPrefab;
		public GameObject selfObjectPrefab;
		public GameObject objectPrefab;

		/// <summary>
		/// Most of these are parented under ObjectParent in CreateObject. The math, trigonometry,
		/// modulo, angle, rect, visible-rect, object-values and scene-name prefabs go under the
		/// event object instead.
		/// </summary>
		[Header("Variable Prefabs")]
		// Variables
		public GameObject computeVariablePrefab;
		public GameObject getPositionVariablePrefab;
		public GameObject getRotationVariablePrefab;
		public GameObject getScaleVariablePrefab;
		public GameObject getOpacityVariablePrefab;
		public GameObject getVector3ValuesVariablePrefab;
		public GameObject vector3DistanceVariablePrefab;
		public GameObject getQuaternionPitchYawRollVariablePrefab;
		public GameObject convertPositionVariablePrefab;
		public GameObject convertRotationVariablePrefab;
		public GameObject convertScaleVariablePrefab;
		public GameObject internalNumberVariablePrefab;
		public GameObject randomIntVariablePrefab;
		public GameObject randomFloatVariablePrefab;
		public GameObject createVector3VariablePrefab;
		public GameObject quaternionFromEulerVariablePrefab;
		public GameObject internalStringVariablePrefab;
		public GameObject addStringVariablePrefab;
		public GameObject numberToStringVariablePrefab;
		public GameObject stringToNumberVariablePrefab;
		public GameObject constantnumberPrefab;
		public GameObject constantstringPrefab;
		public GameObject objectNumberVariablePrefab;
		public GameObject objectStringVariablePrefab;
		public GameObject sceneNumberVariablePrefab;
		public GameObject sceneStringVariablePrefab;
		public GameObject projectNumberVariablePrefab;
		public GameObject projectStringVariablePrefab;
		public GameObject tagVariablePrefab;
		public GameObject stringToTagVariablePrefab;
		public GameObject fadeTransitionVariablePrefab;
		public GameObject moveTransitionVariablePrefab;
		public GameObject pagecurlTransitionVariablePrefab;
		public GameObject getAnimationValuesVariablePrefab;
		public GameObject mathFunctionVariablePrefab;
		public GameObject moduloVariablePrefab;
		public GameObject trigonometryVariablePrefab;
		public GameObject angleConversionVariablePrefab;
		public GameObject createRectVariablePrefab;
		public GameObject getRectValuesVariablePrefab;
		public GameObject getObjectValuesVariablePrefab;
		public GameObject getVisibleRectVariablePrefab;
		public GameObject getSceneNameVariablePrefab;
		#endregion

		/// <summary>
		/// Maps uuid to script object for the script being built or wired. It is rebuilt from the
		/// copy during ConnectSceneAndScript.
		/// </summary>
		private Dictionary<string, ScriptObject> scriptObjectByUUID = new Dictionary<string, ScriptObject>();
		/// <summary>
		/// Template game objects keyed by script path, kept for the reader's lifetime.
		/// </summary>
		private AllScriptsDictionary allCreatedScripts = new AllScriptsDictionary();
		/// <summary>
		/// The "ObjectParent" child of the template being built. CreateScript replaces it for each
		/// new template, and CreateObject uses it for constants, variables and object references.
		/// </summary>
		private GameObject objectParent;
		/// <summary>
		/// TigerScript of the template being built. CreateEvent and CreateObject append to its
		/// lists and ConnectEvent reads its tigerEvent, so all of them must run inside one
		/// CreateScript call. Afterwards it keeps pointing at the last template built.
		/// </summary>
		private TigerScript tigerScript;
		/// <summary>
		/// Script entry of the chunk passed to the last CreateTigerScript call.
		/// ConnectSceneAndScript reads the configuration from here instead of from a parameter, so
		/// the field must be set before that method runs.
		/// </summary>
		private SceneData.Script sceneData;
		/// <summary>
		/// The "AllScripts" root under the reader. It is created once and kept across scenes, so
		/// templates outlive the pages that first loaded them.
		/// </summary>
		private GameObject scriptsTemplates;

		/// <summary>
		/// Layers a screen touch is allowed to hit. They are passed to every touch-screen component
		/// created for a scene.
		/// </summary>
		public LayerMask touchScreenLayerAllowed = new LayerMask();
		/// <summary>
		/// destroyer is handed to delete actions while a template is connected, so every copy of
		/// that template uses this same destroyer.
		/// </summary>
		[Header("Others")]
		public DelayedObjectDestroyer destroyer;

		/// <summary>
		/// Call once per scene, before its script chunks. Cached templates are kept, and only the
		/// per-scene manager reference and the uuid map are reset.
		/// </summary>
		public void StartFactory ()
		{
			// The template root lives on the reader and survives page changes, so templates built
			// for earlier pages are reused.
			if (scriptsTemplates == null) {
				scriptsTemplates = reader.gameObject.AddChild("AllScripts");
			}
			// A new "Scripts" manager is made lazily for each scene. Clearing the reference here
			// makes the next copy create one under the new scene.
			scriptsManagerGameObject = null;
			// Drops any entries that still pointed at objects from an earlier script or scene.
			this.scriptObjectByUUID.Clear ();
		}

		/// <summary>
		/// Entry point for each script chunk of a page. It loads and caches the template on the
		/// first use of a path, then copies and wires it for this page.
		/// </summary>
		public void CreateTigerScript(BasicTigerScriptChunk scriptChunk)
		{
			// Set first so that both branches, which end in ConnectSceneAndScript, apply this
			// chunk's configuration. On a cached path the template is not rebuilt and only a copy
			// is made. Template-level links such as the sound model and the destroyer therefore
			// come from the first build of that path.
			sceneData = scriptChunk.scriptData;
			// Uuids are looked up only within the script being built. The map is cleared so
			// entries from a previous script never resolve here. Add throws if a uuid repeats
			// within one script.
			this.scriptObjectByUUID.Clear ();

			// check if script is already loaded
			if(this.allCreatedScripts.ContainsKey(scriptChunk.scriptData.path)){
				//make copy into current scene
				TigerScript copiedScriptInScene = this.CopyScriptIntoScene (scriptChunk);

				//connect Scene and Scripts
				TBNode selfNode = scriptChunk.selfObject.GetComponent<TBNode>();
				// The template must be wired to its uuids before copying, because the copy carries
				// the links. Scene-specific wiring is done on the copy only.
				this.ConnectSceneAndScript (selfNode, copiedScriptInScene, true);
			}else{
				// load script data into saved prefab
				this.LoadScriptData (scriptChunk);
			}
		}

		/// <summary>
		/// Copies the cached template for this chunk's object and attaches the copy to the scene's
		/// manager.
		/// </summary>
		private TigerScript CopyScriptIntoScene(BasicTigerScriptChunk scriptChunk)
		{
			// One manager per scene, shared by all script copies on that scene.
			if (scriptsManagerGameObject == null) {
				// The manager hangs off the root of the scene under construction, so it belongs to
				// that scene. Each script copy, by contrast, is parented to its own page object.
				scriptsManagerGameObject = this.sceneFactory.GetSceneUnderConstruction().root.AddChild(this.scriptManagerPrefab, "Scripts");
			}
			// Fetched on every call, including later ones in the same scene, so all copies in a
			// scene share this one component.
			TigerScriptManager scriptManager = scriptsManagerGameObject.GetComponent<TigerScriptManager> ();

			// The copy is parented to the object that owns the script and named "<path>_<object
			// name>". For example, "door.json" on "Door1" becomes "door.json_Door1".
			GameObject copiedScript = scriptChunk.selfObject.AddChild(this.allCreatedScripts[scriptChunk.scriptData.path], scriptChunk.scriptData.path + "_" + scriptChunk.selfObject.name);
			// The template root comes from scriptPrefab, so the copy carries the TigerScript
			// component read here.
			TigerScript returnScript = copiedScript.GetComponent<TigerScript>();
			// The copy points at the scene's manager, not at any template-level manager.
			returnScript.myScriptManager = scriptManager;

			// The caller uses the returned component to wire self nodes, event sources and
			// configuration.
			return returnScript;
		}

		/// <summary>
		/// Loads the script JSON, builds and caches the template, then copies and wires it like a
		/// cached script.
		/// </summary>
		private void LoadScriptData(BasicTigerScriptChunk scriptChunk)
		{
			// pathToCymevex is joined without a separator, so it must end with one when it is not
			// empty. For example, "content/" and the script path "door.json" give
			// "content/scripts/door.json", and an empty prefix gives "scripts/door.json".
			string path = pathToCymevex + "scripts/" + scriptChunk.scriptData.path;
			// The trailing space in the label is kept as written. It is only text passed to the
			// validator.
			Singleton<TBValidator>.Instance.JsonExists (path, "script.json ");

			// If deserialization yields null, CreateScript still caches an empty template for this
			// path, because it registers the path before it checks the data. Later pages with the
			// same path then get an empty copy without loading again.
			ScriptData scriptData = null;

			Debug.Log("Starting ScriptData deserialize");
			// On Android single-app builds the script JSON is first copied to persistent data. It
			// is then deserialized from that copied path instead of the original one.
			if (ReaderUtils.IsRunning (RuntimePlatform.Android) && ReaderUtils.IsSingleApp ()) {
				bool isJsonUnpacked;
				// The original path is the source. The returned path is where the copy was placed,
				// and only that returned path is read afterwards.
				string unpackedScriptJsonPath = Singleton<AssetLoader>.Instance.CopyToPersistenData (path, "Script/", scriptChunk.scriptData.path, out isJsonUnpacked);
				ScriptDataDeserializer scriptDeserializer = new ScriptDataDeserializer ();
				scriptData = scriptDeserializer.Deserialize (unpackedScriptJsonPath);
			} else {
				ScriptDataDeserializer scriptDeserializer = new ScriptDataDeserializer ();
				// On every other platform, and on Android builds that are not single-app, the file
				// is read from its original path.
				scriptData = scriptDeserializer.Deserialize (path);
			}
			Debug.Log("Finished ScriptData deserialize");

			// create and save script as prefab
			this.CreateScript (scriptData, scriptChunk.scriptData.path);

			// make copy into current scene
			TigerScript copiedScript = this.CopyScriptIntoScene (scriptChunk);

			//connect Scene and Scripts
			TBNode selfNode = scriptChunk.selfObject.GetComponent<TBNode>();
			// Reached only on the first use of a path. At this point the uuid map holds the
			// template's objects, and ConnectSceneAndScript replaces them with the copy's own.
			ConnectSceneAndScript (selfNode, copiedScript, true);
		}

		/// <summary>
		/// Builds a template: it creates the event, creates all objects, and then links them by
		/// uuid.
		/// </summary>
		private void CreateScript(ScriptData data, string fileName)
		{
			// The template is named by the script path alone. The page-object suffix is added only
			// on copies.
			GameObject instancedScript = scriptsTemplates.AddChild (scriptPrefab, fileName);
			// Add throws on a repeated file name. CreateTigerScript only reaches here when the
			// path is not yet cached.
			this.allCreatedScripts.Add (fileName, instancedScript);
			// Constants, variables and object references are grouped under this child. Actions and
			// some math nodes hang under the event object instead.
			this.objectParent = instancedScript.AddChild("ObjectParent");
			// Read back from the instantiated scriptPrefab. CreateEvent and CreateObject write
			// into this component through the field.
			this.tigerScript = instancedScript.GetComponent<TigerScript>();

			// EVENTS and OBJECTS
			if (data != null && data.tigerEvent != null) {
				// With no data or no event, the template stays empty apart from ObjectParent. No
				// objects are created then, even if the list has entries.
				this.CreateEvent (data.tigerEvent);
				// create objects
				for (int i = 0; i < data.objects.Count; i++) {
					// Every object is handed the event's game object as its parent, which is why
					// the event must exist first. CreateObject keeps that parent for actions and
					// some math nodes, and switches to objectParent for the rest.
					GameObject parent = this.tigerScript.tigerEvent.gameObject;
					// Objects are created in list order, which is also the order in which they
					// enter scriptObjects and the uuid map. The loop reads data.objects whenever
					// an event exists.
					CreateObject (data.objects[i], parent);
				}

				// The event is connected before the objects. The event's outputs must already
				// exist in the map, which the first pass guarantees.
				this.ConnectEvent (data.tigerEvent);
				// connect objects
				for (int i = 0; i < data.objects.Count; i++) {
					// Objects are connected only after every object exists, so an input may point
					// at an object listed later in the data.
					this.ConnectObject (data.objects[i]);
				}
			}
		}

		/// <summary>
		/// Creates the single event of a script and makes it the script's tigerEvent.
		/// </summary>
		private void CreateEvent(ScriptData.TigerObject eventData)
		{
			// Stays null for a type with no case below.
			GameObject currentlyCreatedEvent = null;
			// Events sit directly under the template root, next to ObjectParent, and actions
			// become their children.
			GameObject parentNode = this.tigerScript.gameObject;
			// Names follow "<Kind>Event_<uuid>". An animation event with uuid "e1", for example,
			// becomes "AnimationEvent_e1".
			switch (eventData.type) 
			{
			case TigerScriptObjectType.EVENT_Animation_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.animationEventPrefab, "AnimationEvent_" + eventData.uuid);
				break;
			case TigerScriptObjectType.EVENT_Touch_Node_ID:
				// Only the touch-node event reads a mode at creation. The other event types take
				// no configuration here.
				currentlyCreatedEvent = parentNode.AddChild(this.touchEventPrefab, "TouchEvent_" + eventData.uuid);
				EventTouchNodeScriptObject touchScript = currentlyCreatedEvent.GetComponent<EventTouchNodeScriptObject>();
				// Any value other than "RECTANGLE", including null, selects polygon hit testing.
				if (eventData.outMode_default == "RECTANGLE") {
					touchScript.mode = ScriptEventTouchNodeModeType.Rectangle;
				} else {
					touchScript.mode = ScriptEventTouchNodeModeType.Polygon;
				}
				break;
			case TigerScriptObjectType.EVENT_Touch_Screen_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.touchScreenEventPrefab, "TouchScreenEvent_" + eventData.uuid);
				break;
			case TigerScriptObjectType.EVENT_Enter_Frame_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.enterFrameEventPrefab, "FrameEvent_" + eventData.uuid);
				break;
			case TigerScriptObjectType.EVENT_Scene_Start_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.startSceneEventPrefab, "StartSceneEvent_" + eventData.uuid);
				break;
			case TigerScriptObjectType.EVENT_Fullscreen_Mode_Changed_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.fullscreenEventPrefab, "FullscreenEvent_" + eventData.uuid);
				break;
			case TigerScriptObjectType.EVENT_Visible_Area_Changed_ID:
				currentlyCreatedEvent = parentNode.AddChild(this.visibleAreaEventPrefab, "VisibleAreaEvent_" + eventData.uuid);
				break;
			}
			
			// The event type must match one of the cases above. Otherwise nothing is created and
			// GetComponent is called on null.
			EventScriptObject script = currentlyCreatedEvent.GetComponent<EventScriptObject>();
			tigerScript.tigerEvent = script;
			// save uuid
			script.uuid = eventData.uuid;
			// The event is counted among scriptObjects, so the map that ConnectSceneAndScript
			// rebuilds from a copy includes it too.
			tigerScript.scriptObjects.Add (script);
			// Events are registered like other objects, so actions can look them up by uuid.
			this.scriptObjectByUUID.Add (script.uuid, script);
		}

		/// <summary>
		/// Creates one action, variable, constant or object node from its type and mode string, and
		/// registers it by uuid.
		/// </summary>
		private void CreateObject(ScriptData.TigerObject objectData, GameObject eventGameObject)
		{
			// Stays null for a type with no case, which the check at the end of the method relies
			// on.
			GameObject currentlyCreatedObject = null;

			// Names follow "<Kind>_<uuid>", so a compare action with uuid "a7" becomes
			// "CompareAction_a7". Mode strings come from outMode_default, and each switch below
			// compares them exactly and case-sensitively.
			switch (objectData.type) 
			{
			case TigerScriptObjectType.ACTION_Combine_In_Flow_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.combineFlowActionPrefab, "CombineFlowAction_" + objectData.uuid);
				break;
			// A play action reuses the set-state prefab with its mode fixed to Play.
			case TigerScriptObjectType.ACTION_Play_Animation_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setAnimationStateActionPrefab, "PlayAnimationAction_" + objectData.uuid);
				ActionSetAnimationStateScriptObject animationActionPlay = currentlyCreatedObject.GetComponent<ActionSetAnimationStateScriptObject>();
				animationActionPlay.mode = AnimationMode.Play;
				break;
			case TigerScriptObjectType.ACTION_Set_Animation_State_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setAnimationStateActionPrefab, "SetAnimationStateAction_" + objectData.uuid);
				ActionSetAnimationStateScriptObject animationActionSet = currentlyCreatedObject.GetComponent<ActionSetAnimationStateScriptObject>();
				// An unrecognized mode string leaves the mode the prefab already had.
				switch (objectData.outMode_default) {
				case "START":
					animationActionSet.mode = AnimationMode.Play;
					break;
				case "STOP":
					animationActionSet.mode = AnimationMode.Stop;
					break;
				case "PAUSE":
					animationActionSet.mode = AnimationMode.Pause;
					break;
				case "RESUME":
					animationActionSet.mode = AnimationMode.Resume;
					break;
				}
				break;
			case TigerScriptObjectType.ACTION_Get_Animation_State_ID:
				// As with set-state, an unrecognized string leaves the prefab's own mode.
				currentlyCreatedObject = eventGameObject.AddChild(this.getAnimationStateActionPrefab, "GetAnimationStateAction_" + objectData.uuid);
				ActionGetAnimationStateScriptObject animationActionGet = currentlyCreatedObject.GetComponent<ActionGetAnimationStateScriptObject>();
				// The mode strings must match exactly, including the spaces in "IS PLAYING PONG".
				switch (objectData.outMode_default) {
				case "ENDED":
					animationActionGet.mode = AnimationState.Ended;
					break;
				case "STOPPED":
					animationActionGet.mode = AnimationState.Stopped;
					break;
				case "RUNNING":
					animationActionGet.mode = AnimationState.Running;
					break;
				case "PAUSED":
					animationActionGet.mode = AnimationState.Paused;
					break;
				case "IS PLAYING PONG":
					animationActionGet.mode = AnimationState.IsPlayingPong;
					break;
				case "IN_DELAY_PHASE":
					animationActionGet.mode = AnimationState.InDelayPhase;
					break;
				}
				break;

			case TigerScriptObjectType.ACTION_Set_Animation_Progress_ID:
				// Six progress units are accepted. Any other string leaves the prefab's mode.
				currentlyCreatedObject = eventGameObject.AddChild(this.setAnimationProgressActionPrefab, "SetAnimationProgressAction_" + objectData.uuid);
				ActionSetAnimationProgressScriptObject frameAction = currentlyCreatedObject.GetComponent<ActionSetAnimationProgressScriptObject>();
				switch (objectData.outMode_default) {
				case "TOTAL_FRAME":
					frameAction.mode = AnimationProgress.TotalFrame;
					break;
				case "LOOP_FRAME":
					frameAction.mode = AnimationProgress.LoopFrame;
					break;
				case "TOTAL_TIME":
					frameAction.mode = AnimationProgress.TotalTime;
					break;
				case "LOOP_TIME":
					frameAction.mode = AnimationProgress.LoopTime;
					break;
				case "LOOP_UNIT":
					frameAction.mode = AnimationProgress.LoopUnit;
					break;
				case "TOTAL_UNIT":
					frameAction.mode = AnimationProgress.TotalUnit;
					break;
				}
				break;

			// A frame action reuses the progress prefab, fixed to total frames.
			case TigerScriptObjectType.ACTION_Set_Animation_Frame_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setAnimationProgressActionPrefab, "SetAnimationFrameAction_" + objectData.uuid);
				ActionSetAnimationProgressScriptObject setFrameAction = currentlyCreatedObject.GetComponent<ActionSetAnimationProgressScriptObject>();
				setFrameAction.mode = AnimationProgress.TotalFrame;
				break;

			case TigerScriptObjectType.ACTION_Set_Node_Position_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setPositionActionPrefab, "SetPositionAction_" + objectData.uuid);
				ActionSetNodePositionScriptObject setPosition = currentlyCreatedObject.GetComponent<ActionSetNodePositionScriptObject>();
				// Anything other than "LOCAL" means world space.
				if (objectData.outMode_default == "LOCAL") {
					setPosition.mode = ScriptLocalWorldMode.Local;
				} else {
					setPosition.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.ACTION_Set_Node_Rotation_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setRotationActionPrefab, "SetRotationAction_" + objectData.uuid);
				ActionSetNodeRotationScriptObject setRotation = currentlyCreatedObject.GetComponent<ActionSetNodeRotationScriptObject>();
				if (objectData.outMode_default == "LOCAL") {
					setRotation.mode = ScriptLocalWorldMode.Local;
				} else {
					setRotation.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.ACTION_Set_Node_Scale_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setScaleActionPrefab, "SetScaleAction_" + objectData.uuid);
				ActionSetNodeScaleScriptObject setScale = currentlyCreatedObject.GetComponent<ActionSetNodeScaleScriptObject>();
				if (objectData.outMode_default == "LOCAL") {
					setScale.mode = ScriptLocalWorldMode.Local;
				} else {
					setScale.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.ACTION_Set_Node_Opacity_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setOpacityActionPrefab, "SetOpacityAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Compare_Numbers_ID:
				// Modes are operator strings with single spaces, so "A >= B" gives ABiggerEqualsB.
				// "A>=B" without spaces matches no case and keeps the prefab's mode.
				currentlyCreatedObject = eventGameObject.AddChild(this.compareNumberActionPrefab, "CompareAction_" + objectData.uuid);
				ActionCompareNumbersScriptObject compare = currentlyCreatedObject.GetComponent<ActionCompareNumbersScriptObject>();
				switch (objectData.outMode_default) {
				case "A == B":
					compare.mode = CompareNumberMode.AEqualsB;
					break;
				case "A != B":
					compare.mode = CompareNumberMode.ANotEqualsB;
					break;
				case "A > B":
					compare.mode = CompareNumberMode.ABiggerB;
					break;
				case "A >= B":
					compare.mode = CompareNumberMode.ABiggerEqualsB;
					break;
				case "A < B":
					compare.mode = CompareNumberMode.ASmallerB;
					break;
				case "A <= B":
					compare.mode = CompareNumberMode.ASmallerEqualsB;
					break;
				}
				break;
			case TigerScriptObjectType.ACTION_Set_Object_To_Default_Image_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setToDefaultImageActionPrefab, "SetToDefaultImageAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Set_Number_Variable_ID:
				// Set-variable actions need no mode. Their target and new value are linked in
				// ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.setNumberVariableActionPrefab, "SetNumberAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Set_String_Variable_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setStringVariableActionPrefab, "SetStringAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Add_Tags_On_Object_ID:
				// Tag actions are created bare, and their node and tag inputs are added in
				// ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.addTagActionPrefab, "AddObjectTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Remove_Tags_On_Object_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.removeTagActionPrefab, "RemoveObjectTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Loop_Through_Objects_With_Tags_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.loopTagsActionPrefab, "LoopObjectTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Object_Has_Tags_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.hasTagsActionPrefab, "HasObjectTagAction_" + objectData.uuid);
				ActionObjectHasTagsScriptObject hasActioObject = currentlyCreatedObject.GetComponent<ActionObjectHasTagsScriptObject>();
				// Only the exact string "ALL" requires every tag. Anything else, including null,
				// selects Any.
				if (objectData.outMode_default == "ALL") {
					hasActioObject.mode = Has.All;
				} else {
					hasActioObject.mode = Has.Any;
				}
				break;
			case TigerScriptObjectType.ACTION_Add_Tags_On_Animation_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.addAnimationTagActionPrefab, "AddAnimationTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Remove_Tags_On_Animation_ID:		
				currentlyCreatedObject = eventGameObject.AddChild(this.removeAnimationTagActionPrefab, "RemoveAnimationTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Loop_Through_Animations_With_Tags_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.loopAnimationTagsActionPrefab, "LoopAnimationTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Animation_Has_Tags_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.hasAnimationTagsActionPrefab, "HasAnimationTagAction_" + objectData.uuid);
				ActionAnimationHasTagsScriptObject hasActionAnimationObject = currentlyCreatedObject.GetComponent<ActionAnimationHasTagsScriptObject>();
				if (objectData.outMode_default == "ALL") {
					hasActionAnimationObject.mode = Has.All;
				} else {
					hasActionAnimationObject.mode = Has.Any;
				}
				break;
			// Load-scene actions get their scene model later, in ConnectObject, not here.
			case TigerScriptObjectType.ACTION_Load_Scene_ID:		
				currentlyCreatedObject = eventGameObject.AddChild(this.loadSceneActionPrefab, "LoadSceneAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Delete_Node_ID:		
				// The destroyer for delete actions is attached in ConnectObject rather than here.
				currentlyCreatedObject = eventGameObject.AddChild(this.deleteActionPrefab, "DeleteAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Duplicate_Node_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.duplicateActionPrefab, "DuplicateAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Set_Node_Active_State_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.setActiveActionPrefab, "ActivateAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_For_Loop_ID:			
				currentlyCreatedObject = eventGameObject.AddChild(this.forLoopActionPrefab, "ForLoopAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Set_Narrator_Sound_State_ID:		
				currentlyCreatedObject = eventGameObject.AddChild(this.speakerSoundStateActionPrefab, "SpeakerAction_" + objectData.uuid);
				ActionSetNarratorSoundStateScriptObject setActionSpeakerSoundState = currentlyCreatedObject.GetComponent<ActionSetNarratorSoundStateScriptObject>();
				// Anything other than "ON", including null, means off.
				if (objectData.outMode_default == "ON") {
					setActionSpeakerSoundState.mode = OnOffState.On;
				} else {
					setActionSpeakerSoundState.mode = OnOffState.Off;
				}
				// The sound model is injected here because prefabs cannot reference scene objects.
				setActionSpeakerSoundState.soundModel = soundModel;
				break;
			case TigerScriptObjectType.ACTION_Set_Sounds_State_ID:		
				currentlyCreatedObject = eventGameObject.AddChild(this.backgroundSoundStateActionPrefab, "BackgroundSoundAction_" + objectData.uuid);
				ActionSetNonNarratorSoundsSoundStateScriptObject setActionBackgroundSoundState = currentlyCreatedObject.GetComponent<ActionSetNonNarratorSoundsSoundStateScriptObject>();
				if (objectData.outMode_default == "ON") {
					setActionBackgroundSoundState.mode = OnOffState.On;
				} else {
					setActionBackgroundSoundState.mode = OnOffState.Off;
				}
				setActionBackgroundSoundState.soundModel = soundModel;
				break;
			case TigerScriptObjectType.ACTION_Get_Narrator_Sound_State_ID:
				// Get-sound-state actions have no mode. Only the model is injected here, and their
				// on and off branches are linked in ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.getSpeakerSoundStateActionPrefab, "GetSpeakerAction_" + objectData.uuid);
				ActionGetNarratorSoundStateScriptObject getActionSpeakerSoundState = currentlyCreatedObject.GetComponent<ActionGetNarratorSoundStateScriptObject>();
				getActionSpeakerSoundState.soundModel = soundModel;
				break;
			case TigerScriptObjectType.ACTION_Get_Sounds_State_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.getBackgroundSoundStateActionPrefab, "GetBackgroundSoundAction_" + objectData.uuid);
				ActionGetNonNarratorSoundsSoundStateScriptObject getActionBackgroundSoundState = currentlyCreatedObject.GetComponent<ActionGetNonNarratorSoundsSoundStateScriptObject>();
				getActionBackgroundSoundState.soundModel = soundModel;
				break;
			case TigerScriptObjectType.ACTION_Get_Object_Type_ID:
				// Its image, node, bezier and text branches are linked in ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.getObjectTypeActionPrefab, "GetObjectTypeAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Get_Device_Type_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.getDeviceActionPrefab, "GetDeviceAction_" + objectData.uuid);
				ActionGetDeviceScriptObject getDevice = currentlyCreatedObject.GetComponent<ActionGetDeviceScriptObject>();
				// The simulator model is needed by the device action to pick an output path.
				getDevice.simModel = this.simModel;
				break;
			case TigerScriptObjectType.ACTION_Debug_Log_String_ID:
				// Debug actions are created without configuration. Their value and prefix inputs
				// are linked in ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.debugStringActionPrefab, "DebugStringAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Debug_Log_Number_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.debugNumberActionPrefab, "DebugNumberAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Debug_Log_Object_Tags_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.debugTagActionPrefab, "DebugTagAction_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ACTION_Get_Fullscreen_Mode_ID:
				// Its on and off branches are linked in ConnectObject, the same way as for the
				// sound-state getters.
				currentlyCreatedObject = eventGameObject.AddChild(this.fullscreenActionPrefab, "FullscreenAction_" + objectData.uuid);
				break;

			//CONSTANTS AND VARIABLES
			case TigerScriptObjectType.CONSTANT_Get_Object_Position_ID:
				// Object-value getters live under ObjectParent, unlike the set-position action,
				// which sits under the event. The same LOCAL rule applies here, and anything else
				// means world.
				currentlyCreatedObject = objectParent.AddChild(this.getPositionVariablePrefab, "GetPositionVariable_" + objectData.uuid);
				VariableGetObjectPositionScriptObject getPositionScript = currentlyCreatedObject.GetComponent<VariableGetObjectPositionScriptObject>();
				if (objectData.outMode_default == "LOCAL") {
					getPositionScript.mode = ScriptLocalWorldMode.Local;
				} else {
					getPositionScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.CONSTANT_Get_Object_Rotation_ID:
				currentlyCreatedObject = objectParent.AddChild(this.getRotationVariablePrefab, "GetRotationVariable_" + objectData.uuid);
				VariableGetObjectRotationScriptObject getRotationScript = currentlyCreatedObject.GetComponent<VariableGetObjectRotationScriptObject>();
				if (objectData.outMode_default == "LOCAL") {
					getRotationScript.mode = ScriptLocalWorldMode.Local;
				} else {
					getRotationScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.CONSTANT_Get_Object_Scale_ID:
				currentlyCreatedObject = objectParent.AddChild(this.getScaleVariablePrefab, "GetScaleVariable_" + objectData.uuid);
				VariableGetObjectScaleScriptObject getScaleScript = currentlyCreatedObject.GetComponent<VariableGetObjectScaleScriptObject>();
				if (objectData.outMode_default == "LOCAL") {
					getScaleScript.mode = ScriptLocalWorldMode.Local;
				} else {
					getScaleScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.VARIABLE_CONVERT_POSITION_COORDINATE_ID:
				currentlyCreatedObject = objectParent.AddChild(this.convertPositionVariablePrefab, "ConvertPositionVariable_" + objectData.uuid);
				VariableConvertPositionCoordinateScriptObject convertPositScript = currentlyCreatedObject.GetComponent<VariableConvertPositionCoordinateScriptObject>();
				// "WORLD TO LOCAL" maps to Local, and any other string maps to World.
				if (objectData.outMode_default == "WORLD TO LOCAL") {
					convertPositScript.mode = ScriptLocalWorldMode.Local;
				} else {
					convertPositScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.VARIABLE_CONVERT_ROTATION_COORDINATE_ID:
				currentlyCreatedObject = objectParent.AddChild(this.convertRotationVariablePrefab, "ConvertRotationVariable_" + objectData.uuid);
				VariableConvertRotationCoordinateScriptObject convertRotaScript = currentlyCreatedObject.GetComponent<VariableConvertRotationCoordinateScriptObject>();
				if (objectData.outMode_default == "WORLD TO LOCAL") {
					convertRotaScript.mode = ScriptLocalWorldMode.Local;
				} else {
					convertRotaScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.VARIABLE_CONVERT_SCALE_COORDINATE_ID:
				currentlyCreatedObject = objectParent.AddChild(this.convertScaleVariablePrefab, "ConvertScaleVariable_" + objectData.uuid);
				VariableConvertScaleCoordinateScriptObject convertScaleScript = currentlyCreatedObject.GetComponent<VariableConvertScaleCoordinateScriptObject>();
				if (objectData.outMode_default == "WORLD TO LOCAL") {
					convertScaleScript.mode = ScriptLocalWorldMode.Local;
				} else {
					convertScaleScript.mode = ScriptLocalWorldMode.World;
				}
				break;
			case TigerScriptObjectType.CONSTANT_Get_Object_Opacity_ID:
				// Opacity has no local or world mode, so nothing is configured here.
				currentlyCreatedObject = objectParent.AddChild(this.getOpacityVariablePrefab, "GetOpacityVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.OBJECT_Animation_ID:
				// Animation references are resolved from a node input and an animation-name input
				// wired in ConnectObject.
				currentlyCreatedObject = objectParent.AddChild(this.animationObjectPrefab, "AnimationObject_" + objectData.uuid);
				break;

			case TigerScriptObjectType.OBJECT_Node_ID:
				// Node references get their name input in ConnectObject, and their scene only on
				// copies.
				currentlyCreatedObject = objectParent.AddChild(this.objectPrefab, "Object_" + objectData.uuid);
				break;

			case TigerScriptObjectType.SELF_Node_ID:
				currentlyCreatedObject = objectParent.AddChild(this.selfObjectPrefab, "SelfObject_" + objectData.uuid);
				// Self objects are collected so ConnectSceneAndScript can point every one of them
				// at the owning page node.
				ObjectSelfScriptObject selfScript = currentlyCreatedObject.GetComponent<ObjectSelfScriptObject>();
				// the corresponding self node is assigned when the script is connected to the scene
				this.tigerScript.selfObjects.Add (selfScript);
				break;

			case TigerScriptObjectType.VARIABLE_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.internalStringVariablePrefab, "StringVariable_" + objectData.uuid);
				VariableStringScriptObject stringScript = currentlyCreatedObject.GetComponent<VariableStringScriptObject>();
				// The string default is stored as given, without parsing, so a null conf_value
				// stays null.
				stringScript.defaultScriptValue = objectData.conf_value;
				break;
			case TigerScriptObjectType.VARIABLE_Number_ID:
				currentlyCreatedObject = objectParent.AddChild(this.internalNumberVariablePrefab, "NumberVariable_" + objectData.uuid);

				VariableNumberScriptObject numberScript = currentlyCreatedObject.GetComponent<VariableNumberScriptObject>();
				// The default value is parsed once from the template configuration. ResetToDefault
				// restores it on each copy.
				numberScript.defaultScriptValue = ReaderUtils.ParseToFloat(objectData.conf_value);
				break;
			case TigerScriptObjectType.CONSTANT_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.constantstringPrefab, "StringConstant_" + objectData.uuid);
				ConstantStringScriptObject constStringScript = currentlyCreatedObject.GetComponent<ConstantStringScriptObject>();
				constStringScript.defaultScriptValue = objectData.conf_value;
				break;
			case TigerScriptObjectType.CONSTANT_Number_ID:
				currentlyCreatedObject = objectParent.AddChild(this.constantnumberPrefab, "NumberConstant_" + objectData.uuid);

				ConstantNumberScriptObject constNumberScript = currentlyCreatedObject.GetComponent<ConstantNumberScriptObject>();
				// Constants are parsed with the same helper as number variables.
				constNumberScript.defaultScriptValue = ReaderUtils.ParseToFloat(objectData.conf_value);
				break;
			case TigerScriptObjectType.TAG_ID:
				currentlyCreatedObject = objectParent.AddChild(this.tagVariablePrefab, "TagVariable_" + objectData.uuid);
				VariableTagScriptObject tagScript = currentlyCreatedObject.GetComponent<VariableTagScriptObject>();
				// The default tag is the literal conf_tagName. The project-tag lookup by uuid
				// happens only in the configuration step of ConnectSceneAndScript.
				tagScript.defaultScriptValue = objectData.conf_tagName;
				break;
			case TigerScriptObjectType.STRING_TO_TAG_ID:
				// Has no default value. Its tag name comes from an input linked in ConnectObject.
				currentlyCreatedObject = objectParent.AddChild(this.stringToTagVariablePrefab, "StringToTagVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Add_Strings_Values_ID:
				currentlyCreatedObject = objectParent.AddChild(this.addStringVariablePrefab, "AddString_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Number_To_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.numberToStringVariablePrefab, "NumberToString_" + objectData.uuid);
				VariableNumberToStringScriptObject numberToStringScript = currentlyCreatedObject.GetComponent<VariableNumberToStringScriptObject>();
				// int.Parse throws if the mode string is null or not an integer.
				numberToStringScript.mode = int.Parse(objectData.outMode_default);
				break;
			case TigerScriptObjectType.STRING_TO_NUMBER_ID:
				currentlyCreatedObject = objectParent.AddChild(this.stringToNumberVariablePrefab, "StringToNumber_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Compute_Number_Values_ID:
				currentlyCreatedObject = objectParent.AddChild(this.computeVariablePrefab, "ComputeVariable_" + objectData.uuid);
				VariableComputeNumbersScriptObject computeScript = currentlyCreatedObject.GetComponent<VariableComputeNumbersScriptObject>();
				// Four arithmetic modes are accepted. Any other string keeps the prefab's mode.
				switch (objectData.outMode_default) {
				case "ADD":
					computeScript.mode = ScriptComputeMode.Add;
					break;
				case "SUBTRACT":
					computeScript.mode = ScriptComputeMode.Subtract;
					break;
				case "MULTIPLY":
					computeScript.mode = ScriptComputeMode.Multiply;
					break;
				case "DIVIDE":
					computeScript.mode = ScriptComputeMode.Divide;
					break;
				}

				break;
			case TigerScriptObjectType.CONSTANT_VECTOR3_DISTANCE_ID:
				currentlyCreatedObject = objectParent.AddChild(this.vector3DistanceVariablePrefab, "Vector3DistanceVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Get_Vector_3_Values_ID:
				currentlyCreatedObject = objectParent.AddChild(this.getVector3ValuesVariablePrefab, "Vector3ValuesVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Vector_3_ID:
				currentlyCreatedObject = objectParent.AddChild(this.createVector3VariablePrefab, "CreateVector3Variable_" + objectData.uuid);
				break;

			case TigerScriptObjectType.VARIABLE_Quaternion_From_Euler_ID:
				currentlyCreatedObject = objectParent.AddChild(this.quaternionFromEulerVariablePrefab, "QuaternionFromEulerVariable_" + objectData.uuid);
				break;


			case TigerScriptObjectType.VARIABLE_Get_Quaternion_Euler_Degrees_Values_ID:
				currentlyCreatedObject = objectParent.AddChild(this.getQuaternionPitchYawRollVariablePrefab, "GetQuaternionPitchYawRollVariable_" + objectData.uuid);
				break;

			case TigerScriptObjectType.VARIABLE_Random_Int_Number_ID:
				currentlyCreatedObject = objectParent.AddChild(this.randomIntVariablePrefab, "RandomIntVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Random_Float_Number_ID:
				currentlyCreatedObject = objectParent.AddChild(this.randomFloatVariablePrefab, "RandomFloatVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_On_Object_Number_ID:
				currentlyCreatedObject = objectParent.AddChild(this.objectNumberVariablePrefab, "ObjectNumberVariable_" + objectData.uuid);
				VariableOnObjectNumberScriptObject objectNumber = currentlyCreatedObject.GetComponent<VariableOnObjectNumberScriptObject>();
				// Only the default name is stored from the template data. No variable is looked up
				// at creation.
				objectNumber.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.VARIABLE_On_Object_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.objectStringVariablePrefab, "ObjectStringVariable_" + objectData.uuid);
				VariableOnObjectStringScriptObject objectString = currentlyCreatedObject.GetComponent<VariableOnObjectStringScriptObject>();
				objectString.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.VARIABLE_In_Scene_Number_ID:
				// Scene variables are resolved per copy in ConnectSceneAndScript, against the
				// scene's own node.
				currentlyCreatedObject = objectParent.AddChild(this.sceneNumberVariablePrefab, "SceneNumberVariable_" + objectData.uuid);
				VariableInSceneNumberScriptObject inSceneNumber = currentlyCreatedObject.GetComponent<VariableInSceneNumberScriptObject>();
				inSceneNumber.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.VARIABLE_In_Scene_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.sceneStringVariablePrefab, "SceneStringVariable_" + objectData.uuid);
				VariableInSceneStringScriptObject inSceneString = currentlyCreatedObject.GetComponent<VariableInSceneStringScriptObject>();
				inSceneString.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.VARIABLE_In_Project_Number_ID:
				// Project variables are resolved per copy in ConnectSceneAndScript, through the
				// reader.
				currentlyCreatedObject = objectParent.AddChild(this.projectNumberVariablePrefab, "ProjectNumberVariable_" + objectData.uuid);
				VariableInProjectNumberScriptObject inProjectNumber = currentlyCreatedObject.GetComponent<VariableInProjectNumberScriptObject>();
				inProjectNumber.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.VARIABLE_In_Project_String_ID:
				currentlyCreatedObject = objectParent.AddChild(this.projectStringVariablePrefab, "ProjectStringVariable_" + objectData.uuid);
				VariableInProjectStringScriptObject inProjectString = currentlyCreatedObject.GetComponent<VariableInProjectStringScriptObject>();
				inProjectString.defaultVariableName = objectData.conf_variable_name;
				break;
			case TigerScriptObjectType.CONSTANT_Get_Animation_Values_ID:
				currentlyCreatedObject = objectParent.AddChild(this.getAnimationValuesVariablePrefab, "GetAnimationValuesVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_FADE_SCENE_TRANSITION_ID:
				currentlyCreatedObject = objectParent.AddChild(this.fadeTransitionVariablePrefab, "FadeTransitionVariable_" + objectData.uuid);
				VariableFadeSceneTransitionScriptObject fadeTransitionScript = currentlyCreatedObject.GetComponent<VariableFadeSceneTransitionScriptObject>();
				// Transition controllers come from the scene factory and are shared by all
				// scripts.
				fadeTransitionScript.transition.animMode = LoadPageAnimationMode.Fade;
				fadeTransitionScript.transition.fadeController = this.sceneFactory.fadeController;
				break;
			case TigerScriptObjectType.VARIABLE_MOVE_SCENE_TRANSITION_ID:
				currentlyCreatedObject = objectParent.AddChild(this.moveTransitionVariablePrefab, "MoveTransitionVariable_" + objectData.uuid);
				VariableMoveSceneTransitionScriptObject moveTransitionScript = currentlyCreatedObject.GetComponent<VariableMoveSceneTransitionScriptObject>();
				moveTransitionScript.transition.animMode = LoadPageAnimationMode.Move;
				// The direction strings are LEFT, RIGHT, TOP and BOTTOM, and any other string
				// keeps the prefab's direction. The animation mode and the controller are set in
				// every case.
				moveTransitionScript.transition.moveController = this.sceneFactory.moveController;
				switch (objectData.outMode_default) {
				case "LEFT":
					moveTransitionScript.transition.direction = WelreNia.AnimDirection.Left;
					break;
				case "RIGHT":
					moveTransitionScript.transition.direction = WelreNia.AnimDirection.Right;
					break;
				case "TOP":
					moveTransitionScript.transition.direction = WelreNia.AnimDirection.Top;
					break;
				case "BOTTOM":
					moveTransitionScript.transition.direction = WelreNia.AnimDirection.Bottom;
					break;
				}
				break;
			case TigerScriptObjectType.VARIABLE_PAGE_CURL_SCENE_TRANSITION_ID:
				currentlyCreatedObject = objectParent.AddChild(this.pagecurlTransitionVariablePrefab, "PageCurlTransitionVariable_" + objectData.uuid);
				VariablePageCurlSceneTransitionScriptObject pagecurlTransitionScript = currentlyCreatedObject.GetComponent<VariablePageCurlSceneTransitionScriptObject>();
				// Page curl takes no direction. Only the mode and the page-flip setup are set.
				pagecurlTransitionScript.transition.animMode = LoadPageAnimationMode.PageFlip;
				pagecurlTransitionScript.transition.pageFlipSetup = this.sceneFactory.pageSetup;
				break;
			case TigerScriptObjectType.MATH_FUNCTIONS_ID:	
				// Math, trigonometry, modulo, angle, rect and screen-value nodes are parented
				// under the event object, not ObjectParent.
				currentlyCreatedObject = eventGameObject.AddChild(this.mathFunctionVariablePrefab, "MathVariable_" + objectData.uuid);
				VariableMathFunctionsScriptObject mathFunctionScriptObject = currentlyCreatedObject.GetComponent<VariableMathFunctionsScriptObject>();
				// Nine function names are accepted. An unrecognized string keeps the prefab's
				// mode.
				switch (objectData.outMode_default) {
				case "FLOOR":
					mathFunctionScriptObject.mode = MathMode.Floor;
					break;
				case "CEILING":
					mathFunctionScriptObject.mode = MathMode.Ceiling;
					break;
				case "ROUND":
					mathFunctionScriptObject.mode = MathMode.Round;
					break;
				case "ABS":
					mathFunctionScriptObject.mode = MathMode.Abs;
					break;
				case "INVERT":
					mathFunctionScriptObject.mode = MathMode.Invert;
					break;
				case "SQUARE":
					mathFunctionScriptObject.mode = MathMode.Square;
					break;
				case "CUBE":
					mathFunctionScriptObject.mode = MathMode.Cube;
					break;
				case "SQUARE_ROOT":
					mathFunctionScriptObject.mode = MathMode.SquareRoot;
					break;
				case "CUBE_ROOT":
					mathFunctionScriptObject.mode = MathMode.CubeRoot;
					break;
				}
				break;
			case TigerScriptObjectType.TRIGONOMETRY_ID:
				currentlyCreatedObject = eventGameObject.AddChild(this.trigonometryVariablePrefab, "TrigonometryVariable_" + objectData.uuid);
				VariableTrigonometryFunctionsScriptObject trigonometryScriptObject = currentlyCreatedObject.GetComponent<VariableTrigonometryFunctionsScriptObject>();
				// Nine names are accepted, including COTAN, SEC and COSEC besides the basic and
				// inverse functions. Any other string keeps the prefab's mode.
				switch (objectData.outMode_default) {
				case "SIN":
					trigonometryScriptObject.mode = TrigonometryMode.Sin;
					break;
				case "COS":
					trigonometryScriptObject.mode = TrigonometryMode.Cos;
					break;
				case "TAN":
					trigonometryScriptObject.mode = TrigonometryMode.Tan;
					break;
				case "COTAN":
					trigonometryScriptObject.mode = TrigonometryMode.CoTan;
					break;
				case "ASIN":
					trigonometryScriptObject.mode = TrigonometryMode.ASin;
					break;
				case "ACOS":
					trigonometryScriptObject.mode = TrigonometryMode.ACos;
					break;
				case "ATAN":
					trigonometryScriptObject.mode = TrigonometryMode.ATan;
					break;
				case "SEC":
					trigonometryScriptObject.mode = TrigonometryMode.Sec;
					break;
				case "COSEC":
					trigonometryScriptObject.mode = TrigonometryMode.CoSec;
					break;
				}
				break;
			case TigerScriptObjectType.MODULO_MATH_ID:		
				// Modulo takes its two operands from in_valueA and in_valueB in ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.moduloVariablePrefab, "ModuloVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.ANGLE_CONVERSION_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.angleConversionVariablePrefab, "AngleConversionVariable_" + objectData.uuid);
				VariableAngleConversionScriptObject angleConvertScriptObject = currentlyCreatedObject.GetComponent<VariableAngleConversionScriptObject>();
				// Any other string selects radians to degrees.
				if (objectData.outMode_default == "DEG TO RAD") {
					angleConvertScriptObject.mode = AngleConversionMode.DegreeToRadians;
				} else {
					angleConvertScriptObject.mode = AngleConversionMode.RadiansToDegree;
				}
				break;
			case TigerScriptObjectType.VARIABLE_Rect_ID:
				// Rect creation gets its x, y, width and height inputs in ConnectObject.
				currentlyCreatedObject = eventGameObject.AddChild(this.createRectVariablePrefab, "CreateRectVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.VARIABLE_Get_Rect_Values_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.getRectValuesVariablePrefab, "GetRectValueVariable_" + objectData.uuid);
				break;
			case TigerScriptObjectType.Get_Visible_Screen_Rectangle_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.getVisibleRectVariablePrefab, "GetVisibleRectVariable_" + objectData.uuid);
				VariableGetVisibleRectScriptObject getVisibleRect = currentlyCreatedObject.GetComponent<VariableGetVisibleRectScriptObject>();
				// The visible-rect variable needs the AR model and coordinator from the factory.
				getVisibleRect.arModel = this.arModel;
				getVisibleRect.coordinator = this.coordinator;
				break;
			case TigerScriptObjectType.Get_Object_Values_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.getObjectValuesVariablePrefab, "GetObjectValuesVariable_" + objectData.uuid);
				VariableGetObjectValuesScriptObject getObjectValue = currentlyCreatedObject.GetComponent<VariableGetObjectValuesScriptObject>();
				// Anything other than "CURRENT" selects default values.
				if (objectData.outMode_default == "CURRENT") {
					getObjectValue.mode = CurrentDefaultMode.Current;
				} else {
					getObjectValue.mode = CurrentDefaultMode.Default;
				}
				break;
			case TigerScriptObjectType.Get_Active_Scene_Name_ID:	
				currentlyCreatedObject = eventGameObject.AddChild(this.getSceneNameVariablePrefab, "GetSceneNameVariable_" + objectData.uuid);
				break;
			}
				
			// Object types with no case above are skipped, so nothing can link to their uuid. A
			// prefab without a ScriptObject component is also left out of the map.
			if(currentlyCreatedObject != null){
				// One lookup of the base ScriptObject covers every case above, so the uuid, the
				// script list and the map are all filled in one place.
				ScriptObject script = currentlyCreatedObject.GetComponent<ScriptObject>();
				if (script != null)
				{
					script.uuid = objectData.uuid;
					this.tigerScript.scriptObjects.Add (script);
					// A uuid already in the map, whether from another object or from the event,
					// makes Add throw and stops the template build partway.
					this.scriptObjectByUUID.Add (script.uuid, script);
				}
			}
		}

		/// <summary>
		/// Links the event's output actions and input references. The uuid map must already hold
		/// every object of the script.
		/// </summary>
		private void ConnectEvent(ScriptData.TigerObject eventData)
		{
			// Only the event's own type is handled. An event type with no case is left
			// unconnected.
			switch (eventData.type) 
			{
			case TigerScriptObjectType.EVENT_Animation_ID:
				// The prefab chosen in CreateEvent for this type must carry this component, or the
				// assignments below fail on null.
				EventAnimationScriptObject animationEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventAnimationScriptObject>();
				if (eventData.outAction_started != null) {
					// Event outputs are looked up without a ContainsKey guard. A missing uuid
					// throws KeyNotFoundException, and a target that is not an action throws
					// InvalidCastException.
					animationEvent.started = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_started];
				}
				if (eventData.outAction_stopped != null) {
					animationEvent.stopped = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_stopped];
				}
				if (eventData.outAction_paused != null) {
					animationEvent.paused = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_paused];
				}
				if (eventData.outAction_resumed != null) {
					animationEvent.resumed = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_resumed];
				}
				if (eventData.outAction_didEndLoop != null) {
					animationEvent.didEndLoop = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_didEndLoop];
				}
				if (eventData.outAction_didEndDelay != null) {
					animationEvent.didEndDelay = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_didEndDelay];
				}
				if (eventData.outAction_ended != null) {
					animationEvent.ended = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_ended];
				}
				if (eventData.in_animation != null) {
					// Input references have the form "<uuid>.<output name>". For example,
					// "n12.value" links object n12 through its output "value". A reference without
					// a dot has no second part, so the [1] lookup throws.
					string[] inString = eventData.in_animation.Split ('.');
					// The animation input is stored as a plain ScriptObject without a cast, so any
					// object type is accepted. The output name after the dot is kept as a string.
					animationEvent.animationObject = this.scriptObjectByUUID [inString [0]];
					animationEvent.animationObjectOut = inString [1];
				}
				break;

			case TigerScriptObjectType.EVENT_Touch_Node_ID:
				// Touch-node outputs use the same begin, hold and release keys as touch-screen
				// events, plus an object input.
				EventTouchNodeScriptObject touchEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventTouchNodeScriptObject>();
				if (eventData.outAction_touchBegin != null) {
					touchEvent.outActionTouchBegin = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchBegin];
				}
				if (eventData.outAction_touchHold != null) {
					touchEvent.outActionTouchHold = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchHold];
				}
				if (eventData.outAction_touchRelease != null) {
					touchEvent.outActionTouchRelease = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchRelease];
				}
				if (eventData.in_object != null) {
					// The touched object is given as a reference to a node object, not as a scene
					// node directly.
					string[] inString = eventData.in_object.Split ('.');
					touchEvent.inObject = this.scriptObjectByUUID [inString [0]];
					touchEvent.inObjectOut = inString [1];
				}
				break;
			case TigerScriptObjectType.EVENT_Touch_Screen_ID:
				// Touch-screen events have no object input. They only route begin, hold and
				// release.
				EventTouchScreenScriptObject touchScreenEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventTouchScreenScriptObject>();
				if (eventData.outAction_touchBegin != null) {
					touchScreenEvent.outActionTouchBegin = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchBegin];
				}
				if (eventData.outAction_touchHold != null) {
					touchScreenEvent.outActionTouchHold = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchHold];
				}
				if (eventData.outAction_touchRelease != null) {
					touchScreenEvent.outActionTouchRelease = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_touchRelease];
				}
				break;
			case TigerScriptObjectType.EVENT_Enter_Frame_ID:			
				// Enter-frame, scene-start and visible-area events each have a single output,
				// taken from outAction_default.
				EventEnterFrameScriptObject enterFrameEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventEnterFrameScriptObject>();
				if (eventData.outAction_default != null) {
					enterFrameEvent.outAction = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_default];
				}
				break;
			case TigerScriptObjectType.EVENT_Scene_Start_ID:
				EventSceneStartScriptObject sceneStartEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventSceneStartScriptObject>();
				if (eventData.outAction_default != null) {
					sceneStartEvent.outAction = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_default];
				}
				break;
			case TigerScriptObjectType.EVENT_Fullscreen_Mode_Changed_ID:
				// Fullscreen events branch to outAction_on and outAction_off.
				EventFullscreenModeChangedScriptObject fullscreenEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventFullscreenModeChangedScriptObject>();
				if (eventData.outAction_on != null) {
					fullscreenEvent.outActionOn = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_on];
				}
				if (eventData.outAction_off != null) {
					fullscreenEvent.outActionOff = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_off];
				}
				break;
			case TigerScriptObjectType.EVENT_Visible_Area_Changed_ID:
				EventVisibleAreaChangeScriptObject visibleAreaEvent = this.tigerScript.tigerEvent.gameObject.GetComponent<EventVisibleAreaChangeScriptObject>();
				if (eventData.outAction_default != null) {
					visibleAreaEvent.outAction = (ActionScriptObject)this.scriptObjectByUUID [eventData.outAction_default];
				}
				break;
			}
		}

		/// <summary>
		/// Fills in inputs and outputs for one object. Objects that were skipped during creation
		/// are ignored here.
		/// </summary>
		private void ConnectObject(ScriptData.TigerObject objectData)
		{
			// An object with no map entry, because its type had no case or its prefab had no
			// ScriptObject, is skipped without error. This differs from missing references inside
			// an object, which throw.
			if (this.scriptObjectByUUID.ContainsKey (objectData.uuid)) {
				ScriptObject objectScript = this.scriptObjectByUUID [objectData.uuid];
				// Null when the object has no ActionScriptObject component, and the next check
				// then skips it even if outAction_default is set.
				ActionScriptObject action = objectScript.GetComponent<ActionScriptObject>();
				// set default(out) values
				if (objectData.outAction_default != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_default) && action) {
					action.genericOutAction = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_default];
				}
				// Shared by every case below, and each split overwrites it.
				string[] inString;

				// Inputs below are looked up without a ContainsKey guard and split on the dot, so
				// each must name an existing uuid, while branch outputs are guarded. Types with no
				// case here, such as combine-flow actions, plain variables, constants, tags, self
				// objects and scene or project variables, receive only the generic output.
				switch (objectData.type) 
				{
				case TigerScriptObjectType.ACTION_Set_Animation_State_ID:
					// The cast relies on the prefab for this type carrying this component.
					ActionSetAnimationStateScriptObject setAction = (ActionSetAnimationStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						setAction.inAnimation = this.scriptObjectByUUID [inString [0]];
						setAction.inAnimationOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Animation_State_ID:
					ActionGetAnimationStateScriptObject getActionAnimationState = (ActionGetAnimationStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						getActionAnimationState.inAnimation = this.scriptObjectByUUID [inString [0]];
						getActionAnimationState.inAnimationOut = inString [1];
					}
					// Branch outputs are guarded by ContainsKey, so a dangling true or false link
					// is left unset instead of throwing.
					if (objectData.out_true != null && this.scriptObjectByUUID.ContainsKey (objectData.out_true)) {
						getActionAnimationState.outTrue = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_true];
					}
					if (objectData.out_false != null && this.scriptObjectByUUID.ContainsKey (objectData.out_false)) {
						getActionAnimationState.outFalse = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_false];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Animation_Frame_ID:
					ActionSetAnimationProgressScriptObject setActionAnimationProgress = (ActionSetAnimationProgressScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						setActionAnimationProgress.inAnimation = this.scriptObjectByUUID [inString [0]];
						setActionAnimationProgress.inAnimationOut = inString [1];
					}
					// The frame action reads its value from in_frame, while the progress action
					// reads in_value. Both end up in inValue.
					if (objectData.in_frame != null) {
						inString = objectData.in_frame.Split ('.');
						setActionAnimationProgress.inValue = this.scriptObjectByUUID [inString [0]];
						setActionAnimationProgress.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Play_Animation_ID:
					ActionSetAnimationStateScriptObject playAction = (ActionSetAnimationStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						playAction.inAnimation = this.scriptObjectByUUID [inString [0]];
						playAction.inAnimationOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Animation_Progress_ID:
					// Progress takes its amount from in_value. Its unit comes from the mode set at
					// creation.
					ActionSetAnimationProgressScriptObject setActionAnimFrame = (ActionSetAnimationProgressScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						setActionAnimFrame.inAnimation = this.scriptObjectByUUID [inString [0]];
						setActionAnimFrame.inAnimationOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						setActionAnimFrame.inValue = this.scriptObjectByUUID [inString [0]];
						setActionAnimFrame.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Node_Position_ID:
					// Position and scale read a vector from in_Vector3, while rotation reads a
					// quaternion from in_quaternion.
					ActionSetNodePositionScriptObject setActionPosition = (ActionSetNodePositionScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActionPosition.inObject = this.scriptObjectByUUID [inString [0]];
						setActionPosition.inObjectOut = inString [1];
					}
					if (objectData.in_Vector3 != null) {
						inString = objectData.in_Vector3.Split ('.');
						setActionPosition.inVec3 = this.scriptObjectByUUID [inString [0]];
						setActionPosition.inVec3Out = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Node_Rotation_ID:
					ActionSetNodeRotationScriptObject setActionRotation = (ActionSetNodeRotationScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActionRotation.inObject = this.scriptObjectByUUID [inString [0]];
						setActionRotation.inObjectOut = inString [1];
					}
					if (objectData.in_quaternion != null) {
						inString = objectData.in_quaternion.Split ('.');
						setActionRotation.inQuat = this.scriptObjectByUUID [inString [0]];
						setActionRotation.inQuatOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Node_Scale_ID:
					ActionSetNodeScaleScriptObject setActioScale = (ActionSetNodeScaleScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActioScale.inObject = this.scriptObjectByUUID [inString [0]];
						setActioScale.inObjectOut = inString [1];
					}
					if (objectData.in_Vector3 != null) {
						inString = objectData.in_Vector3.Split ('.');
						setActioScale.inVec3 = this.scriptObjectByUUID [inString [0]];
						setActioScale.inVec3Out = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Node_Opacity_ID:
					// Opacity and active-state actions pair an object input with a value input
					// taken from in_value.
					ActionSetNodeOpacityScriptObject setActionOpacity = (ActionSetNodeOpacityScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActionOpacity.inObject = this.scriptObjectByUUID [inString [0]];
						setActionOpacity.inObjectOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						setActionOpacity.inValue = this.scriptObjectByUUID [inString [0]];
						setActionOpacity.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Object_To_Default_Image_ID:
					ActionSetNodeToDefaultImageScriptObject setActionToDefault = (ActionSetNodeToDefaultImageScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActionToDefault.inObject = this.scriptObjectByUUID [inString [0]];
						setActionToDefault.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Object_Type_ID:
					ActionGetObjectTypeScriptObject objectTypeAction = (ActionGetObjectTypeScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						objectTypeAction.inObject = this.scriptObjectByUUID [inString [0]];
						objectTypeAction.inObjectOut = inString [1];
					}
					// Four type branches are wired. Each is optional and is left unset when its
					// uuid is unknown.
					if (objectData.outAction_image != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_image)) {
						objectTypeAction.outActionImage = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_image];
					}
					if (objectData.outAction_node != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_node)) {
						objectTypeAction.outActionNode = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_node];
					}
					if (objectData.outAction_bezier != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_bezier)) {
						objectTypeAction.outActionBezier = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_bezier];
					}
					if (objectData.outAction_text != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_text)) {
						objectTypeAction.outActionText = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_text];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Number_Variable_ID:
					ActionSetNumberVariableValue setNumberVariable = (ActionSetNumberVariableValue)this.scriptObjectByUUID [objectData.uuid];
					// in_varReference names the variable to change and in_varValue the value to
					// write, and either may be absent.
					if (objectData.in_varReference != null) {
						inString = objectData.in_varReference.Split ('.');
						setNumberVariable.inVariableReference = this.scriptObjectByUUID [inString [0]];
						setNumberVariable.inVariableReferenceOut = inString [1];
					}
					if (objectData.in_varValue != null) {
						inString = objectData.in_varValue.Split ('.');
						setNumberVariable.inVariableNewValue = this.scriptObjectByUUID [inString [0]];
						setNumberVariable.inVariableNewValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_String_Variable_ID:
					ActionSetStringVariableValue setStringVariable = (ActionSetStringVariableValue)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_varReference != null) {
						inString = objectData.in_varReference.Split ('.');
						setStringVariable.inVariableReference = this.scriptObjectByUUID [inString [0]];
						setStringVariable.inVariableReferenceOut = inString [1];
					}
					if (objectData.in_varValue != null) {
						inString = objectData.in_varValue.Split ('.');
						setStringVariable.inVariableNewValue = this.scriptObjectByUUID [inString [0]];
						setStringVariable.inVariableNewValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Compare_Numbers_ID:
					// Both operands are optional inputs, and an absent one leaves that side
					// unlinked.
					ActionCompareNumbersScriptObject compareAction = (ActionCompareNumbersScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_a_number != null) {
						inString = objectData.in_a_number.Split ('.');
						compareAction.inA = this.scriptObjectByUUID [inString [0]];
						compareAction.inAOut = inString [1];
					}
					if (objectData.in_b_number != null) {
						inString = objectData.in_b_number.Split ('.');
						compareAction.inB = this.scriptObjectByUUID [inString [0]];
						compareAction.inBOut = inString [1];
					}
					if (objectData.out_true != null && this.scriptObjectByUUID.ContainsKey (objectData.out_true)) {
						compareAction.outTrue = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_true];
					}
					if (objectData.out_false != null && this.scriptObjectByUUID.ContainsKey (objectData.out_false)) {
						compareAction.outFalse = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_false];
					}
					break;
				case TigerScriptObjectType.ACTION_Add_Tags_On_Object_ID:
					ActionAddTagsOnObjectScriptObject addTagAction = (ActionAddTagsOnObjectScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						addTagAction.inNode = this.scriptObjectByUUID [inString [0]];
						addTagAction.inNodeOut = inString [1];
					}
					if (objectData.in_tag != null) {
						// Tags are appended in pairs, so inTag[i] and inTagOut[i] always belong
						// together. The lists grow with each call, and each template is connected
						// once.
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							addTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							addTagAction.inTagOut.Add (inString [1]);
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Remove_Tags_On_Object_ID:
					ActionRemoveTagsOnObjectScriptObject removeTagAction = (ActionRemoveTagsOnObjectScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						removeTagAction.inNode = this.scriptObjectByUUID [inString [0]];
						removeTagAction.inNodeOut = inString [1];
					}
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							removeTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							removeTagAction.inTagOut.Add (inString [1]);
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Object_Has_Tags_ID:
					// Has-tags combines the tag list with a true or false branch. The choice
					// between All and Any was fixed at creation.
					ActionObjectHasTagsScriptObject hasTagAction = (ActionObjectHasTagsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						hasTagAction.inNode = this.scriptObjectByUUID [inString [0]];
						hasTagAction.inNodeOut = inString [1];
					}
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							hasTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							hasTagAction.inTagOut.Add (inString [1]);
						}
					}
					if (objectData.out_true != null && this.scriptObjectByUUID.ContainsKey (objectData.out_true)) {
						hasTagAction.out_True = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_true];
					}
					if (objectData.out_false != null && this.scriptObjectByUUID.ContainsKey (objectData.out_false)) {
						hasTagAction.out_False = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_false];
					}
					break;
				case TigerScriptObjectType.ACTION_Loop_Through_Objects_With_Tags_ID:
					// The loop takes only tags, with no object input. It searches the scene that
					// is set on copies in ConnectSceneAndScript.
					ActionLoopThroughObjectsWithTagsScriptObject loopTagAction = (ActionLoopThroughObjectsWithTagsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							loopTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							loopTagAction.inTagOut.Add (inString [1]);
						}
					}
					if (objectData.out_forEach != null && this.scriptObjectByUUID.ContainsKey (objectData.out_forEach)) {
						loopTagAction.out_forEachAction = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_forEach];
					}
					if (objectData.out_ended != null && this.scriptObjectByUUID.ContainsKey (objectData.out_ended)) {
						loopTagAction.out_endedAction = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_ended];
					}
					break;
				case TigerScriptObjectType.ACTION_Add_Tags_On_Animation_ID:
					ActionAddTagsOnAnimationScriptObject addAnimationTagAction = (ActionAddTagsOnAnimationScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						addAnimationTagAction.inAnimation = this.scriptObjectByUUID [inString [0]];
						addAnimationTagAction.inAnimationOut = inString [1];
					}
					if (objectData.in_tag != null) {
						foreach (string animationTag in objectData.in_tag) {
							inString = animationTag.Split ('.');
							addAnimationTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							addAnimationTagAction.inTagOut.Add (inString [1]);
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Remove_Tags_On_Animation_ID:
					ActionRemoveTagsOnAnimationScriptObject removeAnimationTagAction = (ActionRemoveTagsOnAnimationScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						removeAnimationTagAction.inAnimation = this.scriptObjectByUUID [inString [0]];
						removeAnimationTagAction.inAnimationOut = inString [1];
					}
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							removeAnimationTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							removeAnimationTagAction.inTagOut.Add (inString [1]);
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Animation_Has_Tags_ID:
					ActionAnimationHasTagsScriptObject hasAnimationTagAction = (ActionAnimationHasTagsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						hasAnimationTagAction.inAnimation = this.scriptObjectByUUID [inString [0]];
						hasAnimationTagAction.inAnimationOut = inString [1];
					}
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							hasAnimationTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							hasAnimationTagAction.inTagOut.Add (inString [1]);
						}
					}
					if (objectData.out_true != null && this.scriptObjectByUUID.ContainsKey (objectData.out_true)) {
						hasAnimationTagAction.out_True = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_true];
					}
					if (objectData.out_false != null && this.scriptObjectByUUID.ContainsKey (objectData.out_false)) {
						hasAnimationTagAction.out_False = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_false];
					}
					break;
				case TigerScriptObjectType.ACTION_Loop_Through_Animations_With_Tags_ID:
					// Animation tag loops mirror the object tag loop, with their scene also set on
					// copies.
					ActionLoopThroughAnimationsWithTagsScriptObject loopAnimationTagAction = (ActionLoopThroughAnimationsWithTagsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_tag != null) {
						foreach (string tag in objectData.in_tag) {
							inString = tag.Split ('.');
							loopAnimationTagAction.inTag.Add (this.scriptObjectByUUID [inString [0]]);
							loopAnimationTagAction.inTagOut.Add (inString [1]);
						}
					}
					if (objectData.out_forEach != null && this.scriptObjectByUUID.ContainsKey (objectData.out_forEach)) {
						loopAnimationTagAction.out_forEachAction = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_forEach];
					}
					if (objectData.out_ended != null && this.scriptObjectByUUID.ContainsKey (objectData.out_ended)) {
						loopAnimationTagAction.out_endedAction = (ActionScriptObject)this.scriptObjectByUUID [objectData.out_ended];
					}
					break;
				case TigerScriptObjectType.ACTION_For_Loop_ID:
					// Start, end, step and break are independent optional inputs.
					ActionForLoopScriptObject forloopAction = (ActionForLoopScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_start != null) {
						inString = objectData.in_start.Split ('.');
						forloopAction.inStart = this.scriptObjectByUUID [inString [0]];
						forloopAction.inStartOut = inString [1];
					}
					if (objectData.in_end != null) {
						inString = objectData.in_end.Split ('.');
						forloopAction.inEnd = this.scriptObjectByUUID [inString [0]];
						forloopAction.inEndOut = inString [1];
					}
					if (objectData.in_step != null) {
						inString = objectData.in_step.Split ('.');
						forloopAction.inStep = this.scriptObjectByUUID [inString [0]];
						forloopAction.inStepOut = inString [1];
					}
					if (objectData.in_break != null) {
						inString = objectData.in_break.Split ('.');
						forloopAction.inBreak = this.scriptObjectByUUID [inString [0]];
						forloopAction.inBreakOut = inString [1];
					}
					// The loop's finish branch is optional and guarded.
					if (objectData.outAction_ended != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_ended)) {
						forloopAction.ended = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_ended];
					}
					break;
				case TigerScriptObjectType.ACTION_Load_Scene_ID:
					// Scene name and transition are both optional inputs.
					ActionLoadSceneScriptObject loadSceneAction = (ActionLoadSceneScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_sceneName != null) {
						inString = objectData.in_sceneName.Split ('.');
						loadSceneAction.inSceneName = this.scriptObjectByUUID [inString [0]];
						loadSceneAction.inSceneNameOut = inString [1];
					}
					if (objectData.in_transition != null) {
						inString = objectData.in_transition.Split ('.');
						loadSceneAction.inTransition = this.scriptObjectByUUID [inString [0]];
						loadSceneAction.inTransitionOut = inString [1];
					}
					// Scene loading needs the scene model, which is assigned at connect time.
					loadSceneAction.sceneModel = this.sceneModel;
					break;
				case TigerScriptObjectType.ACTION_Delete_Node_ID:
					ActionDeleteNodeScriptObject deleteAction = (ActionDeleteNodeScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						deleteAction.inObject = this.scriptObjectByUUID [inString [0]];
						deleteAction.inObjectOut = inString [1];
					}
					// Deletion goes through the shared delayed destroyer.
					deleteAction.destroyer = this.destroyer;
					break;
				case TigerScriptObjectType.ACTION_Duplicate_Node_ID:
					// Duplication links only the object to be copied.
					ActionDuplicateNodeScriptObject duplcicateAction = (ActionDuplicateNodeScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						duplcicateAction.inObject = this.scriptObjectByUUID [inString [0]];
						duplcicateAction.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Set_Node_Active_State_ID:
					ActionSetNodeActiveStateScriptObject setActionActiveState = (ActionSetNodeActiveStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						setActionActiveState.inObject = this.scriptObjectByUUID [inString [0]];
						setActionActiveState.inObjectOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						setActionActiveState.inValue = this.scriptObjectByUUID [inString [0]];
						setActionActiveState.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Device_Type_ID:
					// Desktop, iOS and Android paths are separate guarded branches, and any of
					// them may stay unset.
					ActionGetDeviceScriptObject getActionDeviceType = (ActionGetDeviceScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.outAction_desktop != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_desktop)) {
						getActionDeviceType.outDesktopPath = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_desktop];
					}
					if (objectData.outAction_ios != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_ios)) {
						getActionDeviceType.outIosPath = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_ios];
					}
					if (objectData.outAction_android != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_android)) {
						getActionDeviceType.outAndroidPath = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_android];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Fullscreen_Mode_ID:
					// The fullscreen and sound-state getters all use the outAction_on and
					// outAction_off keys.
					ActionGetFullscreenModeScriptObject getActionFullscreenMode = (ActionGetFullscreenModeScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.outAction_on != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_on)) {
						getActionFullscreenMode.outActionOn = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_on];
					}
					if (objectData.outAction_off != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_off)) {
						getActionFullscreenMode.outActionOff = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_off];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Narrator_Sound_State_ID:
					ActionGetNarratorSoundStateScriptObject getActionSpeakerSoundState = (ActionGetNarratorSoundStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.outAction_on != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_on)) {
						getActionSpeakerSoundState.outActionOn = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_on];
					}
					if (objectData.outAction_off != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_off)) {
						getActionSpeakerSoundState.outActionOff = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_off];
					}
					break;
				case TigerScriptObjectType.ACTION_Get_Sounds_State_ID:
					ActionGetNonNarratorSoundsSoundStateScriptObject getActionSoundState = (ActionGetNonNarratorSoundsSoundStateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.outAction_on != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_on)) {
						getActionSoundState.outActionOn = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_on];
					}
					if (objectData.outAction_off != null && this.scriptObjectByUUID.ContainsKey (objectData.outAction_off)) {
						getActionSoundState.outActionOff = (ActionScriptObject)this.scriptObjectByUUID [objectData.outAction_off];
					}
					break;
				case TigerScriptObjectType.ACTION_Debug_Log_Number_ID:
					ActionDebugLogNumberScriptObject debugNumberAction = (ActionDebugLogNumberScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						debugNumberAction.inValue = this.scriptObjectByUUID [inString [0]];
						debugNumberAction.inValueOut = inString [1];
						// The prefix is read only when a value input exists. An empty or blank
						// prefix is skipped.
						if(!objectData.in_prefix.NullOrEmptyOrWhiteSpaceOnly()){
							inString = objectData.in_prefix.Split ('.');
							debugNumberAction.inPrefix = this.scriptObjectByUUID [inString [0]];
							debugNumberAction.inPrefixOut = inString [1];
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Debug_Log_String_ID:
					ActionDebugLogStringScriptObject debugStringAction = (ActionDebugLogStringScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						debugStringAction.inValue = this.scriptObjectByUUID [inString [0]];
						debugStringAction.inValueOut = inString [1];
						// Only a null prefix is skipped here. An empty string is still split and
						// looked up.
						if (objectData.in_prefix != null) {
							inString = objectData.in_prefix.Split ('.');
							debugStringAction.inPrefix = this.scriptObjectByUUID [inString [0]];
							debugStringAction.inPrefixOut = inString [1];
						}
					}
					break;
				case TigerScriptObjectType.ACTION_Debug_Log_Object_Tags_ID:
					ActionDebugLogObjectTagsScriptObject debugTagAction = (ActionDebugLogObjectTagsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						debugTagAction.inNode = this.scriptObjectByUUID [inString [0]];
						debugTagAction.inNodeOut = inString [1];
						// The tag debug prefix is read only when an object input exists.
						if (objectData.in_prefix != null) {
							inString = objectData.in_prefix.Split ('.');
							debugTagAction.inPrefix = this.scriptObjectByUUID [inString [0]];
							debugTagAction.inPrefixOut = inString [1];
						}
					}
					break;


				// Random ranges read their bounds from in_AName and in_BName, the same keys the
				// compute and add-strings nodes use.
				case TigerScriptObjectType.VARIABLE_Random_Int_Number_ID:
					VariableRandomIntScriptObject randomInt = (VariableRandomIntScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_AName != null) {
						inString = objectData.in_AName.Split ('.');
						randomInt.inObjectA = this.scriptObjectByUUID [inString [0]];
						randomInt.inObjectAOut = inString [1];
					}
					if (objectData.in_BName != null) {
						inString = objectData.in_BName.Split ('.');
						randomInt.inObjectB = this.scriptObjectByUUID [inString [0]];
						randomInt.inObjectBOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Random_Float_Number_ID:
					VariableRandomFloatScriptObject randomFloat = (VariableRandomFloatScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_AName != null) {
						inString = objectData.in_AName.Split ('.');
						randomFloat.inObjectA = this.scriptObjectByUUID [inString [0]];
						randomFloat.inObjectAOut = inString [1];
					}
					if (objectData.in_BName != null) {
						inString = objectData.in_BName.Split ('.');
						randomFloat.inObjectB = this.scriptObjectByUUID [inString [0]];
						randomFloat.inObjectBOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_Get_Object_Position_ID:
					// Getter nodes link only the object they read from. The LOCAL or WORLD mode
					// was fixed at creation.
					VariableGetObjectPositionScriptObject getPositionVariable = (VariableGetObjectPositionScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						getPositionVariable.inObject = this.scriptObjectByUUID [inString [0]];
						getPositionVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_Get_Object_Rotation_ID:
					VariableGetObjectRotationScriptObject getRotationVariable = (VariableGetObjectRotationScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						getRotationVariable.inObject = this.scriptObjectByUUID [inString [0]];
						getRotationVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_Get_Object_Scale_ID:
					VariableGetObjectScaleScriptObject getScaleVariable = (VariableGetObjectScaleScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						getScaleVariable.inObject = this.scriptObjectByUUID [inString [0]];
						getScaleVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_Get_Object_Opacity_ID:
					VariableGetObjectOpacityScriptObject getOpacityVariable = (VariableGetObjectOpacityScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						getOpacityVariable.inObject = this.scriptObjectByUUID [inString [0]];
						getOpacityVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_CONVERT_POSITION_COORDINATE_ID:
					// Converters take the object that defines the space and the value to convert.
					VariableConvertPositionCoordinateScriptObject convertPositionVariable = (VariableConvertPositionCoordinateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						convertPositionVariable.inObject = this.scriptObjectByUUID [inString [0]];
						convertPositionVariable.inObjectOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						convertPositionVariable.inValue = this.scriptObjectByUUID [inString [0]];
						convertPositionVariable.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_CONVERT_ROTATION_COORDINATE_ID:
					VariableConvertRotationCoordinateScriptObject convertRotationVariable = (VariableConvertRotationCoordinateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						convertRotationVariable.inObject = this.scriptObjectByUUID [inString [0]];
						convertRotationVariable.inObjectOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						convertRotationVariable.inValue = this.scriptObjectByUUID [inString [0]];
						convertRotationVariable.inValueOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_CONVERT_SCALE_COORDINATE_ID:
					VariableConvertScaleCoordinateScriptObject convertScaleVariable = (VariableConvertScaleCoordinateScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						convertScaleVariable.inObject = this.scriptObjectByUUID [inString [0]];
						convertScaleVariable.inObjectOut = inString [1];
					}
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						convertScaleVariable.inValue = this.scriptObjectByUUID [inString [0]];
						convertScaleVariable.inValueOut = inString [1];
					}
					break;

				case TigerScriptObjectType.OBJECT_Animation_ID:
					// An animation reference is built from a node input and an animation-name
					// input.
					ObjectAnimationScriptObject animationObject = (ObjectAnimationScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						animationObject.inNode = this.scriptObjectByUUID [inString [0]];
						animationObject.inNodeOut = inString [1];
					}
					if (objectData.in_animationName != null) {
						inString = objectData.in_animationName.Split ('.');
						animationObject.inAnimationName = this.scriptObjectByUUID [inString [0]];
						animationObject.inAnimationNameOut = inString [1];
					}
					break;
				case TigerScriptObjectType.OBJECT_Node_ID:
					// A node reference takes only a name input here. Its scene is attached on each
					// copy.
					ObjectNodeScriptObject nodeObject = (ObjectNodeScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_objectName != null) {
						inString = objectData.in_objectName.Split ('.');
						nodeObject.inObjectName = this.scriptObjectByUUID [inString [0]];
						nodeObject.inObjectNameOut = inString [1];
					}
					break;

				case TigerScriptObjectType.VARIABLE_Compute_Number_Values_ID:
					VariableComputeNumbersScriptObject computeNumberVariable = (VariableComputeNumbersScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_AName != null) {
						inString = objectData.in_AName.Split ('.');
						computeNumberVariable.inObjectA = this.scriptObjectByUUID [inString [0]];
						computeNumberVariable.inObjectAOut = inString [1];
					}
					if (objectData.in_BName != null) {
						inString = objectData.in_BName.Split ('.');
						computeNumberVariable.inObjectB = this.scriptObjectByUUID [inString [0]];
						computeNumberVariable.inObjectBOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_VECTOR3_DISTANCE_ID:
					// Distance reads its two vectors from in_AVector and in_BVector.
					VariableVector3DistanceScriptObject vector3Distance = (VariableVector3DistanceScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_AVector != null) {
						inString = objectData.in_AVector.Split ('.');
						vector3Distance.inVec3A = this.scriptObjectByUUID [inString [0]];
						vector3Distance.inVec3AOut = inString [1];
					}
					if (objectData.in_BVector != null) {
						inString = objectData.in_BVector.Split ('.');
						vector3Distance.inVec3B = this.scriptObjectByUUID [inString [0]];
						vector3Distance.inVec3BOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Vector_3_ID:
					VariableVector3ScriptObject createVector3Variable = (VariableVector3ScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_xValue != null) {
						inString = objectData.in_xValue.Split ('.');
						// x, y and z are independent. A missing input leaves that component
						// unlinked.
						createVector3Variable.x = this.scriptObjectByUUID [inString [0]];
						createVector3Variable.xOut = inString [1];
					}
					if (objectData.in_yValue != null) {
						inString = objectData.in_yValue.Split ('.');
						createVector3Variable.y = this.scriptObjectByUUID [inString [0]];
						createVector3Variable.yOut = inString [1];
					}
					if (objectData.in_zValue != null) {
						inString = objectData.in_zValue.Split ('.');
						createVector3Variable.z = this.scriptObjectByUUID [inString [0]];
						createVector3Variable.zOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Quaternion_From_Euler_ID:
					VariableQuaternionFromEulerScriptObject createQuaternionVariable = (VariableQuaternionFromEulerScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_xValue != null) {
						inString = objectData.in_xValue.Split ('.');
						createQuaternionVariable.x = this.scriptObjectByUUID [inString [0]];
						createQuaternionVariable.xOut = inString [1];
					}
					if (objectData.in_yValue != null) {
						inString = objectData.in_yValue.Split ('.');
						createQuaternionVariable.y = this.scriptObjectByUUID [inString [0]];
						createQuaternionVariable.yOut = inString [1];
					}
					if (objectData.in_zValue != null) {
						inString = objectData.in_zValue.Split ('.');
						createQuaternionVariable.z = this.scriptObjectByUUID [inString [0]];
						createQuaternionVariable.zOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Get_Vector_3_Values_ID:
					// The vector to split comes from in_value and is stored with its output name
					// in vector3out.
					VariableGetVector3ValuesScriptObject getVector3Variable = (VariableGetVector3ValuesScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						getVector3Variable.vector3 = this.scriptObjectByUUID [inString [0]];
						getVector3Variable.vector3out = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Get_Quaternion_Euler_Degrees_Values_ID:
					VariableGetQuaternionPitchYawRollDegreesValuesScriptObject getQuaternionPitchYawRollVariable = (VariableGetQuaternionPitchYawRollDegreesValuesScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						getQuaternionPitchYawRollVariable.quaternion = this.scriptObjectByUUID [inString [0]];
						getQuaternionPitchYawRollVariable.quaternionOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Number_To_String_ID:
					// Number-to-string reads its number from in_value. The format mode was parsed
					// at creation.
					VariableNumberToStringScriptObject numberToString = (VariableNumberToStringScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						numberToString.inNumber = this.scriptObjectByUUID [inString [0]];
						numberToString.inNumberOut = inString [1];
					}
					break;
				case TigerScriptObjectType.STRING_TO_NUMBER_ID:
					// String-to-number is the only node that uses the in_string key.
					VariableStringToNumberScriptObject stringToNumberVariable = (VariableStringToNumberScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_string != null) {
						inString = objectData.in_string.Split ('.');
						stringToNumberVariable.inString = this.scriptObjectByUUID [inString [0]];
						stringToNumberVariable.inStringOut = inString [1];
					}
					break;
				case TigerScriptObjectType.STRING_TO_TAG_ID:
					// String-to-tag reads the tag name from in_value.
					VariableStringToTagScriptObject stringToTagVariable = (VariableStringToTagScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						stringToTagVariable.inTagName = this.scriptObjectByUUID [inString [0]];
						stringToTagVariable.inTagNameOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Add_Strings_Values_ID:
					VariableAddStringsScriptObject addStringVariable = (VariableAddStringsScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_AName != null) {
						inString = objectData.in_AName.Split ('.');
						addStringVariable.inObjectA = this.scriptObjectByUUID [inString [0]];
						addStringVariable.inObjectAOut = inString [1];
					}
					if (objectData.in_BName != null) {
						inString = objectData.in_BName.Split ('.');
						addStringVariable.inObjectB = this.scriptObjectByUUID [inString [0]];
						addStringVariable.inObjectBOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_On_Object_Number_ID:
					VariableOnObjectNumberScriptObject objectNumberVariable = (VariableOnObjectNumberScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						objectNumberVariable.inObject = this.scriptObjectByUUID [inString [0]];
						objectNumberVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_On_Object_String_ID:
					VariableOnObjectStringScriptObject objectStringVariable = (VariableOnObjectStringScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						objectStringVariable.inObject = this.scriptObjectByUUID [inString [0]];
						objectStringVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.CONSTANT_Get_Animation_Values_ID:
					VariableGetAnimationValuesScriptObject getAnimationValueVariable = (VariableGetAnimationValuesScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_animation != null) {
						inString = objectData.in_animation.Split ('.');
						getAnimationValueVariable.inAnimation = this.scriptObjectByUUID [inString [0]];
						getAnimationValueVariable.inAnimationOut = inString [1];
					}
					break;
				// All three transition variables take only a time input, from in_time.
				case TigerScriptObjectType.VARIABLE_FADE_SCENE_TRANSITION_ID:
					VariableFadeSceneTransitionScriptObject fadeTransitionVariable = (VariableFadeSceneTransitionScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_time != null) {
						inString = objectData.in_time.Split ('.');
						fadeTransitionVariable.inTime = this.scriptObjectByUUID [inString [0]];
						fadeTransitionVariable.inTimeOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_MOVE_SCENE_TRANSITION_ID:
					VariableMoveSceneTransitionScriptObject moveTransitionVariable = (VariableMoveSceneTransitionScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_time != null) {
						inString = objectData.in_time.Split ('.');
						moveTransitionVariable.inTime = this.scriptObjectByUUID [inString [0]];
						moveTransitionVariable.inTimeOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_PAGE_CURL_SCENE_TRANSITION_ID:
					VariablePageCurlSceneTransitionScriptObject pageCurlTransitionVariable = (VariablePageCurlSceneTransitionScriptObject)this.scriptObjectByUUID [objectData.uuid];
					if (objectData.in_time != null) {
						inString = objectData.in_time.Split ('.');
						pageCurlTransitionVariable.inTime = this.scriptObjectByUUID [inString [0]];
						pageCurlTransitionVariable.inTimeOut = inString [1];
					}
					break;
				
				case TigerScriptObjectType.MATH_FUNCTIONS_ID:
					VariableMathFunctionsScriptObject mathFunctionVariable = (VariableMathFunctionsScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						mathFunctionVariable.inObject = this.scriptObjectByUUID [inString [0]];
						mathFunctionVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.MODULO_MATH_ID:
					// Modulo uses in_valueA and in_valueB, not the in_AName and in_BName keys used
					// by compute.
					VariableModuloScriptObject moduloMathVariable = (VariableModuloScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_valueA != null) {
						inString = objectData.in_valueA.Split ('.');
						moduloMathVariable.inObjectA = this.scriptObjectByUUID [inString [0]];
						moduloMathVariable.inObjectAOut = inString [1];
					}
					if (objectData.in_valueB != null) {
						inString = objectData.in_valueB.Split ('.');
						moduloMathVariable.inObjectB = this.scriptObjectByUUID [inString [0]];
						moduloMathVariable.inObjectBOut = inString [1];
					}
					break;
				case TigerScriptObjectType.TRIGONOMETRY_ID:
					VariableTrigonometryFunctionsScriptObject trigonometryVariable = (VariableTrigonometryFunctionsScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						trigonometryVariable.inObject = this.scriptObjectByUUID [inString [0]];
						trigonometryVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.ANGLE_CONVERSION_ID:
					VariableAngleConversionScriptObject angleVariable = (VariableAngleConversionScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						angleVariable.inObject = this.scriptObjectByUUID [inString [0]];
						angleVariable.inObjectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Rect_ID:
					// Rect inputs map in_wValue and in_hValue to width and height.
					VariableRectScriptObject createRectVariable = (VariableRectScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_xValue != null) {
						inString = objectData.in_xValue.Split ('.');
						createRectVariable.x = this.scriptObjectByUUID [inString [0]];
						createRectVariable.xOut = inString [1];
					}
					if (objectData.in_yValue != null) {
						inString = objectData.in_yValue.Split ('.');
						createRectVariable.y = this.scriptObjectByUUID [inString [0]];
						createRectVariable.yOut = inString [1];
					}
					if (objectData.in_wValue != null) {
						inString = objectData.in_wValue.Split ('.');
						createRectVariable.width = this.scriptObjectByUUID [inString [0]];
						createRectVariable.widthOut = inString [1];
					}
					if (objectData.in_hValue != null) {
						inString = objectData.in_hValue.Split ('.');
						createRectVariable.height = this.scriptObjectByUUID [inString [0]];
						createRectVariable.heightOut = inString [1];
					}
					break;
				case TigerScriptObjectType.VARIABLE_Get_Rect_Values_ID:
					// The rect to split comes from in_value.
					VariableGetRectValuesScriptObject getRectValuesVariable = (VariableGetRectValuesScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_value != null) {
						inString = objectData.in_value.Split ('.');
						getRectValuesVariable.rect = this.scriptObjectByUUID [inString [0]];
						getRectValuesVariable.rectOut = inString [1];
					}
					break;
				case TigerScriptObjectType.Get_Object_Values_ID:
					VariableGetObjectValuesScriptObject getObjectValues = (VariableGetObjectValuesScriptObject)this.scriptObjectByUUID[objectData.uuid];
					if (objectData.in_object != null) {
						inString = objectData.in_object.Split ('.');
						getObjectValues.inObject = this.scriptObjectByUUID [inString [0]];
						getObjectValues.inObjectOut = inString [1];
					}
					break;
				}
			}
		}

		/// <summary>
		/// Wires one script copy to the scene under construction. It sets self nodes, then
		/// registers the scene manager with the matching event source. Finally it resets and
		/// configures the copy's variables.
		/// </summary>
		private void ConnectSceneAndScript(TBNode selfNode, TigerScript script, bool copied)
		{
			// Fetched once here. The animation and touch branches fetch the same scene again from
			// the factory.
			TBScene currentScene = this.sceneFactory.GetSceneUnderConstruction ();
			// Every self object in the copy points at the page node that owns this script.
			foreach (ObjectSelfScriptObject self in script.selfObjects) {
				// Self objects are set on the copy passed in, so two copies of one template each
				// point at their own page node.
				self.selfNode = selfNode;
			}

			// SCENE and SCRIPT
			if (script.tigerEvent is EventAnimationScriptObject) {
				// script to scene, save scriptManager to scene
				TBAnimationController[] allAnimations = this.sceneFactory.GetSceneUnderConstruction ().allAnimations.ToArray ();
				// Only the first animation is tested. All animations get the manager together in
				// the loop below, so if the first one has it, the scene has already been wired by
				// an earlier animation script.
				if (allAnimations.Length > 0 && allAnimations [0].scriptManager == null) {
					// Relies on CopyScriptIntoScene having set scriptsManagerGameObject for this
					// scene, which both callers do first.
					TigerScriptManager scriptManager = this.scriptsManagerGameObject.GetComponent<TigerScriptManager> ();
					foreach (TBAnimationController anim in allAnimations) {
						anim.scriptManager = scriptManager;
					}
				}
			} else if (script.tigerEvent is EventTouchNodeScriptObject) {
				// GetAllNodes supplies the node set that receives the manager. An empty result
				// skips registration.
				TBNode[] rootNodeChildren = this.sceneFactory.GetSceneUnderConstruction ().GetAllNodes ();
				// Same rule as for animations: the first node stands for all nodes, because the
				// loop below sets every node at once.
				if (rootNodeChildren.Length > 0 && rootNodeChildren [0].scriptManager == null) {
					TigerScriptManager scriptManager = this.scriptsManagerGameObject.GetComponent<TigerScriptManager> ();
					foreach (TBNode node in rootNodeChildren) {
						node.scriptManager = scriptManager;
					}
				}
			} else if (script.tigerEvent is EventTouchScreenScriptObject) {
				// Get-or-add means every touch-screen script in a scene reuses one screen touch
				// component and one layer mask, rather than stacking components.
				TCSceneScreenTouch screenTouch = currentScene.gameObject.GetOrAddComponent<TCSceneScreenTouch> ();
				// Reassigned for every touch-screen script with the same factory mask, so the
				// value never changes within a run.
				screenTouch.allowedLayers = touchScreenLayerAllowed;

				TigerScriptManager scriptManager = this.scriptsManagerGameObject.GetComponent<TigerScriptManager> ();
				screenTouch.scriptManager = scriptManager;
			} else if(script.tigerEvent is EventSceneStartScriptObject) {
				TigerScriptManager scriptManager = this.scriptsManagerGameObject.GetComponent<TigerScriptManager> ();
				// Every scene-start script in a scene writes the same per-scene manager, so
				// repeated writes leave the same value.
				currentScene.scriptManager = scriptManager;
			}else if(script.tigerEvent is EventFullscreenModeChangedScriptObject) {
				TigerScriptManager scriptManager = this.scriptsManagerGameObject.GetComponent<TigerScriptManager> ();
				// Several fullscreen scripts in one scene share one manager. The Contains check
				// keeps it from being registered more than once.
				if (!this.fullScreenManager.scriptManagers.Contains (scriptManager)) {
					this.fullScreenManager.scriptManagers.Add (scriptManager);
				}
			}
				
			// Enter-frame and visible-area scripts matched none of the branches above, so this
			// method registers no event source for them.
			if (copied) {
				// The copy has new component instances, so the uuid map is rebuilt from the copy's
				// own script objects. Without this, the configuration step below would write into
				// the template instead of this page's copy. Every copy call passes true, so this
				// always runs.
				this.scriptObjectByUUID.Clear ();
				foreach (ScriptObject obj in script.scriptObjects) {
					// Add throws if the copy's list holds a uuid twice.
					this.scriptObjectByUUID.Add (obj.uuid, obj);
					// The checks form one else-if chain, so each object gets at most one scene
					// reference.
					if (obj is ObjectNodeScriptObject) {
						ObjectNodeScriptObject nodeObject = (ObjectNodeScriptObject)obj;
						// Scene-dependent references are set only on copies, because the template
						// has no scene.
						nodeObject.myScene = currentScene;
					} else if (obj is ActionLoopThroughObjectsWithTagsScriptObject) {
						ActionLoopThroughObjectsWithTagsScriptObject loopObjectsAction = (ActionLoopThroughObjectsWithTagsScriptObject)obj;
						loopObjectsAction.myScene = currentScene;
					} else if(obj is ActionLoopThroughAnimationsWithTagsScriptObject) {
						ActionLoopThroughAnimationsWithTagsScriptObject loopAnimationsAction = (ActionLoopThroughAnimationsWithTagsScriptObject)obj;
						loopAnimationsAction.myScene = currentScene;
					}else if(obj is ActionSetNodePositionScriptObject) {
						ActionSetNodePositionScriptObject setPositionAction = (ActionSetNodePositionScriptObject)obj;
						// Position nodes convert against the scene root, so they need that root's
						// transform.
						setPositionAction.sceneRoot = currentScene.root.transform;
					}else if(obj is VariableGetObjectPositionScriptObject) {
						// Position getters and converters need the root transform in the same way
						// as the set-position action.
						VariableGetObjectPositionScriptObject getPositionVariable = (VariableGetObjectPositionScriptObject)obj;
						getPositionVariable.sceneRoot = currentScene.root.transform;
					}else if(obj is VariableConvertPositionCoordinateScriptObject) {
						VariableConvertPositionCoordinateScriptObject convertPositionVariable = (VariableConvertPositionCoordinateScriptObject)obj;
						convertPositionVariable.sceneRoot = currentScene.root.transform;
					}
				}
			}
			// The scene's own node holds the scene variables used below.
			TBNode thisScene = currentScene.GetComponent<TBNode> ();

			// CONFIGURATION
			ConfigurableVariableScriptObject[] configs = script.GetComponentsInChildren<ConfigurableVariableScriptObject> ();
			// Defaults are restored first so each copy starts from the values set in CreateObject.
			// The per-object configuration of this page is then applied on top.
			foreach (ConfigurableVariableScriptObject conf in configs) {
				// GetComponentsInChildren without includeInactive finds only components on active
				// objects, so inactive ones are neither reset nor configured by this step.
				conf.ResetToDefault ();
			}
			// sceneData is the chunk passed to the last CreateTigerScript call. Configuration keys
			// are script object uuids, and any key not in this script is ignored.
			foreach (KeyValuePair<string, SceneData.ScriptConfiguration> pair in sceneData.configuration) {
				// Configuration lands on the copy, because the map now holds the copy's objects.
				if (this.scriptObjectByUUID.ContainsKey (pair.Key)) {
					ScriptObject targetScript = this.scriptObjectByUUID [pair.Key];
					// Checks run in a fixed order: string variable, then number variable, then tag
					// variable, then any configurable object. An object that matches an earlier
					// check never reaches the later ones.
					VariableStringScriptObject stringVar = targetScript.GetComponent<VariableStringScriptObject> ();
					// The Unity object truth test is false for a missing component, so the chain
					// moves on to the next type.
					if (stringVar) {
						stringVar.stringVariable.originalValue = pair.Value.conf_value;
						stringVar.stringVariable.Reset ();
					} else {
						VariableNumberScriptObject numberVar = targetScript.GetComponent<VariableNumberScriptObject> ();
						if (numberVar) {
							// For example, a conf_value of "3.5" sets the original value to 3.5,
							// and Reset is then called on the variable.
							numberVar.numberVariable.originalValue = ReaderUtils.ParseToFloat (pair.Value.conf_value);
							numberVar.numberVariable.Reset ();
						} else {
							VariableTagScriptObject tagVar = targetScript.GetComponent<VariableTagScriptObject> ();
							if (tagVar) {
								// Tag resolution: if the uuid is blank, the literal name is used.
								// If the uuid is a known project tag, that tag's value wins. If
								// the uuid is unknown, the code falls back to the literal name.
								if (pair.Value.conf_tagName_uuid.NullOrEmptyOrWhiteSpaceOnly ()) {
									tagVar.tagVariable.originalValue = pair.Value.conf_tagName;
								} else if (this.reader.projectTags.ContainsKey (pair.Value.conf_tagName_uuid)) {
									// For example, a uuid "t3" that is present in projectTags uses
									// the stored tag value and ignores conf_tagName.
									tagVar.tagVariable.originalValue = this.reader.projectTags [pair.Value.conf_tagName_uuid];
								}else{
									tagVar.tagVariable.originalValue = pair.Value.conf_tagName;
								}
								tagVar.tagVariable.Reset ();
							} else {
								// Any other configurable object only receives a variable name and
								// uuid. Its value is resolved later, in the variables step.
								ConfigurableVariableScriptObject configVar = targetScript.GetComponent<ConfigurableVariableScriptObject> ();
								if (configVar) {
									// Both the uuid and the name are copied as given, including
									// nulls.
									configVar.variableUuid = pair.Value.conf_variable_name_uuid;
									configVar.variableName = pair.Value.conf_variable_name;
								}
							}
						}
					}
				}
			}

			// VARIABLES
			VariableInSceneStringScriptObject[] stringVariables = script.GetComponentsInChildren<VariableInSceneStringScriptObject> ();
			VariableInSceneNumberScriptObject[] numberVariables = script.GetComponentsInChildren<VariableInSceneNumberScriptObject> ();
			VariableInProjectStringScriptObject[] stringProjectVariables = script.GetComponentsInChildren<VariableInProjectStringScriptObject> ();
			VariableInProjectNumberScriptObject[] numberProjectVariables = script.GetComponentsInChildren<VariableInProjectNumberScriptObject> ();
			// Only the copy's components are touched. This method never sets a scene node or
			// reader on the template's variables.
			foreach (VariableInSceneStringScriptObject variable in stringVariables) {
				// Runs after configuration, so any variable name assigned there is already set
				// when GetVariable is called. The node or reader must be assigned before
				// GetVariable.
				variable.sceneVariableNode = thisScene;
				variable.stringVariable = variable.GetVariable ();
			}
			foreach (VariableInSceneNumberScriptObject variable in numberVariables) {
				// Number scene variables follow the same order: the node first, then the lookup.
				variable.sceneVariableNode = thisScene;
				variable.numberVariable = variable.GetVariable ();
			}
			foreach (VariableInProjectStringScriptObject variable in stringProjectVariables) {
				// Project variables resolve through the reader, not the scene node.
				variable.reader = this.reader;
				variable.stringVariable = variable.GetVariable ();
			}
			foreach (VariableInProjectNumberScriptObject variable in numberProjectVariables) {
				// Number project variables likewise get the reader before their lookup.
				variable.reader = this.reader;
				variable.numberVariable = variable.GetVariable ();
			}
		}

		/// <summary>
		/// Creates a page-level variable under the node's "Variables" child. Type 0 is string and
		/// type 1 is number. Other types are ignored.
		/// </summary>
		public void CreateVariable(TBNode node, BaseData.Variable variableData)
		{
			// The "Variables" child is created on first use and reused for every later variable of
			// that node.
			if (node.variableParent == null) {
				node.variableParent = node.gameObject.AddChild ("Variables");
			}
			// Types other than 0 and 1 fall through and create nothing, although the "Variables"
			// child may already have been created.
			switch (variableData.type) 
			{
			case 0:
				// The game object is named after the variable, so each variable sits under the
				// shared parent under its own name.
				GameObject instantiatedString = node.variableParent.AddChild(stringVariablePrefab, variableData.name);
				ScriptStringVariable newStringVariable = instantiatedString.GetComponent<ScriptStringVariable>();
				newStringVariable.variableName = variableData.name;
				newStringVariable.uuid = variableData.uuid;
				// The original value and the live value both take the raw string, null included.
				newStringVariable.originalValue = variableData.value;
				newStringVariable.value = variableData.value;
				// variables.Add throws if a name repeats on the same node.
				node.variables.Add (variableData.name, instantiatedString);
				break;

			case 1:
				// Number variables start from the prefab's original value and take the parsed
				// value only when text is present.
				GameObject instantiatedNumber = node.variableParent.AddChild(numberVariablePrefab, variableData.name);
				ScriptNumberVariable newNumberVariable = instantiatedNumber.GetComponent<ScriptNumberVariable>();
				newNumberVariable.variableName = variableData.name;
				newNumberVariable.uuid = variableData.uuid;
				// A blank value keeps the prefab's original value. float.Parse uses the invariant
				// culture and throws on text it cannot read.
				if (!variableData.value.NullOrEmptyOrWhiteSpaceOnly()) {
					newNumberVariable.originalValue = float.Parse(variableData.value, System.Globalization.CultureInfo.InvariantCulture);
				}
				// The live value starts equal to the original value, so a later reset returns to
				// the same number.
				newNumberVariable.value = newNumberVariable.originalValue;
				// Registered by name, with the game object rather than the component as the value.
				node.variables.Add (variableData.name, instantiatedNumber);
				break;
			}
		}

		/// <summary>
		/// Same as the node overload, but stores book-wide variables on the reader.
		/// </summary>
		public void CreateVariable(MireVio reader, BaseData.Variable variableData)
		{
			// The parameter shadows the reader field, so the variables go to whichever reader is
			// passed in.
			if (reader.variableParent == null) {
				reader.variableParent = reader.gameObject.AddChild ("Variables");
			}
			// Uses the same type codes as the node overload: 0 for string, 1 for number, and any
			// other value is ignored.
			switch (variableData.type) 
			{
				case 0:
					GameObject instantiatedString = reader.variableParent.AddChild(stringVariablePrefab, variableData.name);
					ScriptStringVariable newStringVariable = instantiatedString.GetComponent<ScriptStringVariable>();
					newStringVariable.variableName = variableData.name;
					newStringVariable.uuid = variableData.uuid;
					newStringVariable.originalValue = variableData.value;
					newStringVariable.value = variableData.value;
					// Add throws here too if the name repeats among the reader's variables.
					reader.variables.Add (variableData.name, instantiatedString);
					break;

				case 1:
					GameObject instantiatedNumber = reader.variableParent.AddChild(numberVariablePrefab, variableData.name);
					ScriptNumberVariable newNumberVariable = instantiatedNumber.GetComponent<ScriptNumberVariable>();
					newNumberVariable.variableName = variableData.name;
					newNumberVariable.uuid = variableData.uuid;
					// With the invariant culture, "2.5" parses to 2.5 regardless of the device
					// locale. A blank string keeps the prefab's original value.
					if (!variableData.value.NullOrEmptyOrWhiteSpaceOnly()) {
						newNumberVariable.originalValue = float.Parse(variableData.value, System.Globalization.CultureInfo.InvariantCulture);
					}
					newNumberVariable.value = newNumberVariable.originalValue;
					// Names must be unique across the reader's variables, or Add throws.
					reader.variables.Add (variableData.name, instantiatedNumber);
					break;
			}
		}
	}

}
