/*
 * Builds the runtime logic object tree for the scene that sceneFactory is constructing: touch
 * hotspots with their animation, audio, scene-change, link, AR, game and UI-action commands, plus
 * scene-start animation and ambient sound commands. Each command is a prefab instance added under
 * a parent through AddChild and wired to controllers looked up by name in the animation and sound
 * factories, with a validator alert when a lookup fails. CreateHotspot stores the chunk's node in
 * childGameObject and resets the once-bools, and CreateHotspotLogic and CreateHintConditions then
 * read that shared state, so each chunk's calls must finish before the next chunk starts. Hint and
 * simulator click visualization are deferred by pushing creation chunks onto
 * sceneFactory.AfterLogicChunks.
 */
using UnityEngine;

namespace WelreNia
{
	public class TBSceneLogicFactory : TBBase
	{
		/// <summary>
		/// Node of the chunk currently being processed; sound lookup keys are built from its name,
		/// so CreateHotspot must set it before any sound command or hint condition is made.
		/// </summary>
		private GameObject childGameObject;
		/// <summary>
		/// Set by StartFactory; CreateSceneStartAndEndTrigger adds the start trigger under it, so
		/// StartFactory must be called first.
		/// </summary>
		private GameObject logicRoot;

		[Header("Factories")]
		public TBSceneFactory sceneFactory;
		public TBSceneAnimationFactory animationFactory;
		public TBSceneSoundFactory soundFactory;
		public HintFactory hintFactory;
		public TBGameFactory gameFactory;
		public GamesModel gamesModel;

		[Header("Logic Prefabs")]
		public GameObject hotspotPrefab;
		public GameObject parentalGateHotspotPrefab;
		public GameObject conditionTriggerPrefab;

		public GameObject sceneStartTrigger;
		public GameObject sceneEndTrigger;

		[Header("Logic Command Prefabs")]
		public GameObject animationCommandPrefab;
		public GameObject audioCommandPrefab;
		public GameObject changeSceneCommand;
		public GameObject openLinkCommand;
		public GameObject activateARCommand;
		public GameObject openGameCommand;
		public GameObject setBoolCommand;
		public GameObject uiActionCommand;

		[Header("Logic Conditions Prefabs")]
		public GameObject noAnimConditionPrefab;
		public GameObject noAudioConditionPrefab;
		public GameObject animConditionPrefab;
		public GameObject animPausedConditionPrefab;
		public GameObject audioConditionPrefab;

		public GameObject andConditionPrefab;
		public GameObject onceConditionPrefab;
		public GameObject boolConditionPrefab;

		[Header("Models")]
		public NavbarModel navbarModel;
		public SpeechModel speechModel;
		public SoundModel soundModel;
		public GlobalUIModel globalModel;
		public AudioRecorderModel audioRecorderModel;
		public HintModel hintModel;
		public ParentalGateModel parentalGateModel;

		[Header("Other")]
		public GameObject simulatorVisualizationPrefab;

		/// <summary>
		/// Taken from the once-condition trigger built for animation mode 8 and sound mode 4, then
		/// read by CreateHintConditions to add "Once" conditions to the hint's AND condition.
		/// </summary>
		private BoolVariable onceAnimBool;
		private BoolVariable onceAudioBool;

		/// <summary>
		/// Only stores the root; nothing is built here.
		/// </summary>
		public void StartFactory(GameObject logicRoot)
		{
			this.logicRoot = logicRoot;
		}

