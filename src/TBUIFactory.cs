/*
 * Skins the scene's UI in two modes. In single-app mode, StartFactory adds a prefab of
 * customizable elements, and the PreLoad methods record an atlas entry for each
 * CustomizableUIElement, asking the atlas manager for each named atlas ahead of time. Otherwise,
 * AssignCustomUI first applies a bundled font and a fixed main color to the assigned labels,
 * widgets and buttons. AssignCustomUI then gives every recorded element its atlas and sprite. The
 * order is StartFactory, then the PreLoad calls, then AssignCustomUI.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNia
{
	public class TBUIFactory : TBBase {


		//Scene UI
		public GameObject customUIElements;
		private string alternativFontName = "Fonts/MikadoMedium";
		/// <summary>
		/// Channels are divided by 255 because Unity colors take floats from 0 to 1, so alpha comes
		/// out as 1.
		/// </summary>
		private Color alternativMainColor = new Color (209.0f/255.0f,15.0f/255.0f,30.0f/255.0f,255.0f/255.0f );
		public UILabel[] allLabels;
		public UIWidget[] allMainColoredWidgets;
		public UIButton[] allMainColoredButtons;
		private AtlasManager atlasManager;
		/// <summary>
		/// Filled by the PreLoad methods and read by AssignCustomUI.
		/// </summary>
		private Dictionary<CustomizableUIElement,SceneData.AtlasEntry> frameNameWithAtlas = new Dictionary<CustomizableUIElement,SceneData.AtlasEntry>();



		private TBScene tbScene;
		public void StartFactory(TBScene tBScene, AtlasManager customAtlasManager){
			// Clearing first matters because SetupUIElement uses Dictionary.Add, which throws on a
			// key already present.
			frameNameWithAtlas.Clear();
			atlasManager = customAtlasManager;
			tbScene = tBScene;
			if(ReaderUtils.IsSingleApp()){
				// The copy sits under the scene object as CustomUI, and its CustomUIElement
				// components become the list AssignCustomUI walks.
				tBScene.customUIElements = tBScene.gameObject.AddChild(customUIElements,"CustomUI",true).GetComponentsInChildren<CustomUIElement>();
			}
		}

		public void PreLoadSceneUIAtlas(SceneData.SceneUI sceneUI){
			// Outside single-app mode no scene-level entries are recorded, so only child entries
			// can skin elements.
			if(ReaderUtils.IsSingleApp()){
				SetupUIElement(sceneUI.audioRecorderBackground,CustomizableUIElement.AudioRecorderBackground);
				SetupUIElement(sceneUI.audioRecorderClose,CustomizableUIElement.AudioRecorderClose);
				
				SetupUIElement(sceneUI.mainMenuBackground,CustomizableUIElement.BackgroundMainMenu);
				SetupUIElement(sceneUI.subMenuBackground,CustomizableUIElement.BackgroundSubmenu);
				
				SetupUIElement(sceneUI.buttonAROn,CustomizableUIElement.ButtonAROn);
				SetupUIElement(sceneUI.buttonAROff,CustomizableUIElement.ButtonAROff);
				SetupUIElement(sceneUI.buttonAudioRecorderNavbar,CustomizableUIElement.ButtonAudioRecorder);
				SetupUIElement(sceneUI.buttonAudioRecorderAudioPlay,CustomizableUIElement.ButtonAudiorecorderPlay);
				SetupUIElement(sceneUI.buttonAudioRecorderAudioStop,CustomizableUIElement.ButtonAudiorecorderStop);
				SetupUIElement(sceneUI.buttonAudioRecorderDelete,CustomizableUIElement.ButtonAudiorecorderDelete);
				SetupUIElement(sceneUI.buttonAudioRecorderRecordOn,CustomizableUIElement.ButtonAudiorecorderRecord);
				SetupUIElement(sceneUI.buttonAudioRecorderRecordOff,CustomizableUIElement.ButtonAudiorecorderRecordStop);
				SetupUIElement(sceneUI.buttonAutoFocus,CustomizableUIElement.ButtonAutoFocus);
				SetupUIElement(sceneUI.buttonCloseReader,CustomizableUIElement.ButtonClose);
				SetupUIElement(sceneUI.buttonHintsOn,CustomizableUIElement.ButtonHintsOn);
				SetupUIElement(sceneUI.buttonHintsOff,CustomizableUIElement.ButtonHintsOff);
				SetupUIElement(sceneUI.buttonSoundOn,CustomizableUIElement.ButtonSoundOn);
				SetupUIElement(sceneUI.buttonSoundOff,CustomizableUIElement.ButtonSoundOff);
				SetupUIElement(sceneUI.buttonSpeechOn,CustomizableUIElement.ButtonSpeakerOn);
				SetupUIElement(sceneUI.buttonSpeechOff,CustomizableUIElement.ButtonSpeakerOff);
				SetupUIElement(sceneUI.buttonThumbnail,CustomizableUIElement.ButtonThumbnail);
				SetupUIElement(sceneUI.buttonARFreezeOn,CustomizableUIElement.ButtonARCameraPlay);
				SetupUIElement(sceneUI.buttonARFreezeOff,CustomizableUIElement.ButtonARCameraPause);
				SetupUIElement(sceneUI.menuNavigationButton,CustomizableUIElement.ButtonNavbar);
				SetupUIElement(sceneUI.nextNavigationButton,CustomizableUIElement.ButtonPageflipArrowNext);
				SetupUIElement(sceneUI.previousNavigationButton,CustomizableUIElement.ButtonPageflipArrowPrevious);

			}
		}

		private void SetupUIElement(SceneData.AtlasEntry atlasEntry, CustomizableUIElement element){
			if(atlasEntry != null){
				// An entry with no atlas name is still recorded, but no atlas is requested ahead
				// of time.
				if(!string.IsNullOrEmpty(atlasEntry.atlas)){
					atlasManager.GetAtlas(atlasEntry.atlas," for UISkinning");
				}
				frameNameWithAtlas.Add(element,atlasEntry);
			}
		}
		/// <summary>
		/// Runs in every mode, and records a child part only when its entry names an atlas; two
		/// children naming one part would repeat the key.
		/// </summary>
		public void PreLoadChildUIAtlas(SceneData.Child childData){
			if(childData.background!=null){
				if(!string.IsNullOrEmpty(childData.background.atlas)){
					SetupUIElement(childData.background,CustomizableUIElement.BackgroundTextblade);
				}
			}
			if(childData.openButton!=null){
				if(!string.IsNullOrEmpty(childData.openButton.atlas)){
					SetupUIElement(childData.openButton,CustomizableUIElement.ButtonTextbladeOpen);
				}
			}
			if(childData.closeButton!=null){
				if(!string.IsNullOrEmpty(childData.closeButton.atlas)){
					SetupUIElement(childData.closeButton,CustomizableUIElement.ButtonTextbladeClose);
				}
			}
		}
		public void AssignCustomUI(){
			
			

			if(!ReaderUtils.IsSingleApp()){
				Font alternativFont = Resources.Load (alternativFontName, typeof(Font)) as Font;
				foreach(UILabel label in allLabels){
					label.trueTypeFont = alternativFont;
				}
				float alpha = 0;
				foreach(UIWidget widget in allMainColoredWidgets){
					// Setting color also sets alpha to the color's full opacity, so the widget's
					// alpha is saved and restored: a widget at 0.5 stays at 0.5.
					alpha = widget.alpha;
					widget.color =alternativMainColor;
					widget.alpha = alpha;
				}
				foreach(UIButton button in allMainColoredButtons){
					// All four states get one value, so the button looks the same idle, disabled,
					// hovered or pressed.
					button.defaultColor =alternativMainColor;
					button.disabledColor =alternativMainColor;
					button.hover =alternativMainColor;
					button.pressed =alternativMainColor;
				}
			}

			// Runs in both modes, fetching atlases through the scene's own atlas manager; elements
			// with no recorded entry keep their current atlas and sprite.
			foreach (CustomUIElement customUI in tbScene.customUIElements) {
				if(frameNameWithAtlas.ContainsKey(customUI.uiElement)){
					customUI.atlas = tbScene.atlasManager.GetAtlas(frameNameWithAtlas[customUI.uiElement].atlas,"for UI Skinning");
					customUI.spriteName = frameNameWithAtlas[customUI.uiElement].frameName;
				}
			}
		}

	}

}
