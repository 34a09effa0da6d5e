// The minigame part of the reader's scene: StartMinigame reads games/N/data-<lang>.json and fills
// its intro, game and result screens; MinigameSceneCoordinator switches them; one game object a
// MinigameType (Quiz, Quest, Rhymes, Spell, Spot, SpotAR — SpotAR is a Spot with one image) builds
// its answer buttons or hotspots from the prefabs below. Opened by GameSceneCoordinator.miniGame.
using UnityEngine;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildMinigames(GameObject ui)
		{
			MinigameParts.Build(Get<GameSceneCoordinator>());
		}

		static class MinigameParts
		{
			// Sprites of the minigame atlas (MireVio.miniGameAtlasReference); drawn only, no texture.
			const string ButtonSprite = "Minigame_Button", LetterSprite = "Minigame_Letter", SlotSprite = "Minigame_Slot",
				SlotCorrectSprite = "Minigame_SlotCorrect", SlotWrongSprite = "Minigame_SlotWrong", FoundSprite = "Minigame_Found",
				WrongSprite = "Minigame_Wrong", CloseSprite = "Minigame_Close", HelpSprite = "Minigame_Help", AudioSprite = "Minigame_Audio";

			static UIAtlas atlas;
			static StartMinigame loader;
			static MinigameSceneCoordinator screens;
			static TCAnchorOrder layout;

			public static void Build(GameSceneCoordinator games)
			{
				atlas = Prefab("MinigameAtlas", typeof(UIAtlas)).GetComponent<UIAtlas>();
				foreach (string name in new[] { ButtonSprite, LetterSprite, SlotSprite, SlotCorrectSprite, SlotWrongSprite, FoundSprite, WrongSprite, CloseSprite, HelpSprite, AudioSprite })
				{
					atlas.spriteList.Add(new UISpriteData { name = name, width = 64, height = 64 });
				}
				Reader.miniGameAtlasReference = atlas;

				GameObject root = Child(games.gameObject, "Minigame");
				loader = root.AddComponent<StartMinigame>();
				screens = root.AddComponent<MinigameSceneCoordinator>();
				games.miniGame = loader;
				// Refreshed when a game has loaded; set here unless the games part has set them.
				if (games.ReaderUIPanel == null)
				{
					games.ReaderUIPanel = uiRoot.GetComponent<UIPanel>();
				}
				screens.Coordinator = games;
				loader.Reader = Reader;
				loader.Game = GameType.Minigame;
				loader.baseGameModel = screens;
				loader.minigameSceneCoordinator = screens;
				loader.GamePanel = root.AddComponent<UIPanel>();
				loader.GamePanel.depth = 4;
				loader.openTransition = Transition(root, "OpenTransition");
				loader.closeTransition = Transition(root, "CloseTransition");

				// Everything shown stays under the activation helper, off until a game loads.
				GameObject content = Child(root, "Content");
				content.SetActive(false);
				loader.activationHelper = content;
				// The backgrounds are stretched over the virtual screen once their textures are in.
				layout = content.AddComponent<TCAnchorOrder>();
				layout.repositionCycle = RepositionCycle.Manually;
				loader.anchorOrder = layout;

				GameObject intro = FullScreen(content, "Intro", out loader.helpBackground, out loader.IntroTitle, out loader.IntroDescription);
				screens.introScreen = intro;
				screens.goButton = loader.goButton = Button(intro, "Go", ButtonSprite, TCAnchor.Side.Bottom, 0, 248, 480, 120, true);
				loader.helpAudio = Audio(intro, "HelpAudio");
				AudioToggle introToggle = Toggle(intro, "ReadAloud", TCAnchor.Side.BottomLeft, 80, 80, new[] { loader.helpAudio }, new[] { loader.IntroDescription });
				loader.helpAudioButton = introToggle.button.gameObject;

				GameObject game = FullScreen(content, "Game", out loader.gameBackground, out loader.GameTitle, out UILabel gameIntro);
				screens.gameScreen = game;
				Pin(ref loader.anchors, gameIntro, TCAnchor.Side.Bottom, 0, 108);
				gameIntro.height = 120;
				ButtonViewPresenter help = Button(game, "Help", HelpSprite, TCAnchor.Side.TopLeft, 80, -80, 128, 128, false);
				screens.helpButton = help;
				loader.helpIconGameObject = help.gameObject;
				loader.helpIcon = Add<UITexture>(help.gameObject, "Icon");
				loader.helpIcon.depth = 31;
				loader.helpGameAudio = Audio(game, "HelpGameAudio");
				AudioToggle gameToggle = Toggle(game, "ReadAloud", TCAnchor.Side.BottomLeft, 80, 80, new[] { loader.helpGameAudio }, new[] { gameIntro });
				loader.helpGameAudioButton = gameToggle.button.gameObject;
				screens.helpGameAudioButton = gameToggle.button;
				loader.allAudioToggles = new[] { introToggle, gameToggle };
				SlotController slots = Slots(game);

				GameObject answer = ButtonPrefab("MinigameAnswer", ButtonSprite, 480, 120);
				GameObject letter = ButtonPrefab("MinigameLetter", LetterSprite, 112, 112);
				GameObject hotspot = HotspotPrefab();
				GameObject wrong = Prefab("MinigameWrong");
				Sprite(wrong, WrongSprite, 64, 64, 25);
				Layer(wrong);

				// The answers of Quiz and Rhymes stand in a column beside the picture; audio toggle
				// entries 0 and 1 are the screen's intro and the question, the answers follow.
				Quiz quiz = Game<Quiz>(game, MinigameType.Quiz, answer, slots, gameIntro, 1);
				quiz.question = Wide(Label(quiz.gameObject, "Question", new Vector3(0, 420), 1600, 120, 10));
				quiz.questionAudio = Audio(quiz.gameObject, "QuestionAudio");
				Answers(quiz, 4, 1, 160f);

				Rhymes rhymes = Game<Rhymes>(game, MinigameType.Rhymes, answer, slots, gameIntro, 1);
				rhymes.question = Wide(Label(rhymes.gameObject, "Question", new Vector3(0, 420), 1600, 120, 10));
				rhymes.questionAudio = Audio(rhymes.gameObject, "QuestionAudio");
				rhymes.truths = new bool[8];
				Answers(rhymes, 8, 2, 140f);

				// Spell: the letter slots of the word above the shuffled letter buttons.
				Spell spell = Game<Spell>(game, MinigameType.Spell, letter, slots, gameIntro, 1);
				spell.anchors = spell.gameObject.AddComponent<TCAnchorOrder>();
				spell.anchors.repositionCycle = RepositionCycle.Manually;
				spell.wordGrid = Grid(spell.gameObject, "Word", new Vector3(-630, -120), 140f, 140f, 10);
				spell.wordLettersLabel = new UILabel[10];
				spell.buttonRotations = new float[10];
				for (int i = 0; i < 10; i++)
				{
					GameObject slot = Child(spell.wordGrid.gameObject, "Letter" + i);
					Sprite(slot, LetterSprite, 112, 112, 10);
					spell.wordLettersLabel[i] = Label(slot, "Label", Vector3.zero, 100, 100, 11);
					spell.buttonRotations[i] = (i % 3 - 1) * 8f;
				}
				spell.buttonGrid = Grid(spell.gameObject, "Letters", new Vector3(-630, -420), 140f, 140f, 10);
				spell.hotspotParent = spell.buttonGrid.gameObject;
				spell.gridAnchor = spell.hotspotParent.AddComponent<TCAnchor>();
				spell.gridAnchor.repositionCycle = RepositionCycle.Manually;

				// Quest, Spot and SpotAR: invisible hotspots over the picture, placed from its
				// top-left corner; a tap on the picture beside them is a miss.
				Quest quest = Game<Quest>(game, MinigameType.Quest, hotspot, slots, gameIntro, 1);
				quest.wrongIcon = wrong;
				quest.inputPosition = Hotspots(quest, quest.textures[0]);

				Spot spot = Game<Spot>(game, MinigameType.Spot, hotspot, slots, gameIntro, 2);
				spot.wrongIcon = wrong;
				spot.inputPosition1 = Hotspots(spot, spot.textures[0]);
				spot.inputPosition2 = Touchable(spot.textures[1]);
				// The first picture at the screen's left side, the second 600 to the right of it (below
				// it in a portrait book, where Spot moves its anchor), placed before the hotspots.
				Pin(ref loader.anchors, spot.textures[0], TCAnchor.Side.Left, 124, 240);
				spot.secondImageAnchor = spot.textures[1].gameObject.AddComponent<TCAnchor>();
				spot.secondImageAnchor.container = spot.textures[0].gameObject;
				spot.secondImageAnchor.side = TCAnchor.Side.TopRight;
				spot.secondImageAnchor.pixelOffset = new Vector2(600, 0);
				spot.secondImageAnchor.repositionCycle = RepositionCycle.Manually;
				spot.anchors.anchors = new TCAnchorBase[] { spot.secondImageAnchor, spot.anchors.anchors[0] };

				Spot spotAR = Game<Spot>(game, MinigameType.SpotAR, hotspot, slots, gameIntro, 1);
				spotAR.wrongIcon = wrong;
				spotAR.inputPosition1 = Hotspots(spotAR, spotAR.textures[0]);

				loader.allGames = new BaseMinigame[] { quiz, quest, rhymes, spell, spot, spotAR };

				GameObject win = Result(content, "Win", out loader.winBackground, out loader.winTitle, out loader.winDescription, out screens.winPoints, out loader.winAudio);
				screens.winScreen = win;
				GameObject part = Result(content, "Part", out loader.partBackground, out loader.partTitle, out loader.partDescription, out screens.partPoints, out loader.partAudio);
				screens.partScreen = part;
				GameObject lose = Result(content, "Lose", out loader.loseBackground, out loader.loseTitle, out loader.loseDescription, out screens.lostPoints, out loader.lostAudio);
				screens.loseScreen = lose;
				screens.closeButton = Button(content, "Close", CloseSprite, TCAnchor.Side.TopRight, -80, -80, 128, 128, false);

				// A portrait book's layout: backgrounds stretched to the screen's height, the titles
				// lower down, the letters of Spell in a container of their own.
				MinigamePortraitModifier portrait = root.AddComponent<MinigamePortraitModifier>();
				portrait.backgroundStretches = loader.stretches;
				portrait.spellButtonAnchor = spell.gridAnchor;
				portrait.spellPortraitContainer = Add<UIWidget>(spell.gameObject, "PortraitLetters").gameObject;
				portrait.titleIntro = loader.IntroTitle.GetComponent<TCAnchor>();
				portrait.titleGame = loader.GameTitle.GetComponent<TCAnchor>();
				portrait.titleWin = loader.winTitle.GetComponent<TCAnchor>();
				portrait.titleTie = loader.partTitle.GetComponent<TCAnchor>();
				portrait.titleLose = loader.loseTitle.GetComponent<TCAnchor>();
			}

			static TransitionVariable Transition(GameObject parent, string name)
			{
				TransitionVariable transition = Add<TransitionVariable>(parent, name);
				transition.animMode = LoadPageAnimationMode.Fade;
				transition.time = 0.5f;
				return transition;
			}

			// A full screen: background stretched over the virtual screen, headline and text.
			static GameObject FullScreen(GameObject parent, string name, out UITexture background, out UILabel title, out UILabel text)
			{
				GameObject screen = Child(parent, name);
				screen.SetActive(false);
				background = Add<UITexture>(screen, "Background");
				// The picture's aspect is kept: its height fills the screen, its width follows.
				background.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				TCStretch stretch = background.gameObject.AddComponent<TCStretch>();
				stretch.style = TCStretch.Style.Both;
				stretch.repositionCycle = RepositionCycle.Manually;
				loader.stretches = Append(loader.stretches, stretch);
				layout.anchors = Append(layout.anchors, (TCAnchorBase)stretch);
				title = Wide(Label(screen, "Title", new Vector3(0, 660), 1600, 120, 10));
				// Centred, 108 below the virtual screen's top edge (placed with the backgrounds).
				TCAnchor top = title.gameObject.AddComponent<TCAnchor>();
				top.side = TCAnchor.Side.TopLeft;
				top.relativeOffset = new Vector2(0.5f, 0f);
				top.pixelOffset = new Vector2(0f, -108f);
				top.repositionCycle = RepositionCycle.Manually;
				loader.anchors = Append(loader.anchors, top);
				text = Wide(Label(screen, "Text", new Vector3(0, 280), 1600, 240, 10));
				return screen;
			}

			static GameObject Result(GameObject parent, string name, out UITexture background, out UILabel title, out UILabel text, out UILabel points, out AudioLoadModule audio)
			{
				GameObject screen = FullScreen(parent, name, out background, out title, out text);
				points = Label(screen, "Points", new Vector3(0, -100), 600, 160, 10);
				audio = Audio(screen, "Audio");
				// Plays the result's sound each time the screen comes up.
				Toggle(screen, "ReadAloud", TCAnchor.Side.BottomLeft, 80, 80, new[] { audio }, new[] { text }).playOnEnable = true;
				return screen;
			}

			static T Game<T>(GameObject gameScreen, MinigameType type, GameObject buttonPrefab, SlotController slots, UILabel intro, int images) where T : BaseMinigame
			{
				T game = Add<T>(gameScreen, type.ToString());
				game.gameObject.SetActive(false);
				game.gameType = type;
				game.gameLoader = loader;
				game.minigameSceneCoordinator = screens;
				game.buttonPrefab = buttonPrefab;
				game.slots = slots;
				game.description = intro;
				game.normalColor = Color.white;
				game.correctColor = new Color(0.5f, 1f, 0.5f, 1f);
				game.wrongColor = new Color(1f, 0.5f, 0.5f, 1f);
				game.correctSFX = Audio(game.gameObject, "CorrectSound");
				game.wrongSFX = Audio(game.gameObject, "WrongSound");
				game.textures = new UITexture[images];
				for (int i = 0; i < images; i++)
				{
					game.textures[i] = Add<UITexture>(game.gameObject, "Image" + (i + 1));
					game.textures[i].depth = 5;
					game.textures[i].pivot = UIWidget.Pivot.TopLeft;
					game.textures[i].transform.localPosition = images == 1 ? new Vector3(-200, 240) : new Vector3(i == 0 ? -900 : 100, 240);
				}
				return game;
			}

			// Answer buttons in a grid, their sounds and the toggle that reads question and answers.
			static void Answers(BaseMinigame game, int count, int perLine, float cellHeight)
			{
				Pin(ref loader.anchors, game.textures[0], TCAnchor.Side.Left, 124, 300);
				game.buttonGrid = Grid(game.gameObject, "Answers", new Vector3(-100, 250), 560f, cellHeight, perLine);
				game.hotspotParent = game.buttonGrid.gameObject;
				game.answerAudios = new AudioLoadModule[count];
				AudioLoadModule[] audios = new AudioLoadModule[count + 2];
				audios[0] = loader.helpGameAudio;
				audios[1] = ((game as Quiz)?.questionAudio) ?? ((Rhymes)game).questionAudio;
				for (int i = 0; i < count; i++)
				{
					audios[2 + i] = game.answerAudios[i] = Audio(game.gameObject, "AnswerAudio" + i);
				}
				UILabel question = (game as Quiz)?.question ?? ((Rhymes)game).question;
				UILabel[] labels = new UILabel[count + 2];
				labels[0] = game.description;
				labels[1] = question;
				game.audioToggle = Toggle(game.gameObject, "ReadAloud", TCAnchor.Side.Left, 124, 420, audios, labels);
			}

			// The hotspots' parent sits at the picture's top-left corner (kept there by its anchor,
			// which Spot's copy for the second picture re-points); the picture takes the misses.
			static WidgetInputPosition Hotspots(BaseMinigame game, UITexture picture)
			{
				game.hotspotParent = Child(game.gameObject, "Hotspots");
				TCAnchor anchor = game.hotspotParent.AddComponent<TCAnchor>();
				anchor.container = picture.gameObject;
				anchor.side = TCAnchor.Side.TopLeft;
				game.anchors = game.gameObject.AddComponent<TCAnchorOrder>();
				game.anchors.repositionCycle = RepositionCycle.Manually;
				game.anchors.anchors = new TCAnchorBase[] { anchor };
				layout.anchors = Append(layout.anchors, (TCAnchorBase)game.anchors);
				return Touchable(picture);
			}

			static WidgetInputPosition Touchable(UITexture picture)
			{
				NGUITools.AddWidgetCollider(picture.gameObject);
				return picture.gameObject.AddComponent<WidgetInputPosition>();
			}

			// The row of result marks above the game: hidden, normal, correct or wrong.
			static SlotController Slots(GameObject parent)
			{
				SlotController slots = Add<SlotController>(parent, "Slots");
				slots.transform.localPosition = new Vector3(-280, 540);
				slots.grid = slots.gameObject.AddComponent<UIGrid>();
				slots.grid.cellWidth = 80f;
				slots.grid.hideInactive = true;
				slots.normalSprite = SlotSprite;
				slots.correctSprite = SlotCorrectSprite;
				slots.wrongSprite = SlotWrongSprite;
				slots.sprites = new UISprite[8];
				for (int i = 0; i < slots.sprites.Length; i++)
				{
					slots.sprites[i] = Sprite(Child(slots.gameObject, "Slot" + i), SlotSprite, 64, 64, 10);
					slots.sprites[i].gameObject.SetActive(false);
				}
				return slots;
			}

			// The button a game copies for each answer: sprite, collider, label.
			static GameObject ButtonPrefab(string name, string sprite, int width, int height)
			{
				GameObject prefab = Prefab(name);
				ButtonViewPresenter button = Presenter(prefab, Sprite(prefab, sprite, width, height, 20));
				button.ButtonLabel = Label(prefab, "Label", Vector3.zero, width - 20, height - 20, 21);
				Layer(prefab);
				return prefab;
			}

			// A hotspot: an undrawn widget, sized by the game, whose found mark shows when selected.
			static GameObject HotspotPrefab()
			{
				GameObject prefab = Prefab("MinigameHotspot");
				UIWidget area = prefab.AddComponent<UIWidget>();
				area.depth = 20;
				ButtonViewPresenter button = Presenter(prefab, area);
				button.selectedIcon = Sprite(Child(prefab, "Found"), FoundSprite, 96, 96, 22).gameObject;
				button.selectedIcon.SetActive(false);
				Layer(prefab);
				return prefab;
			}

			static void Layer(GameObject prefab)
			{
				foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.layer = UILayer;
				}
			}

			static ButtonViewPresenter Presenter(GameObject go, UIWidget widget)
			{
				BoxCollider collider = NGUITools.AddWidgetCollider(go);
				ButtonViewPresenter presenter = go.AddComponent<ButtonViewPresenter>();
				presenter.Button = go.AddComponent<UIButton>();
				presenter.Button.tweenTarget = widget.gameObject;
				presenter.buttonCollider = collider;
				return presenter;
			}

			// A button pinned to a side or corner of the screen.
			static ButtonViewPresenter Button(GameObject parent, string name, string sprite, TCAnchor.Side side, float x, float y, int width, int height, bool label)
			{
				GameObject go = Child(parent, name);
				ButtonViewPresenter button = Pin(ref loader.anchors, Presenter(go, Sprite(go, sprite, width, height, 30)), side, x, y);
				if (label)
				{
					button.ButtonLabel = Label(go, "Label", Vector3.zero, width - 20, height - 20, 31);
				}
				return button;
			}

			// Plays its clips one after another on a tap on its button (or when shown, if asked).
			static AudioToggle Toggle(GameObject parent, string name, TCAnchor.Side side, float x, float y, AudioLoadModule[] audios, UILabel[] labels)
			{
				AudioToggle toggle = Add<AudioToggle>(parent, name);
				toggle.button = Button(toggle.gameObject, "Button", AudioSprite, side, x, y, 128, 128, false);
				toggle.audios = System.Array.ConvertAll(audios, a => a.GetComponent<AudioSourceController>());
				toggle.labels = labels;
				toggle.highlightColor = new Color(1f, 0.9f, 0.3f, 1f);
				return toggle;
			}

			static AudioLoadModule Audio(GameObject parent, string name)
			{
				GameObject go = Child(parent, name);
				go.AddComponent<AudioSource>();
				go.AddComponent<AudioSourceController>();
				return go.AddComponent<AudioLoadModule>();
			}

			static UISprite Sprite(GameObject go, string name, int width, int height, int depth)
			{
				UISprite sprite = go.AddComponent<UISprite>();
				sprite.atlas = atlas;
				sprite.spriteName = name;
				sprite.width = width;
				sprite.height = height;
				sprite.depth = depth;
				return sprite;
			}

			static UILabel Label(GameObject parent, string name, Vector3 position, int width, int height, int depth)
			{
				UILabel label = Add<UILabel>(parent, name);
				label.transform.localPosition = position;
				label.width = width;
				label.height = height;
				label.depth = depth;
				return label;
			}

			// A label across the screen, 1600 wide on a landscape screen: its width follows the
			// screen's (the game's unclipped panel spans the screen) when its screen first shows.
			static UILabel Wide(UILabel label)
			{
				TCStretch stretch = label.gameObject.AddComponent<TCStretch>();
				stretch.style = TCStretch.Style.Horizontal;
				stretch.relativeSize = new Vector2(1600f / 2048f, 1f);
				stretch.container = loader.GamePanel.gameObject;
				return label;
			}

			static UIGrid Grid(GameObject parent, string name, Vector3 position, float cellWidth, float cellHeight, int perLine)
			{
				UIGrid grid = Add<UIGrid>(parent, name);
				grid.transform.localPosition = position;
				grid.cellWidth = cellWidth;
				grid.cellHeight = cellHeight;
				grid.maxPerLine = perLine;
				grid.hideInactive = true;
				return grid;
			}
		}
	}
}
