// The visual scripts' templates (TCSceneScriptFactory): the manager, the script, the page and book
// variables, and one template per block type, each holding the block's script-object component.
using System;
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		/// <summary>
		/// Fills every template field of the factory in one pass. The manager, the script and the
		/// two variables come straight from Prefab with a fixed name. Every block goes through
		/// Block&lt;T&gt;, which names its template after the script-object type. Each statement
		/// sets a different field, so no step reads a value set by another.
		/// </summary>
		static partial void BuildScriptPrefabs(TCSceneScriptFactory factory)
		{
			// The names passed here are fixed strings rather than type names; for example, the
			// ScriptNumberVariable template is named "NumberVariable".
			factory.scriptManagerPrefab = Prefab("ScriptManager", typeof(TigerScriptManager));
			factory.scriptPrefab = Prefab("Script", typeof(TigerScript));
			factory.numberVariablePrefab = Prefab("NumberVariable", typeof(ScriptNumberVariable));
			factory.stringVariablePrefab = Prefab("StringVariable", typeof(ScriptStringVariable));

			// Events
			factory.animationEventPrefab = Block<EventAnimationScriptObject>();
			// Each event block is called with no holder types, so Block<T> adds nothing beyond the
			// script object itself.
			factory.touchEventPrefab = Block<EventTouchNodeScriptObject>();
			factory.touchScreenEventPrefab = Block<EventTouchScreenScriptObject>();
			factory.enterFrameEventPrefab = Block<EventEnterFrameScriptObject>();
			factory.startSceneEventPrefab = Block<EventSceneStartScriptObject>();
			factory.fullscreenEventPrefab = Block<EventFullscreenModeChangedScriptObject>();
			factory.visibleAreaEventPrefab = Block<EventVisibleAreaChangeScriptObject>();

			// Actions
			factory.combineFlowActionPrefab = Block<ActionCombineInFlowScriptObject>();
			// The action blocks also pass no holder types. Any value an action reads or writes
			// lives in other blocks' components, not in its own template.
			factory.setAnimationStateActionPrefab = Block<ActionSetAnimationStateScriptObject>();
			factory.getAnimationStateActionPrefab = Block<ActionGetAnimationStateScriptObject>();
			factory.setAnimationProgressActionPrefab = Block<ActionSetAnimationProgressScriptObject>();
			factory.setPositionActionPrefab = Block<ActionSetNodePositionScriptObject>();
			factory.setRotationActionPrefab = Block<ActionSetNodeRotationScriptObject>();
			factory.setScaleActionPrefab = Block<ActionSetNodeScaleScriptObject>();
			factory.setOpacityActionPrefab = Block<ActionSetNodeOpacityScriptObject>();
			factory.setToDefaultImageActionPrefab = Block<ActionSetNodeToDefaultImageScriptObject>();
			factory.compareNumberActionPrefab = Block<ActionCompareNumbersScriptObject>();
			// Block<T> requires T to derive from ScriptObject, so these two value setters, whose
			// names lack the ScriptObject suffix, must still be ScriptObjects. Their template
			// names are the bare type names, such as "ActionSetStringVariableValue".
			factory.setStringVariableActionPrefab = Block<ActionSetStringVariableValue>();
			factory.setNumberVariableActionPrefab = Block<ActionSetNumberVariableValue>();
			factory.addTagActionPrefab = Block<ActionAddTagsOnObjectScriptObject>();
			factory.removeTagActionPrefab = Block<ActionRemoveTagsOnObjectScriptObject>();
			factory.loopTagsActionPrefab = Block<ActionLoopThroughObjectsWithTagsScriptObject>();
			factory.hasTagsActionPrefab = Block<ActionObjectHasTagsScriptObject>();
			factory.addAnimationTagActionPrefab = Block<ActionAddTagsOnAnimationScriptObject>();
			factory.removeAnimationTagActionPrefab = Block<ActionRemoveTagsOnAnimationScriptObject>();
			factory.loopAnimationTagsActionPrefab = Block<ActionLoopThroughAnimationsWithTagsScriptObject>();
			factory.hasAnimationTagsActionPrefab = Block<ActionAnimationHasTagsScriptObject>();
			factory.loadSceneActionPrefab = Block<ActionLoadSceneScriptObject>();
			factory.deleteActionPrefab = Block<ActionDeleteNodeScriptObject>();
			factory.duplicateActionPrefab = Block<ActionDuplicateNodeScriptObject>();
			factory.forLoopActionPrefab = Block<ActionForLoopScriptObject>();
			factory.setActiveActionPrefab = Block<ActionSetNodeActiveStateScriptObject>();
			factory.speakerSoundStateActionPrefab = Block<ActionSetNarratorSoundStateScriptObject>();
			factory.backgroundSoundStateActionPrefab = Block<ActionSetNonNarratorSoundsSoundStateScriptObject>();
			factory.getSpeakerSoundStateActionPrefab = Block<ActionGetNarratorSoundStateScriptObject>();
			factory.getBackgroundSoundStateActionPrefab = Block<ActionGetNonNarratorSoundsSoundStateScriptObject>();
			factory.getObjectTypeActionPrefab = Block<ActionGetObjectTypeScriptObject>();
			factory.getDeviceActionPrefab = Block<ActionGetDeviceScriptObject>();
			factory.debugNumberActionPrefab = Block<ActionDebugLogNumberScriptObject>();
			factory.debugStringActionPrefab = Block<ActionDebugLogStringScriptObject>();
			factory.debugTagActionPrefab = Block<ActionDebugLogObjectTagsScriptObject>();
			factory.fullscreenActionPrefab = Block<ActionGetFullscreenModeScriptObject>();

			// Objects
			factory.animationObjectPrefab = Block<ObjectAnimationScriptObject>();
			// The self and node object blocks, like the animation one, carry no holder component.
			factory.selfObjectPrefab = Block<ObjectSelfScriptObject>();
			factory.objectPrefab = Block<ObjectNodeScriptObject>();

			// Variables and constants; the local variables keep their value in a variable
			// component beside them, the transitions in a TransitionVariable.
			factory.computeVariablePrefab = Block<VariableComputeNumbersScriptObject>();
			// Getter, converter and math blocks pass no holder types.
			factory.getPositionVariablePrefab = Block<VariableGetObjectPositionScriptObject>();
			factory.getRotationVariablePrefab = Block<VariableGetObjectRotationScriptObject>();
			factory.getScaleVariablePrefab = Block<VariableGetObjectScaleScriptObject>();
			factory.getOpacityVariablePrefab = Block<VariableGetObjectOpacityScriptObject>();
			factory.getVector3ValuesVariablePrefab = Block<VariableGetVector3ValuesScriptObject>();
			factory.vector3DistanceVariablePrefab = Block<VariableVector3DistanceScriptObject>();
			factory.getQuaternionPitchYawRollVariablePrefab = Block<VariableGetQuaternionPitchYawRollDegreesValuesScriptObject>();
			factory.convertPositionVariablePrefab = Block<VariableConvertPositionCoordinateScriptObject>();
			factory.convertRotationVariablePrefab = Block<VariableConvertRotationCoordinateScriptObject>();
			factory.convertScaleVariablePrefab = Block<VariableConvertScaleCoordinateScriptObject>();
			// This is one of the few blocks that is given a holder. The internal number template
			// gets a ScriptNumberVariable component beside its VariableNumberScriptObject.
			factory.internalNumberVariablePrefab = Block<VariableNumberScriptObject>(typeof(ScriptNumberVariable));
			factory.randomIntVariablePrefab = Block<VariableRandomIntScriptObject>();
			factory.randomFloatVariablePrefab = Block<VariableRandomFloatScriptObject>();
			factory.createVector3VariablePrefab = Block<VariableVector3ScriptObject>();
			factory.quaternionFromEulerVariablePrefab = Block<VariableQuaternionFromEulerScriptObject>();
			// The string counterpart of the internal number block: it holds a
			// ScriptStringVariable.
			factory.internalStringVariablePrefab = Block<VariableStringScriptObject>(typeof(ScriptStringVariable));
			factory.addStringVariablePrefab = Block<VariableAddStringsScriptObject>();
			factory.numberToStringVariablePrefab = Block<VariableNumberToStringScriptObject>();
			factory.stringToNumberVariablePrefab = Block<VariableStringToNumberScriptObject>();
			// Constants get no holder component, unlike the internal number and string blocks
			// above.
			factory.constantnumberPrefab = Block<ConstantNumberScriptObject>();
			factory.constantstringPrefab = Block<ConstantStringScriptObject>();
			// The object, scene and project variable blocks pass no holder types either, unlike
			// the internal ones.
			factory.objectNumberVariablePrefab = Block<VariableOnObjectNumberScriptObject>();
			factory.objectStringVariablePrefab = Block<VariableOnObjectStringScriptObject>();
			factory.sceneNumberVariablePrefab = Block<VariableInSceneNumberScriptObject>();
			factory.sceneStringVariablePrefab = Block<VariableInSceneStringScriptObject>();
			factory.projectNumberVariablePrefab = Block<VariableInProjectNumberScriptObject>();
			factory.projectStringVariablePrefab = Block<VariableInProjectStringScriptObject>();
			// A tag keeps its value in the same holder type as a string, a ScriptStringVariable.
			factory.tagVariablePrefab = Block<VariableTagScriptObject>(typeof(ScriptStringVariable));
			factory.stringToTagVariablePrefab = Block<VariableStringToTagScriptObject>();
			// Each of the three scene-transition blocks gets its own TransitionVariable. The
			// holder type is the same for all three, and only the script-object type differs.
			factory.fadeTransitionVariablePrefab = Block<VariableFadeSceneTransitionScriptObject>(typeof(TransitionVariable));
			factory.moveTransitionVariablePrefab = Block<VariableMoveSceneTransitionScriptObject>(typeof(TransitionVariable));
			factory.pagecurlTransitionVariablePrefab = Block<VariablePageCurlSceneTransitionScriptObject>(typeof(TransitionVariable));
			factory.getAnimationValuesVariablePrefab = Block<VariableGetAnimationValuesScriptObject>();
			factory.mathFunctionVariablePrefab = Block<VariableMathFunctionsScriptObject>();
			factory.moduloVariablePrefab = Block<VariableModuloScriptObject>();
			factory.trigonometryVariablePrefab = Block<VariableTrigonometryFunctionsScriptObject>();
			factory.angleConversionVariablePrefab = Block<VariableAngleConversionScriptObject>();
			factory.createRectVariablePrefab = Block<VariableRectScriptObject>();
			factory.getRectValuesVariablePrefab = Block<VariableGetRectValuesScriptObject>();
			factory.getObjectValuesVariablePrefab = Block<VariableGetObjectValuesScriptObject>();
			factory.getVisibleRectVariablePrefab = Block<VariableGetVisibleRectScriptObject>();
			factory.getSceneNameVariablePrefab = Block<VariableGetSceneNameScriptObject>();
		}

		// A block template: its script object and what holds its value. Wire() then points the
		// block's variable / transition field at the one beside it.
		static GameObject Block<T>(params Type[] holders) where T : ScriptObject
		{
			// The generic type supplies both the template's name and its main component. For
			// example, Block<ConstantNumberScriptObject>() yields a template named
			// "ConstantNumberScriptObject".
			GameObject block = Prefab(typeof(T).Name, typeof(T));
			// With no arguments the params array is empty and the loop does nothing. Each listed
			// type is added once per occurrence, in the order given.
			foreach (Type holder in holders)
			{
				// AddComponent(Type) needs a Component type. Every caller here passes
				// ScriptNumberVariable, ScriptStringVariable or TransitionVariable.
				block.AddComponent(holder);
			}
			// The caller stores the template in the factory field it was built for.
			return block;
		}
	}
}