		#region Touchable/hotspots
		/**
 * Creates an Invisible button for BasicLogicChunk.GameObject
 */
		public void CreateHotspot(BasicLogicChunk logicChunk, GameObject parent)
		{
			// The collider is added before the empty check, so even a chunk with no touch info
			// becomes hittable when the book lacks IsTouchable support.
			childGameObject = logicChunk.childGameObject;
			if (!MireVio.Instance.DoesBookSupportIsTouchable())
			{
				NGUITools.AddWidgetCollider(childGameObject);
			}

			// With no touch info, no trigger is built and the node's trigger is left as it was.
			if (logicChunk.touchInfo.isEmpty)
				return;

			// Reset per hotspot so a chunk without once-modes cannot pick up the bool left over
			// from an earlier chunk.
			onceAnimBool = null;
			onceAudioBool = null;

			GameObject temporaryParent = null;
			if (logicChunk.touchInfo.useParentalGate)
			{
				// The gate prefab is added inactive and only activated after its model is assigned
				// below; the plain hotspot prefab is added active.
				temporaryParent = parent.AddChild(parentalGateHotspotPrefab, "Trigger_" + childGameObject.name, false);
			}
			else
			{
				temporaryParent = parent.AddChild(hotspotPrefab, "Trigger_" + childGameObject.name, true);
			}
			
			//Add Touch Trigger
			var baseT = temporaryParent.GetComponent<BaseTrigger>();

			// Check for Parental Gate
			if (logicChunk.touchInfo.useParentalGate)
			{
				var PGtrigger = temporaryParent.GetComponent<ParentalGateTrigger>();
				PGtrigger.parentalGateModel = parentalGateModel;
				PGtrigger.gameObject.SetActive(true);
				// For gated hotspots, all touch logic is built under the gate's ifCommands object
				// instead of the hotspot root.
				temporaryParent = PGtrigger.ifCommands;
			}

			//Add Logic to the trigger
			CreateHotspotLogic(temporaryParent, logicChunk.touchInfo);

			//Add the trigger to the node.
			var node = childGameObject.GetComponent<TBNode>();
			node.trigger = baseT;

			// Add Hint logic to the trigger
			if (logicChunk.showHint)
			{
				// Must run after CreateHotspotLogic because it reads onceAnimBool and
				// onceAudioBool set there; it may return null, in which case the hint gets no
				// touch-event condition.
				var conditionParent = CreateHintConditions(parent, logicChunk.touchInfo);
				//delay this till all the other logic chunks are built
				var hintCreationChunk = new HintCreationChunk();
				hintCreationChunk.gameObjectNeedingHint = childGameObject;
				hintCreationChunk.hintFactory = hintFactory;
				hintCreationChunk.touchEventCondition = conditionParent;
				hintCreationChunk.hintAtAnchor = logicChunk.showHintAtAnchor;
				hintCreationChunk.is3DScene = sceneFactory.GetSceneUnderConstruction().is3DScene;

				sceneFactory.AfterLogicChunks.Push(hintCreationChunk);
			}
			// Add Touch Visualization
			if (ReaderUtils.IsTCSimulator())
			{
				var triggerVisChunk = new ClickVisualizationCreationChunk();
				triggerVisChunk.simulatorVisualizationPrefab = simulatorVisualizationPrefab;
				triggerVisChunk.parent = childGameObject;
				triggerVisChunk.visualizationManager = sceneFactory.GetSceneUnderConstruction().clickVisualizar;
				sceneFactory.AfterLogicChunks.Push(triggerVisChunk);
			}

		}

