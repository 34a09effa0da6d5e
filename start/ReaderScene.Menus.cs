// The menus of the reader's scene: the reader's own UI atlas, the navbar (menu button, main menu,
// the thumbnail, language and game submenus), the language and game menu controllers, the popups,
// the parental gate and the hidden version screen.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static UIAtlas readerAtlas;

		static partial void BuildMenus(GameObject ui)
		{
			BuildReaderAtlas();

			// One navbar per orientation, as the language and game controllers' landscape and
			// portrait buttons expect; GlobalUIController shows the one of the book's orientation.
			OrientationUIMapper mapper = Get<OrientationUIMapper>();
			NavbarController landscape = BuildNavbar(mapper.landscapeUIPanel.gameObject, 1850);
			NavbarController portrait = BuildNavbar(mapper.portraitUIPanel.gameObject, 1400);

			// The page's menu button skin goes to both menu buttons.
			CustomUIElement navbarSkin = Get<TBUIFactory>().customUIElements.transform.Find("ButtonNavbar").GetComponent<CustomUIElement>();
			navbarSkin.button = landscape.navbarButton.Button;
			navbarSkin.buttonPortrait = portrait.navbarButton.Button;

			LanguageController languages = Add<LanguageController>(scene, "LanguageController");
			languages.landscapeLanguage = landscape.languageButton;
			languages.portraitLanguage = portrait.languageButton;
			languages.languageNativeButton = Add<TBNativeMenu.TBNativeMenuRadioButtonParent>(Get<TBNativeMenu.TBNativeMenuBarRoot>().gameObject, "Languages");
			languages.languageNativeRoot = languages.languageNativeButton.gameObject;

			GameMenuController games = Add<GameMenuController>(scene, "GameMenuController");
			games.landscapeGameMenuButton = landscape.gamesButton;
			games.portraitGameMenuButton = portrait.gamesButton;

			// The submenus' buttons, copied into the submenu grid each time one opens.
			GameObject thumbnail = MenuButtonPrefab("ThumbnailButton", null, 256, 192);
			SubMenuButtonHelper helper = thumbnail.AddComponent<SubMenuButtonHelper>();
			helper.screenshot = thumbnail.AddComponent<UITexture>();
			helper.screenshot.width = 256;
			helper.screenshot.height = 192;
			helper.screenshot.depth = 1;
			helper.recordIcon = Sprite(thumbnail, "RecordIcon", "Icon_Record", new Vector3(96, -64, 0), 48, 48, 3).gameObject;
			helper.recordIcon.SetActive(false);
			GameObject language = MenuButtonPrefab("LanguageButton", "", 160, 160);
			language.GetComponent<ButtonViewPresenter>().selectedIcon = Sprite(language, "Selected", "Icon_Selected", new Vector3(56, -56, 0), 48, 48, 3).gameObject;
			language.GetComponent<ButtonViewPresenter>().selectedIcon.SetActive(false);
			GameObject game = MenuButtonPrefab("GameButton", "", 160, 160);

			foreach (NavbarController navbar in new[] { landscape, portrait })
			{
				navbar.GetComponent<ThumbnailSubMenu>().buttonPrefab = thumbnail;
				navbar.GetComponent<LanguageSubMenu>().buttonPrefab = language;
				navbar.GetComponent<LanguageSubMenu>().languageController = languages;
				navbar.GetComponent<GameSubMenu>().buttonPrefab = game;
				navbar.GetComponent<GameSubMenu>().gameController = games;
			}

			BuildPopups(ui);
			BuildParentalGate(ui);
			BuildVersionScreen(ui);
		}

		// The reader's own sprites: a reference atlas whose replacement holds the sprite list; the
		// atlas loader puts Resources/Atlases/ReaderUI.png on the replacement's material.
		static void BuildReaderAtlas()
		{
			UIAtlas atlas = Prefab("ReaderUI", typeof(UIAtlas)).GetComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent")) { name = "ReaderUI" };
			List<string> names = new List<string> { "Button_Navbar", "Button_Thumbnail", "Button_AudioRecorder", "Button_SoundOn", "Button_SoundOff",
				"Button_SpeakerOn", "Button_SpeakerOff", "Button_HintsOn", "Button_HintsOff", "Button_Games", "Button_AROn", "Button_AROff", "Button_Close",
				"Button_Memogame", "Button_PuzzleGame", "Button_Doodlegame", "Background_Submenu", "Background_Popup", "Button_Popup",
				"Background_ParentalGate", "Button_Number", "Button_Delete", "Icon_Record", "Icon_Selected", "White" };
			// A language icon for each language the reader knows.
			foreach (Transform state in Get<LanguageModel>().languageMachine.transform)
			{
				names.Add("LanguageIcon_" + state.name);
			}
			atlas.spriteList = names.Select(n => new UISpriteData { name = n, width = 64, height = 64 }).ToList();
			readerAtlas = Prefab("ReaderUI Reference", typeof(UIAtlas)).GetComponent<UIAtlas>();
			readerAtlas.replacement = atlas;
			Reader.readerAtlasReference = readerAtlas;
			Reader.atlasLoader.atlases = Reader.atlasLoader.atlases.Concat(new[] { readerAtlas }).ToArray();
		}

		// The navbar in one orientation's UI panel: the menu button at the top left corner, the
		// main menu beside it (faded in and out), the submenu strip that slides down beneath it,
		// and behind them a screen-wide catcher that closes the menus.
		static NavbarController BuildNavbar(GameObject panel, int stripWidth)
		{
			NavbarController navbar = Add<NavbarController>(panel, "Navbar");
			navbar.closeNavbarButton = MenuButton(navbar.gameObject, "CloseMenus", null, Vector3.zero, 4096, 4096, 1);
			navbar.closeNavbarButton.buttonCollider.enabled = false;

			TCAnchor corner = Add<TCAnchor>(navbar.gameObject, "TopLeft");
			corner.side = TCAnchor.Side.TopLeft;
			corner.relativeOffsetSource = TCAnchor.RelativeOffsetSource.Height;
			corner.relativeOffset = new Vector2(80f / ReaderConst.uiRootLandscapeHeight, -80f / ReaderConst.uiRootLandscapeHeight);
			corner.repositionCycle = RepositionCycle.EveryFrame;
			GameObject top = corner.gameObject;
			navbar.navbarButton = MenuButton(top, "MenuButton", "Button_Navbar", Vector3.zero, 128, 128, 50);
			navbar.navbarButton.gameObject.SetActive(false);

			UIWidget mainMenu = Add<UIWidget>(top, "MainMenu");
			mainMenu.alpha = 0f;
			TweenAlpha fade = mainMenu.gameObject.AddComponent<TweenAlpha>();
			fade.from = 0f;
			fade.to = 1f;
			fade.duration = 0.25f;
			fade.enabled = false;
			navbar.mainmenuTween = fade;
			navbar.grid = Add<UIGrid>(mainMenu.gameObject, "Buttons");
			navbar.grid.transform.localPosition = new Vector3(144, 0, 0);
			navbar.grid.cellWidth = 144;
			navbar.grid.hideInactive = true;
			GameObject buttons = navbar.grid.gameObject;
			navbar.thumbNailButton = MenuButton(buttons, "Thumbnails", "Button_Thumbnail", Vector3.zero, 128, 128, 50);
			navbar.audioRecorderButton = MenuButton(buttons, "AudioRecorder", "Button_AudioRecorder", Vector3.zero, 128, 128, 50);
			navbar.backgroundSoundButton = Selectable(MenuButton(buttons, "Sound", "Button_SoundOn", Vector3.zero, 128, 128, 50), "Button_SoundOff");
			navbar.speakerSoundButton = Selectable(MenuButton(buttons, "Narration", "Button_SpeakerOn", Vector3.zero, 128, 128, 50), "Button_SpeakerOff");
			navbar.hintsButton = Selectable(MenuButton(buttons, "Hints", "Button_HintsOn", Vector3.zero, 128, 128, 50), "Button_HintsOff");
			navbar.languageButton = MenuButton(buttons, "Language", "LanguageIcon_English", Vector3.zero, 128, 128, 50);
			navbar.gamesButton = MenuButton(buttons, "Games", "Button_Games", Vector3.zero, 128, 128, 50);
			navbar.arButton = Selectable(MenuButton(buttons, "AR", "Button_AROff", Vector3.zero, 128, 128, 50), "Button_AROn");
			navbar.closeBookButton = MenuButton(buttons, "CloseBook", "Button_Close", Vector3.zero, 128, 128, 50);

			// The submenu strip: it rests under the main menu, slid down by menuHeight from here.
			const int height = 240;
			GameObject submenu = Child(top, "SubMenu");
			submenu.SetActive(false);
			TweenPosition slide = submenu.AddComponent<TweenPosition>();
			slide.duration = 0.25f;
			slide.enabled = false;
			navbar.submenuTween = slide;
			UISprite background = Sprite(submenu, "Background", "Background_Submenu", new Vector3(stripWidth / 2 - 64, 40, 0), stripWidth, height, 20);
			BoxCollider blocker = background.gameObject.AddComponent<BoxCollider>();
			blocker.size = new Vector3(stripWidth, height, 0);
			blocker.enabled = false;
			background.gameObject.AddComponent<UIDragScrollView>();
			navbar.submenuCollider = blocker;
			// The submenu centres its first button at the origin of the scroll view's parent.
			GameObject strip = Child(submenu, "Strip");
			strip.transform.localPosition = new Vector3(112, 40, 0);
			UIPanel clip = Add<UIPanel>(strip, "ScrollView");
			clip.depth = 1;
			clip.clipping = UIDrawCall.Clipping.SoftClip;
			clip.baseClipRegion = new Vector4(stripWidth / 2 - 176, 0, stripWidth - 32, height);
			UIScrollView scroll = clip.gameObject.AddComponent<UIScrollView>();
			scroll.movement = UIScrollView.Movement.Horizontal;
			UIGrid grid = Add<UIGrid>(clip.gameObject, "Grid");
			TCCenterOnChild center = clip.gameObject.AddComponent<TCCenterOnChild>();
			center.scrollView = scroll;
			center.ScrollViewPanel = clip;
			TCAnchor width = background.gameObject.AddComponent<TCAnchor>();
			width.repositionCycle = RepositionCycle.Manually;
			TCAnchorOrder order = background.gameObject.AddComponent<TCAnchorOrder>();
			order.repositionCycle = RepositionCycle.Manually;

			// The three fillers share the strip; the one of the opened submenu fills it.
			foreach (SubMenuTransformer filler in new SubMenuTransformer[] { navbar.gameObject.AddComponent<LanguageSubMenu>(),
				navbar.gameObject.AddComponent<ThumbnailSubMenu>(), navbar.gameObject.AddComponent<GameSubMenu>() })
			{
				filler.grid = grid;
				filler.tween = slide;
				filler.backgroundWidget = background;
				filler.scrollView = scroll;
				filler.centerOnChild = center;
				filler.anchorOrder = order;
				filler.WidthAnchor = width;
				filler.NavBarButton = navbar.navbarButton.gameObject;
				filler.menuHeight = height;
				filler.cellWidth = 280;
				filler.cellHeight = height;
			}
			navbar.languageSubmenuSetup = navbar.GetComponent<LanguageSubMenu>();
			navbar.thumbnailSubmenuSetup = navbar.GetComponent<ThumbnailSubMenu>();
			navbar.gameSubmenuSetup = navbar.GetComponent<GameSubMenu>();
			return navbar;
		}

		// One-, two- and three-button popups over everything, the texts by localization key.
		static void BuildPopups(GameObject ui)
		{
			PopupMessageController popups = Add<PopupMessageController>(ui, "Popups");
			Get<PopupMessageModel>().AppLoadingScreenLandscape = Reader.AppLoadingScreenLandscape;
			Get<PopupMessageModel>().AppLoadingScreenPortrait = Reader.AppLoadingScreenPortrait;
			GameObject popup = Overlay(popups.gameObject, "Popup", 30);
			popups.popupParent = popup;
			Sprite(popup, "Window", "Background_Popup", Vector3.zero, 1024, 640, 1);
			popups.TitleLocalize = Label(popup, "Title", new Vector3(0, 220, 0), 960).gameObject.AddComponent<UILocalize>();
			popups.ExplanationLocalize = Label(popup, "Explanation", new Vector3(0, 40, 0), 960).gameObject.AddComponent<UILocalize>();
			popups.OneButtonSetup = Child(popup, "OneButton");
			popups.oneButtonConfirm = PopupButton(popups.OneButtonSetup, "Confirm", 0);
			popups.TwoButtonSetup = Child(popup, "TwoButtons");
			popups.twoButtonConfirm = PopupButton(popups.TwoButtonSetup, "Confirm", -200);
			popups.twoButtonCancel = PopupButton(popups.TwoButtonSetup, "Cancel", 200);
			popups.ThreeButtonSetup = Child(popup, "ThreeButtons");
			popups.threeButtonYes = PopupButton(popups.ThreeButtonSetup, "Yes", -320);
			popups.threeButtonNo = PopupButton(popups.ThreeButtonSetup, "No", 0);
			popups.threeButtonCancel = PopupButton(popups.ThreeButtonSetup, "Cancel", 320);
			popups.OneButtonSetup.SetActive(false);
			popups.TwoButtonSetup.SetActive(false);
			popups.ThreeButtonSetup.SetActive(false);
		}

		static ButtonViewPresenter PopupButton(GameObject parent, string name, int x)
		{
			ButtonViewPresenter button = MenuButton(parent, name, "Button_Popup", new Vector3(x, -220, 0), 280, 96, 2);
			button.ButtonLabel = Label(button.gameObject, "Label", Vector3.zero, 260);
			button.ButtonLabel.depth = 3;
			button.ButtonLocalize = button.ButtonLabel.gameObject.AddComponent<UILocalize>();
			return button;
		}

		// The gate's window: a sum to solve on a keypad; closing it (its button or a tap beside the
		// window) leaves the guarded hotspot's commands unrun. A wrong answer plays the wrong
		// animation (half a second) before a new sum is asked.
		static void BuildParentalGate(GameObject ui)
		{
			ParentalGateController gate = Add<ParentalGateController>(ui, "ParentalGate");
			GameObject window = Overlay(gate.gameObject, "Gate", 31);
			gate.activationHelper = window;
			gate.backgroundCloseButton = MenuButton(window, "CloseBeside", null, Vector3.zero, 4096, 4096, 0);
			Sprite(window, "Window", "Background_ParentalGate", Vector3.zero, 1000, 900, 1).gameObject.AddComponent<BoxCollider>().size = new Vector3(1000, 900, 0);
			gate.backgroundTexture = Add<UITexture>(window, "Background");
			gate.backgroundTexture.width = 1000;
			gate.backgroundTexture.height = 900;
			gate.backgroundTexture.depth = 2;
			gate.equationLabel = Label(window, "Equation", new Vector3(0, 330, 0), 600);
			gate.resultLabel = Label(window, "Result", new Vector3(0, 220, 0), 600);
			gate.numberedButtons = new ButtonViewPresenter[10];
			for (int i = 0; i < 10; i++)
			{
				Vector3 position = i == 0 ? new Vector3(0, -320, 0) : new Vector3(-160 + (i - 1) % 3 * 160, 100 - (i - 1) / 3 * 140, 0);
				ButtonViewPresenter digit = MenuButton(window, "Digit" + i, "Button_Number", position, 128, 128, 10);
				digit.ButtonLabel = Label(digit.gameObject, "Label", Vector3.zero, 100);
				digit.ButtonLabel.depth = 11;
				digit.ButtonLabel.text = i.ToString();
				gate.numberedButtons[i] = digit;
			}
			gate.deleteButton = MenuButton(window, "Delete", "Button_Delete", new Vector3(160, -320, 0), 128, 128, 10);
			gate.closeButton = MenuButton(window, "Close", "Button_Close", new Vector3(420, 370, 0), 96, 96, 10);
			gate.textureLoader = gate.gameObject.AddComponent<SingleTextureLoader>();
			GameObject wrong = Child(window, "WrongAnimation");
			gate.wrongAnimation = wrong.AddComponent<TBAnimationController>();
			gate.wrongAnimation.delay = wrong.AddComponent<Delay>();
			gate.wrongAnimation.totalFrames = 15;
			gate.wrongAnimation.repetitionTime = 0.5f;
		}

		// The debug window that one press visiting all four screen corners opens; a tap closes it.
		static void BuildVersionScreen(GameObject ui)
		{
			VersionScreen version = Add<VersionScreen>(ui, "VersionScreen");
			version.screen = Overlay(version.gameObject, "Screen", 40);
			version.button = MenuButton(version.screen, "Close", null, Vector3.zero, 4096, 4096, 0);
			version.text = Label(version.screen, "Text", Vector3.zero, 1600);
			version.text.height = 1200;
			version.text.depth = 1;
		}

		// An inactive window in a panel of its own above the reader's UI.
		static GameObject Overlay(GameObject parent, string name, int depth)
		{
			UIPanel panel = Add<UIPanel>(parent, name);
			panel.depth = depth;
			panel.gameObject.SetActive(false);
			return panel.gameObject;
		}

		// A button of the reader's atlas (no sprite: an invisible widget that only catches taps).
		static ButtonViewPresenter MenuButton(GameObject parent, string name, string sprite, Vector3 position, int width, int height, int depth)
		{
			GameObject go = Child(parent, name);
			go.transform.localPosition = position;
			UIWidget widget = sprite == null ? go.AddComponent<UIWidget>() : Sprite(go, sprite);
			widget.width = width;
			widget.height = height;
			widget.depth = depth;
			ButtonViewPresenter button = go.AddComponent<ButtonViewPresenter>();
			button.Button = go.AddComponent<UIButton>();
			button.buttonCollider = go.AddComponent<BoxCollider>();
			((BoxCollider)button.buttonCollider).size = new Vector3(width, height, 0);
			return button;
		}

		// Selected (a sound off, AR on), the button shows its other sprite.
		static ButtonViewPresenter Selectable(ButtonViewPresenter button, string selectedSprite)
		{
			button.selectButton = button.gameObject.AddComponent<ButtonSelectable>();
			button.selectButton.button = button.Button;
			button.selectButton.normalSprite = selectedSprite;
			return button;
		}

		// A submenu button template; its widget is a sprite, or (sprite null) the thumbnail added
		// by the caller. It drags the strip it is put in.
		static GameObject MenuButtonPrefab(string name, string sprite, int width, int height)
		{
			GameObject go = Prefab(name, typeof(BoxCollider), typeof(UIDragScrollView));
			if (sprite != null)
			{
				UISprite s = Sprite(go, sprite);
				s.width = width;
				s.height = height;
				s.depth = 2;
			}
			go.GetComponent<BoxCollider>().size = new Vector3(width, height, 0);
			ButtonViewPresenter presenter = go.AddComponent<ButtonViewPresenter>();
			presenter.Button = go.AddComponent<UIButton>();
			presenter.buttonCollider = go.GetComponent<BoxCollider>();
			go.layer = UILayer;
			return go;
		}

		static UISprite Sprite(GameObject parent, string name, string sprite, Vector3 position, int width, int height, int depth)
		{
			GameObject go = Child(parent, name);
			go.transform.localPosition = position;
			go.layer = UILayer;
			UISprite s = Sprite(go, sprite);
			s.width = width;
			s.height = height;
			s.depth = depth;
			return s;
		}

		static UISprite Sprite(GameObject go, string sprite)
		{
			UISprite s = go.AddComponent<UISprite>();
			s.atlas = readerAtlas;
			s.spriteName = sprite;
			return s;
		}

		static UILabel Label(GameObject parent, string name, Vector3 position, int width)
		{
			UILabel label = Add<UILabel>(parent, name);
			label.transform.localPosition = position;
			label.width = width;
			label.height = 80;
			label.depth = 5;
			label.gameObject.layer = UILayer;
			return label;
		}
	}
}
