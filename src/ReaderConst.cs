/*
 * Holds shared string and integer constants: folder paths, data keys, object tags, popup text
 * keys, UI root sizes, atlas, sprite and sound names, and default puzzle file names. Because every
 * member is const, each value is compiled into the code that uses it, so a change only takes
 * effect in assemblies that are rebuilt. Folder paths end in a slash so that a file name can be
 * appended directly.
 */
namespace WelreNia
{
	public static class ReaderConst
	{
		/// <summary>
		/// pathToAtlasFolder and pathToAtlasImageFolder hold the same value, so a file name
		/// appended to either one gives the same path.
		/// </summary>
		public const string pathToAtlasFolder = "images/"; // atlasses are deprecated and are being phased out
		public const string pathToAtlasImageFolder = "images/";
		public const string pathToParentalGateImage = "images/ParentalGateBackground.png";
		public const string pathToARFolder = "ar/";
		public const string pathToAtlasSoundFolder = "sounds/";
		public const string pathToAtlasScreenshotsFolder = "screenshots/";
		public const string pathToSceneFolder = "";
		public const string pathToMovieFolder = "movies/";
		/// <summary>
		/// pathToOptionJSONAlt, below, gives options.json as a second file name beside
		/// project.json.
		/// </summary>
		public const string pathToOptionJSON = "project.json";
		public const string pathToOptionJSONAlt = "options.json";
		public const string pathToMinigame = "games/";
		public const string pathToScriptFolder = "scripts/";

		/// <summary>
		/// Data keys are matched as exact strings, and a value can differ from its constant's name:
		/// DataKeySpriteFrame is Image, DataKeyPath is PathMovement.
		/// </summary>
		public const string DataKeySpriteFrame = "Image";
		public const string DataKeyPosition = "Position";
		public const string DataKeyRotation = "Rotation";
		public const string DataKeyScale = "Scale";
		public const string DataKeyOpacity = "Opacity";
		public const string DataKeyPath = "PathMovement";
		/// <summary>
		/// This is the only data key that ends in a colon, and its value Audio: does not match the
		/// constant name Volume.
		/// </summary>
		public const string DataKeyVolume = "Audio:";
		public const string DataKeySpeech = "Speech";

		// these are the tags we use to detect components inside of a LH object (LH object was replaced by a TB object though)
		public const string SpriteObject = "LHSprite";
		public const string BackgroundObject = "TBBackground";
		public const string ARBackgroundObject = "TBARBackground";
		public const string NodeObject = "LHNode";
		public const string TextObject = "LHBitmapFontText";
		public const string TextbladeObject = "LHBitmapFontTextBlade";
		public const string BezierObject = "LHBezier";
		public const string MovieObject = "LHMovie";
		public const string AnchorObject = "LHAnchor";
		public const string RegionObject = "LHImportantRegionNode";

		/// <summary>
		/// Popup keys come in pairs that share one stem and end in either TITLE or TEXT, so adding
		/// a popup means adding both halves.
		/// </summary>
		public const string AudioRecorderDeleteTitle = "POPUP_AUDIORECORDER_DELETE_TITLE";
		public const string AudioRecorderDeleteText = "POPUP_AUDIORECORDER_DELETE_TEXT";
		public const string AudioRecordOverwriteTitle = "POPUP_AUDIORECORDER_OVERWRITE_TITLE";
		public const string AudioRecordOverwriteText = "POPUP_AUDIORECORDER_OVERWRITE_TEXT";
		public const string AudioRecordPermissionTitle = "POPUP_AUDIORECORDER_RECORD_PERMISSION_DENIED_TITLE";
		public const string AudioRecordPermissionText = "POPUP_AUDIORECORDER_RECORD_PERMISSION_DENIED_TEXT";
		public const string noMicrophoneTitle = "POPUP_NOMICROPHONE_TITLE";
		public const string noMicrophoneText = "POPUP_NOMICROPHONE_TEXT";
		public const string CameraRecordPermissionTitle = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TITLE";
		public const string CameraRecordPermissionText = "POPUP_CAMERARECORDER_RECORD_PERMISSION_DENIED_TEXT";
		public const string UnsupportedARTitle = "POPUP_UNSUPPORTED_AR_TITLE";
		public const string UnsupportedARText = "POPUP_UNSUPPORTED_AR_TEXT";
		public const string noARScenesTitle = "POPUP_NO_ARSCENES_TITLE";
		public const string noARScenesText = "POPUP_NO_ARSCENES_TEXT";
		public const string ObbFailedTitle = "POPUP_OBBFAILED_TITLE";
		public const string ObbFailedText = "POPUP_OBBFAILED_TEXT";
		public const string deletePaintingTitle = "POPUP_PAINT_DELETE_TITLE";
		public const string deletePaintingText = "POPUP_PAINT_DELETE_TEXT";
		public const string savePaintingTitle = "POPUP_PAINT_SAVE_TITLE";
		public const string savePaintingText = "POPUP_PAINT_SAVE_TEXT";

