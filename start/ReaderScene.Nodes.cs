// The prefabs of the node animations, the tap logic (hotspots, commands, conditions) and the hints,
// as the animation, logic and hint factories copy them.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		// One controller per animation (its Delay on the same object, as Delay.DelayFinished looks
		// for it there) and one component per animated property, drag, scratch and trigger.
		static partial void BuildAnimationPrefabs(TBSceneAnimationFactory factory)
		{
			factory.animationControllerPrefab = Prefab("AnimationController", typeof(TBAnimationController), typeof(Delay));
			factory.positionAnimationPrefab = Prefab("PositionAnimation", typeof(TBPositionAnimation));
			factory.rotationAnimationPrefab = Prefab("RotationAnimation", typeof(TBRotationAnimation));
			factory.scaleAnimationPrefab = Prefab("ScaleAnimation", typeof(TBScaleAnimation));
			factory.spriteAnimationPrefab = Prefab("SpriteAnimation", typeof(TBSpriteAnimation));
			factory.opacityAnimationPrefab = Prefab("OpacityAnimation", typeof(TBOpacityAnimation));
			// The physics factory finds the anchor beside the animation; a drag on a physics node pulls
			// the body toward an empty mover (2D only: physics runs in 2D scenes).
			factory.physicAnimationPrefab = Prefab("PhysicAnimation", typeof(TBPhysicAnimation), typeof(PhysicAnchor));
			factory.physicAnimationPrefab.GetComponent<PhysicAnchor>().mover2DPrefab = Prefab("Mover2D");
			factory.pathAnimationPrefab = Prefab("PathAnimation", typeof(TBPathAnimation));
			factory.speechAnimationPrefab = Prefab("SpeechAnimation", typeof(TBSpeechAnimation));
			factory.volumeAnimationPrefab = Prefab("VolumeAnimation", typeof(TBVolumeAnimation));
			factory.dragAnimationPrefab = Prefab("DragAnimation", typeof(TBDragAnimation));
			factory.freeDragAnimationPrefab = Prefab("FreeDragAnimation", typeof(TBFreeDragAnimation));
			factory.scratchAnimationPrefab = Prefab("ScratchAnimation", typeof(TBScratchAnimation));
			factory.movieAnimationPrefab = Prefab("MovieAnimation", typeof(TBMovieAnimation));
			// The helpers ignite these on drag or scratch start and stop; commands are never
			// attached to them by the factory.
			factory.dragStartedPrefab = Prefab("DragStarted", typeof(BaseTrigger));
			factory.dragStoppedPrefab = Prefab("DragStopped", typeof(BaseTrigger));
			factory.draggingConditionPrefab = Prefab("DraggingCondition", typeof(TBDraggingCondition));
			factory.scratchConditionPrefab = Prefab("ScratchCondition", typeof(TBScratchingCondition));
			factory.animTimeSlotPrefab = Prefab("AnimTimeSlot", typeof(AnimationTimeSlot));
		}

		// A hotspot is a trigger on the node; each command the factory adds is a child object, so
		// the triggers that hold commands run one command of every direct child.
		static partial void BuildLogicPrefabs(TBSceneLogicFactory factory)
		{
			factory.hotspotPrefab = CommandTrigger("Hotspot");
			factory.sceneStartTrigger = Prefab("SceneStartTrigger", typeof(OrdinaryTrigger));
			factory.sceneStartTrigger.GetComponent<OrdinaryTrigger>().fillMethod = ExecutionFillMethod.ChildGameObjects;

			// The gate, when passed, runs the commands on ifCommands; the factory puts the hotspot's
			// commands under ifCommands, which runs them through its own trigger.
			factory.parentalGateHotspotPrefab = Prefab("ParentalGateHotspot", typeof(ParentalGateTrigger));
			factory.parentalGateHotspotPrefab.GetComponent<ParentalGateTrigger>().ifCommands = IfCommands(factory.parentalGateHotspotPrefab);

			// "Play if not playing": the factory adds the not-playing checks under the AND condition.
			factory.conditionTriggerPrefab = ConditionTrigger("ConditionCommand");
			Add<AndCondition>(factory.conditionTriggerPrefab, "NotPlaying");

			// "Play once": a flag, true until the if-branch clears it before it runs the commands; the
			// hint's once-condition reads the same flag.
			factory.onceConditionPrefab = Prefab("OnceConditionCommand", typeof(TriggerCommand), typeof(ConditionTrigger), typeof(BoolVariable));
			BoolVariable canPlay = factory.onceConditionPrefab.GetComponent<BoolVariable>();
			canPlay.Value = true;
			Add<BoolVariableCondition>(factory.onceConditionPrefab, "NotPlayedYet").Variable = canPlay;
			factory.onceConditionPrefab.GetComponent<ConditionTrigger>().ifCommands = IfCommands(factory.onceConditionPrefab, canPlay);

			factory.animationCommandPrefab = Prefab("PlayAnimation", typeof(PlayAnimationCommand));
			factory.audioCommandPrefab = Prefab("PlayAudio", typeof(PlayAudioCommand));
			factory.changeSceneCommand = Prefab("ChangeScene", typeof(ChangeSceneCommand), typeof(Delay));
			factory.openLinkCommand = Prefab("OpenLink", typeof(OpenLinkCommand));
			factory.activateARCommand = Prefab("ActivateAR", typeof(ActivateARCommand));
			factory.openGameCommand = Prefab("OpenGame", typeof(OpenGameCommand));
			factory.uiActionCommand = Prefab("UIAction", typeof(UIActionCommand));

			factory.noAnimConditionPrefab = Prefab("NotPlayingAnimation", typeof(InvertCondition));
			Add<TBAnimationIsPlayingCondition>(factory.noAnimConditionPrefab, "IsPlaying");
			factory.noAudioConditionPrefab = Prefab("NotPlayingAudio", typeof(InvertCondition));
			Add<AudioIsPlayingCondition>(factory.noAudioConditionPrefab, "IsPlaying");
			factory.animConditionPrefab = Prefab("PlayingAnimation", typeof(TBAnimationIsPlayingCondition));
			factory.animPausedConditionPrefab = Prefab("PausedAnimation", typeof(TBAnimationIsPausedCondition));
			factory.andConditionPrefab = Prefab("And", typeof(AndCondition));
			factory.boolConditionPrefab = Prefab("Bool", typeof(BoolVariableCondition));
		}

		// The hint: a texture with its pulse controller, whose condition is "can be seen" AND the
		// touch's own conditions, which the factory moves beside the visibility check.
		static partial void BuildHintPrefabs(HintFactory hints, TBSceneFactory factory)
		{
			hints.hintTemplatePrefab = Prefab("Hint", typeof(UITexture), typeof(TBAnimationController), typeof(Delay), typeof(Hint));
			// The pulse's keys are frames 0, 1 and 2.
			hints.hintTemplatePrefab.GetComponent<TBAnimationController>().totalFrames = 3;
			AndCondition conditions = Add<AndCondition>(hints.hintTemplatePrefab, "Conditions");
			Add<CanBeVisibleCondition>(conditions.gameObject, "CanBeVisible");
			hints.hintTemplatePrefab.GetComponent<Hint>().condition = conditions;
			hints.rerotationerPrefab = Prefab("Rerotationer", typeof(NullifyParentRotation));
			hints.rescalerPrefab = Prefab("Rescaler", typeof(NullifyParentScale));

			factory.hintSceneCoordinatorPrefab = Prefab("HintCoordinator", typeof(HintSceneCoordinator));
			factory.hintSceneCoordinatorPrefab.GetComponent<HintSceneCoordinator>().timeSlot = "BookTime";
		}

		// A trigger that runs one command of each direct child.
		static GameObject CommandTrigger(string name)
		{
			GameObject trigger = Prefab(name, typeof(BaseTrigger));
			trigger.GetComponent<BaseTrigger>().fillMethod = ExecutionFillMethod.ChildGameObjects;
			return trigger;
		}

		// The commands a condition or gate runs are those on its ifCommands object: here one that
		// ignites ifCommands' own trigger, which runs the commands the factory puts beneath it;
		// before it, when given, one that clears a flag.
		static GameObject IfCommands(GameObject parent, BoolVariable clearFirst = null)
		{
			GameObject ifCommands = Child(parent, "IfCommands");
			if (clearFirst != null)
			{
				ifCommands.AddComponent<SetBoolVariableCommand>().Variable = clearFirst;
			}
			BaseTrigger trigger = ifCommands.AddComponent<BaseTrigger>();
			trigger.fillMethod = ExecutionFillMethod.ChildGameObjects;
			ifCommands.AddComponent<TriggerCommand>().trigger = trigger;
			return ifCommands;
		}

		// A command that ignites the condition trigger on the same object (the factory links the
		// two), with its conditions and if-branch as children.
		static GameObject ConditionTrigger(string name)
		{
			GameObject command = Prefab(name, typeof(TriggerCommand), typeof(ConditionTrigger));
			command.GetComponent<ConditionTrigger>().ifCommands = IfCommands(command);
			return command;
		}
	}
}