		/// <summary>
		/// Modes 7 and 8 (animation) and sound modes 3 and 4 wrap their commands in a condition or
		/// once-condition trigger; other modes add commands directly under the trigger. Example:
		/// mode 8 with soundMode 0 puts animation commands under the once trigger's inner
		/// BaseTrigger and sound commands straight under triggerGObj.
		/// </summary>
		private void CreateHotspotLogic(GameObject triggerGObj, SceneData.Touch touchInfo)
		{
			ConditionTrigger secondaryTrigger = null;
			var mainAnimationParent = triggerGObj;
			if (touchInfo.mode == 7)
			{
				secondaryTrigger = CreateConditionTrigger(triggerGObj);
			}
			if (touchInfo.mode == 8)
			{
				secondaryTrigger = CreateOnceConditionTrigger(triggerGObj);
				// The once prefab carries a BoolVariable; keeping it lets the hint conditions test
				// the same flag.
				onceAnimBool = secondaryTrigger.GetComponentInChildren<BoolVariable>();
			}
			//Animations
			if (secondaryTrigger == null)
			{
				CreateAnimationCommand(triggerGObj, touchInfo);
			}
			else
			{
				// The AndCondition, when the prefab has one, is where mode 7 adds its "not
				// playing" conditions.
				var condition = secondaryTrigger.GetComponentInChildren<AndCondition>();
				GameObject conditionParent = null;
				if (condition != null)
				{
					conditionParent = condition.gameObject;
				}
				// Commands go under the BaseTrigger inside the condition trigger's ifCommands, so
				// they run through that trigger rather than the hotspot root.
				mainAnimationParent = secondaryTrigger.ifCommands.GetComponentInChildren<BaseTrigger>().gameObject;
				CreateAnimationCommand(mainAnimationParent, touchInfo, conditionParent);
			}
			
			// Cleared so the sound step does not reuse the animation step's condition trigger.
			secondaryTrigger = null;

			if (touchInfo.soundMode == 3)
			{
				secondaryTrigger = CreateConditionTrigger(triggerGObj);
			}
			if (touchInfo.soundMode == 4)
			{
				secondaryTrigger = CreateOnceConditionTrigger(triggerGObj);
				onceAudioBool = secondaryTrigger.GetComponentInChildren<BoolVariable>();
			}
			//Sounds
			if (secondaryTrigger == null)
			{
				CreateSoundCommand(triggerGObj, touchInfo);
			}
			else
			{
				var condition = secondaryTrigger.GetComponentInChildren<AndCondition>();
				GameObject conditionParent = null;
				if (condition != null)
				{
					conditionParent = condition.gameObject;
				}
				mainAnimationParent = secondaryTrigger.ifCommands.GetComponentInChildren<BaseTrigger>().gameObject;
				CreateSoundCommand(mainAnimationParent, touchInfo, conditionParent);
			}

			//uiActions
			if (CreateGoToSceneCommand(triggerGObj, touchInfo))
			{
				mainAnimationParent = triggerGObj;
			}
			if (CreateOpenLinkCommand(triggerGObj, touchInfo))
			{
				mainAnimationParent = triggerGObj;
			}
			if (CreateStartARCommand(triggerGObj, touchInfo))
			{
				mainAnimationParent = triggerGObj;
			}
			if (CreateOpenGameCommand(triggerGObj, touchInfo))
			{
				mainAnimationParent = triggerGObj;
			}
			if (CreateUIActionCommand(triggerGObj, touchInfo))
			{
				mainAnimationParent = triggerGObj;
			}
		}