		/// <summary>
		/// The cancel button key uses the word REJECTION rather than CANCEL, so searches for the
		/// text have to use that word.
		/// </summary>
		public const string PopupDefaultConfirm = "POPUP_DEFAULT_CONFIRMATION_TEXT";
		public const string PopupDefaultCancel = "POPUP_DEFAULT_REJECTION_TEXT";

		public const int scrollableTextDepth = 1; // draw below everything else

		public const string bookTime = "BookTime";

		// these are in portrait dimensions, so if you need landscape, be sure to switch width and height around
		public const int uiRootLandscapeWidth = 2048;
		public const int uiRootLandscapeHeight = 1536;
		public const int uiRootPortraitWidth = 1536;
		public const int uiRootPortraitHeight = 2048;

		// Resources-paths to atlases for our UI elements
		public const string uiAlternativeReaderAtlasPath = "Atlases/CustomMireVio";
		/// <summary>
		/// All five paths share the Atlases/Custom prefix, followed by a name for each mode:
		/// reader, puzzle, memory, doodle and minigame.
		/// </summary>
		public const string uiAlternativePuzzleAtlasPath = "Atlases/CustomPuzzle";
		public const string uiAlternativeMemoryAtlasPath = "Atlases/CustomMemory";
		public const string uiAlternativeDoodleAtlasPath = "Atlases/CustomDoodle";
		public const string uiAlternativeMinigameAtlasPath = "Atlases/CustomMinigame";

		// names of buttons on the atlas
		// Audio recorder
		public const string uiAudioRecorderBackgroundName = "AudioRecorder_Background";
		public const string uiAudioRecorderClose = "AudioRecorder_Close";
		// Background
		public const string uiMainMenuBackground = "Background_MainMenu";
		public const string uiSubMenuBackground = "Background_Submenus";
		// Top bar
		public const string uiButtonAROn = "Button_AR_Normal";
		public const string uiButtonAROff = "Button_AR_Pressed";
		public const string uiAudioRecorderNavbar = "Button_AudiorecorderNavbar";
		// Audio Recorder controls
		public const string uiAudioRecorderAudioPlay = "Button_Audiorecorder_AudioPlay";
		public const string uiAudioRecorderAudioStop = "Button_Audiorecorder_AudioStop";
		public const string uiAudioRecorderDelete = "Button_Audiorecorder_Delete";
		/// <summary>
		/// On and Off sprite pairs share a stem and differ only in the final _On or _Off.
		/// </summary>
		public const string uiAudioRecorderRecordOn = "Button_Audiorecorder_Record_On";
		public const string uiAudioRecorderRecordOff = "Button_Audiorecorder_Record_Off";
		public const string uiAutoFocus = "Button_AutoFocus";
		// Left segment
		public const string uiCloseReader = "Button_Close";
		public const string uiButtonHintsOn = "Button_Hints_On";
		public const string uiButtonHintsOff = "Button_Hints_Off";
		public const string uiButtonSoundOn = "Button_Sound_On";
		public const string uiButtonSoundOff = "Button_Sound_Off";
		public const string uiButtonSpeechOn = "Button_Speaker_On";
		public const string uiButtonSpeechOff = "Button_Speaker_Off";
		public const string uiButtonThumbnail = "Button_Thumbnails";
		// AR Specific
		public const string uiARFreezeOn = "Icon_ARCamera_Pause_On";
		public const string uiARFreezeOff = "Icon_ARCamera_Pause_Off";
		// Text Blade UI elements
		public const string uiMenuButton = "menuButtonUI";
		public const string uiNextButton = "nextButtonUI";
		public const string uiPreviousButton = "previousButtonUI";

		// names of sounds as they are accessed from script
		public const string backgroundSound = "Background";
		public const string speakerSound = "Speaker";
		public const string userspeakerSound = "UserSpeaker";

		// names of individual sprites
		public const string spriteNamePrefix = "LanguageIcon_"; // prefix for language icons, followed by the translated language names
		public const string gameSpriteName = "Button_Games";
		public const string memorySpriteName = "Button_Memogame";
		public const string puzzleSpriteName = "Button_PuzzleGame";
		public const string paintSpriteName = "Button_Doodlegame";
		public const string matchSpriteName = "Button_MatchGame"; // deprecated
		public const string paintGallery = "PaintGallery"; // used in Paint

		/// <summary>
		/// Default puzzle files carry the piece counts 6, 12 and 24 of PiecesAmountType from easy
		/// to hard; each image is a .png and each movie an .mp4 with the same stem.
		/// </summary>
		public const string puzzleDefaultClickSound = "Puzzle.mp3";
		public const string puzzleDefaultFinishedSound = "Finished.mp3";
		public const string puzzleDefaultImageEasy = "Puzzle6.png";
		public const string puzzleDefaultImageMedium = "Puzzle12.png";
		public const string puzzleDefaultImageHard = "Puzzle24.png";
		public const string puzzleDefaultMovieEasy = "Puzzle6.mp4";
		public const string puzzleDefaultMovieMedium = "Puzzle12.mp4";
		public const string puzzleDefaultMovieHard = "Puzzle24.mp4";
	}
}
