// The read-along part of the reader's scene: the text panel that slides up from the bottom with the
// page's text and its speech animation (word highlighting while the narration plays), and the voice
// recorder with its buttons.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildTextPanel(GameObject ui)
		{
			// A text panel and a recorder in each orientation's UI; only the book's orientation's UI
			// wakes (GlobalUIController), so one panel moves the page.
			OrientationUIMapper mapper = Get<OrientationUIMapper>();
			TextbladeController landscape = TextPanelView(mapper.landscapeUIPanel.gameObject, Reader.virtualScreenLandscape);
			TextbladeController portrait = TextPanelView(mapper.portraitUIPanel.gameObject, Reader.virtualScreenPortrait);
			Get<SpeechModel>().textbladeAnimation = landscape.speechAnimation;
			Get<SpeechModel>().textbladePortraitAnimation = portrait.speechAnimation;
			RecorderView(mapper.landscapeUIPanel.gameObject, 768);
			RecorderView(mapper.portraitUIPanel.gameObject, 1024);

			// The page's text panel node skins it: the background, the button's open sprite and,
			// while the panel is open (the button selected), its close sprite.
			Transform skins = Get<TBUIFactory>().customUIElements.transform;
			CustomUIElement background = skins.Find("BackgroundTextblade").GetComponent<CustomUIElement>();
			background.sprite = (UISprite)landscape.backgroundWidget;
			background.spritePortrait = (UISprite)portrait.backgroundWidget;
			background.leaveSizeAlone = true;
			CustomUIElement open = skins.Find("ButtonTextbladeOpen").GetComponent<CustomUIElement>();
			open.button = landscape.openTextblade.Button;
			open.sprite = landscape.openTextblade.GetComponent<UISprite>();
			open.buttonPortrait = portrait.openTextblade.Button;
			open.spritePortrait = portrait.openTextblade.GetComponent<UISprite>();
			CustomUIElement close = skins.Find("ButtonTextbladeClose").GetComponent<CustomUIElement>();
			close.selectable = landscape.openTextblade.selectButton;
			close.selectablePortrait = portrait.openTextblade.selectButton;
		}

		// Closed, the panel hangs below the screen's bottom edge with only its open button showing;
		// opened, it slides up by its height (textbladeTween) and the page by its share (sceneTween).
		static TextbladeController TextPanelView(GameObject parent, VirtualScreen screen)
		{
			TextbladeController panel = Add<TextbladeController>(parent, "TextPanel");
			TCAnchor bottom = panel.gameObject.AddComponent<TCAnchor>();
			bottom.container = screen.gameObject;
			bottom.side = TCAnchor.Side.Bottom;
			bottom.repositionCycle = RepositionCycle.EveryFrame;
			panel.root = uiRoot;
			panel.screen = screen;
			panel.speechAnimation = Add<TBSpeechAnimation>(panel.gameObject, "SpeechAnimation");
			panel.textbladeTween = SlideTween(Child(panel.gameObject, "Blade"));
			panel.sceneTween = SlideTween(Get<TBSceneCoordinator>().gameObject);
			GameObject blade = panel.textbladeTween.gameObject;

			// The background's top edge is the panel's top; its height is the page's share of the screen.
			UISprite background = Add<UISprite>(blade, "Background");
			background.pivot = UIWidget.Pivot.Top;
			background.transform.localPosition = Vector3.zero;
			background.depth = 40;
			panel.backgroundWidget = background;
			panel.backgroundStrech = PanelStretch(background.gameObject, TCStretch.Style.Both, screen.gameObject);

			// The text scrolls in a clipped panel centred in the background, filling its share of it.
			UIPanel scroll = Add<UIPanel>(background.gameObject, "ScrollView");
			scroll.clipping = UIDrawCall.Clipping.SoftClip;
			scroll.depth = 5;
			panel.scrollPanel = scroll;
			panel.scrollView = scroll.gameObject.AddComponent<UIScrollView>();
			panel.scrollView.movement = UIScrollView.Movement.Vertical;
			panel.autoScroll = panel.speechAnimation.autoScroll = scroll.gameObject.AddComponent<TextAutoScroll>();
			panel.scrollStretch = PanelStretch(scroll.gameObject, TCStretch.Style.Both, background.gameObject);
			TCAnchor centre = scroll.gameObject.AddComponent<TCAnchor>();
			centre.container = background.gameObject;

			// The text is laid out from the widget's top edge down (TBSceneTextFactory.CreateBlocks).
			UIWidget text = Add<UIWidget>(scroll.gameObject, "Text");
			text.pivot = UIWidget.Pivot.Top;
			text.transform.localPosition = Vector3.zero;
			text.depth = 41;
			panel.dragScrollWidget = text;
			panel.textWidgetStretch = PanelStretch(text.gameObject, TCStretch.Style.Both, scroll.gameObject);
			panel.dragBox = text.gameObject.AddComponent<BoxCollider>();
			text.gameObject.AddComponent<UIDragScrollView>().scrollView = panel.scrollView;

			UIScrollBar bar = Add<UIScrollBar>(background.gameObject, "ScrollBar");
			SetPrivate(bar, "mBG", Add<UISprite>(bar.gameObject, "Background"));
			SetPrivate(bar, "mFG", Add<UISprite>(bar.gameObject, "Foreground"));
			panel.scrollBar = bar;
			panel.scrollView.verticalScrollBar = bar;

			// One button above the panel opens and closes it.
			panel.openTextblade = Button(blade, "OpenButton", new Vector3(0, 64, 0));
			panel.openTextblade.selectButton = panel.openTextblade.gameObject.AddComponent<ButtonSelectable>();
			return panel;
		}

		static void RecorderView(GameObject parent, float halfHeight)
		{
			// The recorder's bar at the top: close, record (stop while recording), play (stop while
			// playing) and delete; outside it, a button that plays the page's recording at the
			// bottom left.
			AudioRecorderController recorder = Add<AudioRecorderController>(parent, "AudioRecorder");
			recorder.recorderUI = Child(recorder.gameObject, "RecorderUI");
			recorder.recorderUI.transform.localPosition = new Vector3(0, halfHeight - 248, 0);
			recorder.recorderUI.SetActive(false);
			recorder.closeRecorderButton = ReaderButton(recorder.recorderUI, "Close", new Vector3(-300, 0, 0), "Button_Close");
			recorder.recordButton = ReaderButton(recorder.recorderUI, "Record", new Vector3(-100, 0, 0), "Button_Record", "Button_RecordStop");
			recorder.playButton = ReaderButton(recorder.recorderUI, "Play", new Vector3(100, 0, 0), "Button_Play", "Button_Stop");
			recorder.deleteButton = ReaderButton(recorder.recorderUI, "Delete", new Vector3(300, 0, 0), "Button_Delete");
			recorder.outsidePlayButton = ReaderButton(recorder.gameObject, "PlayRecording", new Vector3(-700, 80 - halfHeight, 0), "Button_Play", "Button_Stop");
		}

		// A button drawn from the reader's own atlas; a second sprite is shown while it is selected.
		static ButtonViewPresenter ReaderButton(GameObject parent, string name, Vector3 position, string sprite, string selected = null)
		{
			ButtonViewPresenter button = Button(parent, name, position);
			button.GetComponent<UISprite>().atlas = ReaderAtlas(sprite, selected);
			button.GetComponent<UISprite>().spriteName = sprite;
			if (selected != null)
			{
				button.selectButton = button.gameObject.AddComponent<ButtonSelectable>();
				button.selectButton.normalSprite = selected;
			}
			return button;
		}

		// The reader's UI atlas (built with the menus) holds the recorder's sprites too.
		static UIAtlas ReaderAtlas(params string[] sprites)
		{
			UIAtlas atlas = Reader.readerAtlasReference;
			foreach (string sprite in sprites)
			{
				if (atlas != null && sprite != null && atlas.GetSprite(sprite) == null)
				{
					atlas.spriteList.Add(new UISpriteData { name = sprite, width = 128, height = 128 });
				}
			}
			return atlas;
		}

		static TweenPosition SlideTween(GameObject go)
		{
			TweenPosition tween = go.AddComponent<TweenPosition>();
			tween.duration = 0.5f;
			tween.enabled = false;
			return tween;
		}

		static TCStretch PanelStretch(GameObject go, TCStretch.Style style, GameObject container)
		{
			TCStretch stretch = go.AddComponent<TCStretch>();
			stretch.style = style;
			stretch.container = container;
			return stretch;
		}
	}
}