		//Touch
		private void CreateAnimationCommand(GameObject parent, SceneData.Touch touchInfo, GameObject conditionParent = null)
		{
			if (touchInfo.animations != null)
			{
				for (int i = 0; i < touchInfo.animations.Count; i++)
				{
					var touchAnim = touchInfo.animations[i];


					var animationName = touchAnim.nodeName + touchAnim.animName;
					var playAnim = parent.AddChild(animationCommandPrefab, "PlayAnim" + animationName, true);
					var logic = playAnim.GetComponent<PlayAnimationCommand>();
					logic.anim = animationFactory.LookForAnimation(animationName);
					if (logic.anim == null)
					{
						Singleton<TBValidator>.Instance.SendAlert("Missing Object", "Didn't find the object with nodeName " +
							touchAnim.nodeName + " and animName " + touchAnim.animName);
					}

					logic.resumeFromStart = touchInfo.resumeFromZeroAtEnd;
					// Modes 0 to 6 map directly; 7 also adds inverted is-playing conditions and
					// then plays; 8 plays once; 10 stops and restarts; 9 and any other value fall
					// back to Play.
					switch (touchInfo.mode)
					{
						case (0):
							logic.mode = PlayAnimationMode.Play;
							break;
						case (1):
							logic.mode = PlayAnimationMode.Stop;
							break;
						case (2):
							logic.mode = PlayAnimationMode.ToggleStop;
							break;
						case (3):
							logic.mode = PlayAnimationMode.Pause;
							break;
						case (4):
							logic.mode = PlayAnimationMode.Unpause;
							break;
						case (5):
							logic.mode = PlayAnimationMode.TogglePause;
							break;
						case (6):
							logic.mode = PlayAnimationMode.TogglePlayPause;
							break;
						case 7:
							CreateNoAnimConditions(conditionParent, logic.anim);
							logic.mode = PlayAnimationMode.Play;
							break;
						case 8:
							logic.mode = PlayAnimationMode.PlayOnce;
							break;
						case 10:
							logic.mode = PlayAnimationMode.StopAndStartAgain;
							break;
						default:
							logic.mode = PlayAnimationMode.Play;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Adds one inverted is-playing condition for the animation and one for each sibling
		/// animation. SetSiblingIndex(0) moves each new condition to the front of the parent's
		/// children, so the last one added ends up first.
		/// </summary>
		private void CreateNoAnimConditions(GameObject parent, TBAnimationController animToCheck)
		{
			var playAnim = parent.AddChild(noAnimConditionPrefab, "Invert", true);
			playAnim.transform.SetSiblingIndex(0);
			var logic = playAnim.GetComponentInChildren<TBAnimationIsPlayingCondition>();
			logic.gameObject.name = "IsPlayingAnim_"+ animToCheck.animationName;
			logic.anim = animToCheck;

			foreach (TBAnimationController item in animToCheck.siblingAnimations)
			{
				var playSiblingAnim = parent.AddChild(noAnimConditionPrefab, "Invert", true);
				playSiblingAnim.transform.SetSiblingIndex(0);
				var siblingLogic = playSiblingAnim.GetComponentInChildren<TBAnimationIsPlayingCondition>();
				// Sibling conditions are named after the main animation, not after the sibling
				// they check.
				siblingLogic.gameObject.name = "IsPlayingSiblingAnim_" + animToCheck.animationName;
				siblingLogic.anim = item;
			}
		}

		/// <summary>
		/// One PlayAudioCommand per sound, keyed by node name + file name + list index, e.g. node
		/// "Cat", file "meow.wav", index 0 gives "Catmeow.wav0". The same key scheme is repeated in
		/// CreateHintConditions, so both must stay in step.
		/// </summary>
		private void CreateSoundCommand(GameObject parent, SceneData.Touch touchInfo, GameObject conditionParent=null)
		{
			if (touchInfo.sounds != null)
			{
				for (int i = 0; i < touchInfo.sounds.Count; i++)
				{
					var touchSound = touchInfo.sounds[i];


					var audioName = childGameObject.name + touchSound.fileName + i;
					var playAnim = parent.AddChild(audioCommandPrefab, "PlayAudio" + audioName, true);
					var logic = playAnim.GetComponent<PlayAudioCommand>();
					logic.audioController = soundFactory.LookForAudioSource(audioName);

					if (logic.audioController == null)
					{
						Singleton<TBValidator>.Instance.SendAlert("Missing Object", "Didn't find the object with nodeName " +
							touchSound.fileName);
					}
					// The delay is written onto the looked-up audio controller itself, not onto
					// the command.
					if (logic.audioController != null)
						logic.audioController.delay.delayTime = touchSound.delay;

					// Sound modes 0 to 2 map directly; 3 adds an inverted is-playing condition and
					// plays; 4 plays once; others play.
					switch (touchInfo.soundMode)
					{
						case (0):
							logic.mode = PlayAudioMode.Play;
							break;
						case (1):
							logic.mode = PlayAudioMode.ToggleStop;
							break;
						case (2):
							logic.mode = PlayAudioMode.TogglePause;
							break;
						case 3:
							CreateNoAudioConditions(conditionParent, logic.audioController);
							logic.mode = PlayAudioMode.Play;
							break;
						case 4:
							logic.mode = PlayAudioMode.PlayOnce;
							break;
						default:
							logic.mode = PlayAudioMode.Play;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns without adding anything when the audio lookup failed.
		/// </summary>
		private void CreateNoAudioConditions(GameObject parent, AudioSourceController audioToCheck)
		{
			if (audioToCheck == null)
				return;
			var playAnim = parent.AddChild(noAudioConditionPrefab, "Invert", true);
			playAnim.transform.SetSiblingIndex(0);
			var logic = playAnim.GetComponentInChildren<AudioIsPlayingCondition>();
			logic.gameObject.name = "IsPlayingAudio_" + audioToCheck.gameObject.name;
			logic.audioController = audioToCheck;
		}

		private bool CreateGoToSceneCommand(GameObject parent, SceneData.Touch touchInfo)
		{
			if (touchInfo.jumpToScene != null)
			{
				var changeScene = parent.AddChild(changeSceneCommand, "ChangeSceneTo_" +
					touchInfo.jumpToScene, true);
				var change = changeScene.GetComponent<ChangeSceneCommand>();
				// Found by walking up from the new object, so a coordinator is only set when the
				// hotspot tree already sits below a TBSceneCoordinator.
				change.sceneCoordinator = changeScene.GetComponentInParent<TBSceneCoordinator>();
				change.sceneName = touchInfo.jumpToScene.scene;
				change.mode = ChangeSceneMode.SpecificAnimatedTransition;
				change.delay.delayTime = touchInfo.jumpToScene.delay;
				change.transition = sceneFactory.CreateTransitionVariable(touchInfo.jumpToScene.transition, "JumpToScene");
				return true;
			}
			return false;
		}

		private bool CreateOpenLinkCommand(GameObject parent, SceneData.Touch touchInfo)
		{
			if (!string.IsNullOrEmpty(touchInfo.openLink))
			{
				var openLinkObj = parent.AddChild(openLinkCommand, "OpenLinkCommand", true);
				var openLink = openLinkObj.GetComponent<OpenLinkCommand>();
				// Removes every pair of single quotes, e.g. ''abc'' becomes abc.
				string cleanedURL = touchInfo.openLink.Replace("''", string.Empty);
				openLink.Link = cleanedURL;
				return true;
			}
			return false;
		}

		private bool CreateStartARCommand(GameObject parent, SceneData.Touch touchInfo)
		{
			if (touchInfo.startAR)
			{
				var startARObj = parent.AddChild(activateARCommand, "ActivateARCommand", true);
				var startARCommand = startARObj.GetComponent<ActivateARCommand>();
				startARCommand.reader = MireVio.Instance;
				return true;
			}
			return false;
		}

		private bool CreateOpenGameCommand(GameObject parent, SceneData.Touch touchInfo)
		{
			// Runs when either a game definition is present or startGame differs from -1.
			if (touchInfo.game != null || touchInfo.startGame != -1)
			{
				var openGameObj = parent.AddChild(openGameCommand, "OpenGameCommand", true);
				var openGame = openGameObj.GetComponent<OpenGameCommand>();


				openGame.openTransition = gameFactory.CreateGameTransitionVariable(openGame.gameObject, touchInfo.openGameTransition, "OpenTransition");
				openGame.closeTransition = gameFactory.CreateGameTransitionVariable(openGame.gameObject, touchInfo.closeGameTransition, "CloseTransition");

				openGame.gamesModel = gamesModel;

				// A positive startGame sets the scene index and minigame data; startGame 0 sets
				// neither here.
				if (touchInfo.startGame > 0)
				{
					openGame.gameScene = touchInfo.startGame;
					openGame.gameData = new GameData();
					openGame.gameData.gameType = GameType.Minigame;
				}

				// A game definition overrides the startGame values for Memory (0), Puzzle (1) and
				// Doodle (2); other game types leave whatever startGame set. Example: startGame 5
				// with a Puzzle game gives gameScene 1 and the Puzzle data.
				if (touchInfo.game != null)
				{
					switch (touchInfo.game.gameType)
					{
						case GameType.Memory:
							openGame.gameScene = 0;
							openGame.gameData = touchInfo.game;
							break;
						case GameType.Puzzle:
							openGame.gameScene = 1;
							openGame.gameData = touchInfo.game;
							break;
						case GameType.Doodle:
							openGame.gameScene = 2;
							openGame.gameData = touchInfo.game;
							break;
						default:
							break;
					}
				}
				return true;
			}
			return false;
		}

		private bool CreateUIActionCommand(GameObject parent, SceneData.Touch touchInfo)
		{
			// Any nonzero uiAction builds the command; the UI models it may need are all passed
			// in.
			if (touchInfo.uiAction != 0)
			{
				var uiActionObj = parent.AddChild(uiActionCommand, "UIActionCommand", true);
				var uiAction = uiActionObj.GetComponent<UIActionCommand>();
				uiAction.navbarModel = navbarModel;
				uiAction.speechModel = speechModel;
				uiAction.soundModel = soundModel;
				uiAction.recorderModel = audioRecorderModel;
				uiAction.hintModel = hintModel;
				uiAction.gameModel = gamesModel;
				uiAction.uiAction = touchInfo.uiAction;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null whenever the touch has an action that always has an effect (jump, link, AR,
		/// game start, UI action, animation modes 0, 2, 5, 6, sound modes 0 to 2). Sound mode is
		/// tested even with no sounds, so e.g. mode 3 with soundMode 0 returns null before anything
		/// is built. Otherwise it builds an AND condition holding one state check per animation and
		/// sound.
		/// </summary>
		private Transform CreateHintConditions(GameObject temporaryParent, SceneData.Touch touchInfo)
		{
			if (touchInfo.jumpToScene != null
				|| !string.IsNullOrEmpty(touchInfo.openLink)
				|| touchInfo.startAR
				|| touchInfo.startGame != -1
				|| touchInfo.mode == 0
				|| touchInfo.mode == 2
				|| touchInfo.mode == 5
				|| touchInfo.mode == 6
				|| touchInfo.soundMode == 0
				|| touchInfo.soundMode == 1
				|| touchInfo.soundMode == 2
				|| touchInfo.uiAction != 0)
				return null;

			var andCondition = temporaryParent.AddChild(andConditionPrefab, "AndTouchEventCondition", true);

			//animations
			if (touchInfo.animations != null)
			{
				for (int i = 0; i < touchInfo.animations.Count; i++)
				{
					var touchAnim = touchInfo.animations[i];
					var animationName = touchAnim.nodeName + touchAnim.animName;
					TBAnimationController anim = animationFactory.LookForAnimation(animationName);
					if (anim == null)
					{
						Singleton<TBValidator>.Instance.SendAlert("Missing Object", "Didn't find the object with nodeName " +
							touchAnim.nodeName + " and animName " + touchAnim.animName);
					}

					// Stop and pause (1, 3) only matter while playing, unpause (4) while paused,
					// mode 7 while not playing, and mode 8 while the once flag allows it; any
					// other mode returns null.
					switch (touchInfo.mode)
					{
						case 1:
						case 3:
							CreateAnimConditions(andCondition, anim);
							break;

						case 4:
							CreateAnimPausedConditions(andCondition, anim);
							break;

						case 7:
							CreateNoAnimConditions(andCondition, anim);
							break;

						case 8:
							CreateBoolOnceConditions(andCondition, onceAnimBool);
							break;

						default:
							return null;
					}
				}
			}
			//sounds
			if (touchInfo.sounds != null)
			{
				for (int i = 0; i < touchInfo.sounds.Count; i++)
				{
					var touchSound = touchInfo.sounds[i];
					var audioName = childGameObject.name + touchSound.fileName + i;
					AudioSourceController audio = soundFactory.LookForAudioSource(audioName);
					if (audio == null)
					{
						Singleton<TBValidator>.Instance.SendAlert("Missing Object", "Didn't find the object with nodeName " +
							touchSound.fileName);
					}

					// Sound mode 3 checks that the audio is not playing and 4 uses the once flag;
					// other sound modes return null.
					switch (touchInfo.soundMode)
					{
						case 3:
							CreateNoAudioConditions(andCondition, audio);
							break;

						case 4:
							CreateBoolOnceConditions(andCondition, onceAudioBool);
							break;

						default:
							return null;
					}
				}
			}
			return andCondition.transform;
		}

		private void CreateAnimConditions(GameObject parent, TBAnimationController animToCheck)
		{
			var AnimIsPlayingObj = parent.AddChild(animConditionPrefab, "IsPlayingAnim_" + animToCheck.animationName, true);
			var AnimIsPlaying = AnimIsPlayingObj.GetComponent<TBAnimationIsPlayingCondition>();
			AnimIsPlaying.anim = animToCheck;
		}

		private void CreateAnimPausedConditions(GameObject parent, TBAnimationController animToCheck)
		{
			var AnimIsPausedObj = parent.AddChild(animPausedConditionPrefab, "IsPausedAnim_" + animToCheck.animationName, true);
			var AnimIsPaused = AnimIsPausedObj.GetComponent<TBAnimationIsPausedCondition>();
			AnimIsPaused.anim = animToCheck;
		}

		/// <summary>
		/// Links a bool condition to the flag from the once-condition trigger built in
		/// CreateHotspotLogic.
		/// </summary>
		private void CreateBoolOnceConditions(GameObject parent, BoolVariable onceBool)
		{
			var OnceConditionCommand = parent.AddChild(boolConditionPrefab, "Once", true);
			var OnceBool = OnceConditionCommand.GetComponent<BoolVariableCondition>();
			OnceBool.Variable = onceBool;
		}

		/// <summary>
		/// Instantiates the condition trigger prefab and points its TriggerCommand at the
		/// ConditionTrigger inside it; callers then look up its AndCondition and ifCommands.
		/// </summary>
		private ConditionTrigger CreateConditionTrigger(GameObject parent)
		{
			var ifTrigger = parent.AddChild(conditionTriggerPrefab, "ConditionCommand", true);
			var triggerCommand = ifTrigger.GetComponent<TriggerCommand>();
			var conditionTrigger = ifTrigger.GetComponentInChildren<ConditionTrigger>();
			triggerCommand.trigger = conditionTrigger;
			return conditionTrigger;
		}

		/// <summary>
		/// Same wiring as CreateConditionTrigger, using the once prefab, which also holds the
		/// BoolVariable the callers read.
		/// </summary>
		private ConditionTrigger CreateOnceConditionTrigger(GameObject parent)
		{
			var ifTrigger = parent.AddChild(onceConditionPrefab, "OnceConditionCommand", true);
			var triggerCommand = ifTrigger.GetComponent<TriggerCommand>();
			var conditionTrigger = ifTrigger.GetComponentInChildren<ConditionTrigger>();
			triggerCommand.trigger = conditionTrigger;
			return conditionTrigger;
		}
		#endregion

		#region Amimation/Sound triggers
		/// <summary>
		/// The start trigger is added inactive under logicRoot, stored on the scene under
		/// construction and returned.
		/// </summary>
		public GameObject CreateSceneStartAndEndTrigger()
		{
			sceneFactory.GetSceneUnderConstruction().startTrigger = logicRoot.AddChild(sceneStartTrigger, "SceneStartTrigger", false);
			return sceneFactory.GetSceneUnderConstruction().startTrigger;
		}

		/// <summary>
		/// Marks the animation as a start animation and plays it in StartSceneAnimation mode with
		/// the sound model attached.
		/// </summary>
		public void CreateSceneStartAnimationCommands(GameObject parent, TBAnimationController anim)
		{
			var playAnim = parent.AddChild(animationCommandPrefab, "PlayAnim_" + anim.animationName, true);
			var logic = playAnim.GetComponent<PlayAnimationCommand>();
			logic.mode = PlayAnimationMode.StartSceneAnimation;
			logic.soundModel = soundModel;
			anim.startAnimation = true;
			logic.anim = anim;
		}

		/// <summary>
		/// Builds a plain Play command for an already created ambient audio controller, named after
		/// that controller.
		/// </summary>
		public void CreateAmbientSoundLogic(GameObject parent, SceneData.AmbientSound ambientSound, AudioSourceController ambientAudioController)
		{
			var playAudio = parent.AddChild(audioCommandPrefab, "PlayAudio_" + ambientAudioController.name, true);
			var logic = playAudio.GetComponent<PlayAudioCommand>();
			logic.audioController = ambientAudioController;
			logic.mode = PlayAudioMode.Play;
		}
		#endregion
	}
}
