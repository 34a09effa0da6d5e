// The games part of the reader's scene: the game coordinator and its three games (memory, jigsaw
// puzzle, doodle), each a StartGame whose content is switched on while the game runs, with the game
// UI atlases the reader ships (Resources/Atlases/Memory, Puzzle, Doodle).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RenderHeads.Media.AVProVideo;

namespace WelreNia.Start
{
	public static partial class ReaderScene
	{
		static partial void BuildGames(GameObject ui)
		{
			// The games' own root, which the coordinator turns to the book's orientation.
			UIRoot gameRoot = Add<UIRoot>(scene, "Game Root");
			gameRoot.scalingStyle = UIRoot.Scaling.Constrained;
			gameRoot.manualWidth = ReaderConst.uiRootLandscapeWidth;
			gameRoot.manualHeight = ReaderConst.uiRootLandscapeHeight;
			GameSceneCoordinator games = Add<GameSceneCoordinator>(gameRoot.gameObject, "Games");
			games.gameRoot = gameRoot;
			games.ReaderUIPanel = uiRoot.GetComponent<UIPanel>();

			Reader.memoryAtlasReference = GameAtlas("Memory", "CardBackground", "Button_16Cards", "Button_30Cards", "Button_Close");
			Reader.puzzleAtlasReference = GameAtlas("Puzzle", "Button_6Pieces", "Button_12Pieces", "Button_24Pieces", "Button_Close", "Button_Overlay",
				"Button_Sound", "Button_Source", "Button_LiveFront", "Button_LiveBack", "Button_Normal", "Button_Photo", "Button_Video");
			Reader.doodleAtlasReference = GameAtlas("Doodle", "Button_SmallBrush", "Button_BigBrush", "Button_Fill", "Button_Eraser", "Button_Close",
				"Button_Delete", "Button_Overlay", "Button_Save", "Button_ColorPicker", "ColorPickerBackground", "ColorSwatch");
			Reader.atlasLoader.atlases = Reader.atlasLoader.atlases.Concat(new[] { Reader.memoryAtlasReference, Reader.puzzleAtlasReference, Reader.doodleAtlasReference }).ToArray();

			// GamesModel and the coordinator open the games by index: memory, puzzle, doodle; a
			// portrait book the same memory and puzzle and a doodle of its own.
			TBGameFactory factory = Get<TBGameFactory>();
			factory.memoGame = BuildMemory(games, Reader.memoryAtlasReference);
			factory.puzzleGame = BuildPuzzle(games, factory, Reader.puzzleAtlasReference);
			games.Games.AddRange(new[] { factory.memoGame, factory.puzzleGame, BuildDoodle(games, Reader.doodleAtlasReference, false) });
			games.GamesPortrait.AddRange(new[] { factory.memoGame, factory.puzzleGame, BuildDoodle(games, Reader.doodleAtlasReference, true) });
		}

		// A game: its content (inactive until the game loads) in a panel of its own, its model and
		// the fade it opens and closes with unless the book gives other transitions.
		static StartGame NewGame<TModel>(GameSceneCoordinator games, string name, GameType type, string folder) where TModel : BaseGameModel
		{
			StartGame game = Add<StartGame>(games.gameObject, name);
			game.Game = type;
			game.folder = folder;
			game.AtlasName = string.Empty;
			game.activationHelper = Child(game.gameObject, "Content");
			game.activationHelper.SetActive(false);
			game.GamePanel = game.activationHelper.AddComponent<UIPanel>();
			game.GamePanel.depth = 1;
			game.baseGameModel = game.gameObject.AddComponent<TModel>();
			game.baseGameModel.Coordinator = games;
			game.openTransition = GameFade(game.gameObject, "OpenTransition");
			game.closeTransition = GameFade(game.gameObject, "CloseTransition");
			return game;
		}

		static TransitionVariable GameFade(GameObject parent, string name)
		{
			TransitionVariable fade = Add<TransitionVariable>(parent, name);
			fade.animMode = LoadPageAnimationMode.Fade;
			fade.time = 0.5f;
			return fade;
		}

		// An atlas asset: a reference atlas whose replacement holds the sprite list; the texture
		// comes from Resources/Atlases/<name> (AtlasResourcesLoader).
		static UIAtlas GameAtlas(string name, params string[] sprites)
		{
			UIAtlas atlas = Prefab(name, typeof(UIAtlas)).GetComponent<UIAtlas>();
			atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			atlas.spriteList = sprites.Select(s => new UISpriteData { name = s, width = 2, height = 2 }).ToList();
			UIAtlas reference = Prefab(name + " Reference", typeof(UIAtlas)).GetComponent<UIAtlas>();
			reference.replacement = atlas;
			return reference;
		}

		static ButtonViewPresenter GameButton(GameObject parent, string name, float x, float y, UIAtlas atlas, string sprite)
		{
			ButtonViewPresenter button = Button(parent, name, new Vector3(x, y, 0));
			UISprite image = button.GetComponent<UISprite>();
			image.atlas = atlas;
			image.spriteName = sprite;
			return button;
		}

		// A button or label of the game, kept at its place on a landscape screen by an anchor to a
		// side or corner of the screen (offset in virtual pixels), which brings it onto a portrait
		// screen too; the game places it when it loads.
		static T Pin<T>(ref TCAnchor[] anchors, T part, TCAnchor.Side side, float x, float y) where T : Component
		{
			TCAnchor anchor = part.gameObject.AddComponent<TCAnchor>();
			anchor.side = side;
			anchor.pixelOffset = new Vector2(x, y);
			anchors = Append(anchors, anchor);
			return part;
		}

		// A sound of the game, loaded from the game's folder when the game loads.
		static AudioLoadModule GameSound(GameObject parent, string name, string file)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<AudioSource>();
			go.AddComponent<AudioSourceController>();
			AudioLoadModule module = go.AddComponent<AudioLoadModule>();
			module.fileName = file;
			return module;
		}

		// The score as a number and the time played as mm:ss.
		static IntVariable GameScore(GameObject parent)
		{
			GameObject points = Child(parent, "Points");
			IntVariable variable = points.AddComponent<IntVariable>();
			points.AddComponent<UILabel>().depth = 50;
			points.AddComponent<DisplayIntVariable>().Variable = variable;
			return variable;
		}

		static TimeCounterManipulator GameClock(GameObject parent)
		{
			GameObject time = Child(parent, "Time");
			FloatVariable variable = time.AddComponent<FloatVariable>();
			time.AddComponent<UILabel>().depth = 50;
			time.AddComponent<DisplayTimeVariable>().Variable = variable;
			return time.AddComponent<TimeCounterManipulator>();
		}

		static TCAnchor GameAnchor(GameObject parent, string name, TCAnchor.Side side, Vector2 pixelOffset)
		{
			TCAnchor anchor = Add<TCAnchor>(parent, name);
			anchor.side = side;
			anchor.pixelOffset = pixelOffset;
			return anchor;
		}

		// Copies of prefabs keep the prefab's layer below their root, so the templates are on the UI
		// layer throughout. The factories use a copy's myTransform before the copy wakes up, so the
		// templates hold it as a saved prefab does.
		static void GameTemplate(GameObject prefab)
		{
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.layer = UILayer;
			}
			foreach (TBBase component in prefab.GetComponentsInChildren<TBBase>(true))
			{
				component.myTransform = component.transform;
			}
		}

		// Memory: 16 or 30 cards in a grid; a card turns by scaling its sprite to nothing and back.
		// The card faces are the sprites of the book's atlas games/memo(ry)/Memo(ry)_001.
		static StartGame BuildMemory(GameSceneCoordinator games, UIAtlas ui)
		{
			StartGame memory = NewGame<MemoryGameModel>(games, "Memory", GameType.Memory, "games/memo/");
			memory.AtlasName = "Memo_001";
			// An atlas asset the book's card atlas is read into.
			memory.Atlas = Prefab("MemoryCards", typeof(UIAtlas)).GetComponent<UIAtlas>();
			memory.Atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
			memory.AtlasManager = Add<AtlasManager>(memory.gameObject, "AtlasManager");
			GameObject content = memory.activationHelper;
			MemoryGameModel model = (MemoryGameModel)memory.baseGameModel;

			MemoryGameController controller = content.AddComponent<MemoryGameController>();
			controller.memoryGameModel = model;
			controller.card16Button = Pin(ref memory.anchors, GameButton(content, "Cards16", 0, 0, ui, "Button_16Cards"), TCAnchor.Side.Right, -124, 150);
			controller.card30Button = Pin(ref memory.anchors, GameButton(content, "Cards30", 0, 0, ui, "Button_30Cards"), TCAnchor.Side.Right, -124, -50);
			controller.closeButton = Pin(ref memory.anchors, GameButton(content, "Close", 0, 0, ui, "Button_Close"), TCAnchor.Side.TopRight, -80, -80);

			GameObject board = Child(content, "Board");
			board.transform.localPosition = new Vector3(-100, 0, 0);
			MemoryGameState state = board.AddComponent<MemoryGameState>();
			MemoryBoardFactory boardFactory = board.AddComponent<MemoryBoardFactory>();
			boardFactory.GameState = state;
			boardFactory.Atlas = memory.Atlas;
			boardFactory.Grid = Add<UIGrid>(board, "Grid");
			boardFactory.Grid.pivot = UIWidget.Pivot.Center;

			string[] cards = Enumerable.Range(1, 15).Select(i => "Card" + i.ToString("00")).ToArray();
			controller.BoardFactor = boardFactory;
			controller.Config16 = MemoryConfig(board, "Config16", cards.Take(8), 4, 260, 240);
			controller.Config30 = MemoryConfig(board, "Config30", cards, 6, 220, 200);
			// In a portrait book the grid runs in columns (MemoryPortraitModifier): a portrait config's
			// Columns counts the cards of a column, and the board fits the screen's width.
			controller.Config16Portrait = MemoryConfig(board, "Config16Portrait", cards.Take(8), 4, 260, 240);
			controller.Config30Portrait = MemoryConfig(board, "Config30Portrait", cards, 6, 220, 200);
			MemoryPortraitModifier portrait = memory.gameObject.AddComponent<MemoryPortraitModifier>();
			portrait.memoryAspect = board.AddComponent<FitToAspectRatio>();
			portrait.memoryGrid = boardFactory.Grid;

			// While two cards turn, a screen-wide collider above the cards takes the taps.
			state.cardClickBlocker = Child(content, "ClickBlocker");
			UIWidget blocker = state.cardClickBlocker.AddComponent<UIWidget>();
			blocker.SetDimensions(ReaderConst.uiRootLandscapeWidth, ReaderConst.uiRootLandscapeHeight);
			blocker.depth = 40;
			state.cardClickBlocker.AddComponent<BoxCollider>().size = new Vector3(ReaderConst.uiRootLandscapeWidth, ReaderConst.uiRootLandscapeHeight, 0);
			state.cardClickBlocker.SetActive(false);
			state.PointsVariable = Pin(ref memory.anchors, GameScore(content), TCAnchor.Side.Right, -124, 500);
			state.Counter = Pin(ref memory.anchors, GameClock(content), TCAnchor.Side.Right, -124, 400);

			AudioLoadModule click = GameSound(content, "ClickSound", "MemoClick.mp3");
			AudioLoadModule pair = GameSound(content, "PairSound", "MemoPair.mp3");
			AudioLoadModule finished = GameSound(content, "FinishedSound", "MemoFinished.mp3");
			memory.AudioLoadModules = new[] { click, pair, finished };
			boardFactory.ClickSound = click.GetComponent<AudioSourceController>();
			state.PairFoundSound = pair.GetComponent<AudioSourceController>();
			state.FinishedSound = finished.GetComponent<AudioSourceController>();

			// The card: its collider and size on the root, the turning sprite below.
			GameObject card = Prefab("MemoryCard", typeof(UIWidget), typeof(BoxCollider), typeof(MemoryCard));
			MemoryCard memoryCard = card.GetComponent<MemoryCard>();
			memoryCard.Widget = card.GetComponent<UIWidget>();
			memoryCard.Col = card.GetComponent<BoxCollider>();
			memoryCard.Sprite = Add<UISprite>(card, "Sprite");
			memoryCard.Sprite.depth = 2;
			memoryCard.backgroundAtlas = ui;
			TweenScale turn = memoryCard.Sprite.gameObject.AddComponent<TweenScale>();
			turn.to = new Vector3(0, 1, 1);
			turn.duration = 0.15f;
			turn.enabled = false;
			memoryCard.tween = turn;
			GameTemplate(card);
			boardFactory.MemoryCardPrefab = card;
			return memory;
		}

		static MemoryBoardConfig MemoryConfig(GameObject parent, string name, IEnumerable<string> cards, int columns, int cell, int graphic)
		{
			MemoryBoardConfig config = Add<MemoryBoardConfig>(parent, name);
			config.CardNames = cards.ToArray();
			config.Columns = columns;
			config.CardWidth = config.CardHeight = cell;
			config.CardGraphicWidth = config.CardGraphicHeight = graphic;
			return config;
		}

		// Puzzle: the book's picture games/puzzle/Puzzle6/12/24.png (or a movie, or the camera) cut
		// into 6, 12 or 24 pieces that snap together when dragged next to each other.
		static StartGame BuildPuzzle(GameSceneCoordinator games, TBGameFactory factory, UIAtlas ui)
		{
			StartGame puzzle = NewGame<PuzzleGameModel>(games, "Puzzle", GameType.Puzzle, "games/puzzle/");
			GameObject content = puzzle.activationHelper;
			PuzzleGameModel model = (PuzzleGameModel)puzzle.baseGameModel;

			DynamicPuzzleGameController controller = content.AddComponent<DynamicPuzzleGameController>();
			controller.puzzleGameModel = model;
			controller.pieces6Button = Pin(ref puzzle.anchors, GameButton(content, "Pieces6", 0, 0, ui, "Button_6Pieces"), TCAnchor.Side.Right, -124, 400);
			controller.pieces12Button = Pin(ref puzzle.anchors, GameButton(content, "Pieces12", 0, 0, ui, "Button_12Pieces"), TCAnchor.Side.Right, -124, 250);
			controller.pieces24Button = Pin(ref puzzle.anchors, GameButton(content, "Pieces24", 0, 0, ui, "Button_24Pieces"), TCAnchor.Side.Right, -124, 100);
			controller.overlayButton = Pin(ref puzzle.anchors, GameButton(content, "Overlay", 0, 0, ui, "Button_Overlay"), TCAnchor.Side.Right, -124, -100);
			controller.audioButton = Pin(ref puzzle.anchors, GameButton(content, "Sound", 0, 0, ui, "Button_Sound"), TCAnchor.Side.Right, -124, -250);
			controller.sourceButton = Pin(ref puzzle.anchors, GameButton(content, "Source", 0, 0, ui, "Button_Source"), TCAnchor.Side.Right, -124, -400);
			controller.closeButton = Pin(ref puzzle.anchors, GameButton(content, "Close", 0, 0, ui, "Button_Close"), TCAnchor.Side.TopRight, -80, -80);
			controller.sourceSelector = Pin(ref puzzle.anchors, Child(content, "SourceSelector").transform, TCAnchor.Side.Right, -274, 0).gameObject;
			controller.normalButton = GameButton(controller.sourceSelector, "Normal", 0, 400, ui, "Button_Normal");
			controller.photoButton = GameButton(controller.sourceSelector, "Photo", 0, 250, ui, "Button_Photo");
			controller.videoButton = GameButton(controller.sourceSelector, "Video", 0, 100, ui, "Button_Video");
			controller.liveFrontButton = GameButton(controller.sourceSelector, "LiveFront", 0, -50, ui, "Button_LiveFront");
			controller.liveBackButton = GameButton(controller.sourceSelector, "LiveBack", 0, -200, ui, "Button_LiveBack");
			controller.sourceCloseButton = GameButton(controller.sourceSelector, "Close", 0, -400, ui, "Button_Close");
			controller.sourceSelector.SetActive(false);

			// One picture for each piece count, at the board's centre: the book's image, or a movie
			// frame, shown faintly when the overlay is on; when the puzzle is done a copy fades in
			// over the pieces.
			PuzzleGraphicSource source = Add<PuzzleGraphicSource>(content, "Source");
			controller.source = source;
			UITexture overlay6 = PuzzleOverlay(content, "Overlay6"), overlay12 = PuzzleOverlay(content, "Overlay12"), overlay24 = PuzzleOverlay(content, "Overlay24");
			controller.overlay6 = overlay6;
			controller.overlay12 = overlay12;
			controller.overlay24 = overlay24;
			SingleTextureLoader texture6 = Add<SingleTextureLoader>(source.gameObject, "Texture6");
			SingleTextureLoader texture12 = Add<SingleTextureLoader>(source.gameObject, "Texture12");
			SingleTextureLoader texture24 = Add<SingleTextureLoader>(source.gameObject, "Texture24");
			SingleMovieLoader movie6 = PuzzleMovie(source.gameObject, "Movie6"), movie12 = PuzzleMovie(source.gameObject, "Movie12"), movie24 = PuzzleMovie(source.gameObject, "Movie24");
			controller.media6 = movie6.mediaPlayer;
			controller.media12 = movie12.mediaPlayer;
			controller.media24 = movie24.mediaPlayer;
			// The start game fills the loaders in piece-count order; the source keeps the medium
			// picture first, the one a missing easy or hard picture falls back to, and loads slot 0
			// for 12 pieces, 1 for 6 and 2 for 24.
			puzzle.textureLoaders = new[] { texture6, texture12, texture24 };
			puzzle.movieLoaders = new[] { movie6, movie12, movie24 };
			puzzle.TexturesNames = new[] { "Puzzle6.png", "Puzzle12.png", "Puzzle24.png" };
			puzzle.MoviesNames = new[] { "Puzzle6.mp4", "Puzzle12.mp4", "Puzzle24.mp4" };
			source.textureLoader = new[] { texture12, texture6, texture24 };
			source.movieLoader = new[] { movie12, movie6, movie24 };
			source.underlays = new[] { overlay12, overlay6, overlay24 };
			source.defaultSources = new BaseSingleAssetLoader[3];
			source.updateMovie = new bool[3];
			source.webLoader = Add<SingleWebTextureLoader>(source.gameObject, "Camera");
			// The reader's one camera permission asker, shared with AR.
			source.webLoader.cameraRecorder = Get<CameraRecorder>() ?? Add<CameraRecorder>(scene, "CameraRecorder");

			GameObject board = Child(content, "Board");
			board.transform.localPosition = new Vector3(-100, 0, 0);
			PuzzleBoardDynamicFactory boardFactory = board.AddComponent<PuzzleBoardDynamicFactory>();
			PuzzleDynamicGameState state = board.AddComponent<PuzzleDynamicGameState>();
			controller.BoardFactor = boardFactory;
			// The board's children are the pieces' groups only (their count tells the game's end).
			GameObject configs = Child(content, "Configs");
			controller.Config6 = PuzzleConfig(configs, "Config6", 6, 6);
			controller.Config12 = PuzzleConfig(configs, "Config12", 12, 12);
			controller.Config24 = PuzzleConfig(configs, "Config24", 24, 30);
			boardFactory.puzzleModel = model;
			boardFactory.GameState = state;
			boardFactory.overlayTexture6 = overlay6;
			boardFactory.overlayTexture12 = overlay12;
			boardFactory.overlayTexture24 = overlay24;
			// The pieces are scattered between these two corners of the screen.
			boardFactory.TopLeftBorder = GameAnchor(content, "TopLeftBorder", TCAnchor.Side.TopLeft, new Vector2(250, -250));
			boardFactory.BottomRightBorder = GameAnchor(content, "BottomRightBorder", TCAnchor.Side.BottomRight, new Vector2(-450, 250));
			puzzle.anchors = Append(Append(puzzle.anchors, boardFactory.TopLeftBorder), boardFactory.BottomRightBorder);
			state.puzzleModel = model;
			state.overlay6 = overlay6.gameObject;
			state.overlay12 = overlay12.gameObject;
			state.overlay24 = overlay24.gameObject;
			state.Counter = Pin(ref puzzle.anchors, GameClock(content), TCAnchor.Side.TopLeft, 324, -80);
			IntVariable points = Pin(ref puzzle.anchors, GameScore(content), TCAnchor.Side.TopLeft, 724, -80);
			// The score runs down from 1000 by 5 a second while the puzzle is being solved.
			state.PointsCounter = points.gameObject.AddComponent<IntVariableOverTimeManipulator>();
			state.PointsCounter.OriginalValue = 1000;
			state.PointsCounter.IncrementPerSecond = -5;
			state.PointsCounter.Limit = 0;

			factory.puzzleClickSound = GameSound(content, "ClickSound", "Puzzle.mp3");
			factory.puzzleFinishSound = GameSound(content, "FinishSound", "Finished.mp3");
			puzzle.AudioLoadModules = new[] { factory.puzzleClickSound, factory.puzzleFinishSound };
			boardFactory.ClickSound = factory.puzzleClickSound.GetComponent<AudioSourceController>();
			state.FinishedSound = factory.puzzleFinishSound.GetComponent<AudioSourceController>();

			// A piece: a group (container) that is dragged as one, holding the piece; the piece's
			// widget is its share of the picture and takes the touches, its texture is three times
			// that (room for the connector bumps), and its four snap points sit on its edges.
			GameObject piece = Prefab("PuzzlePiece", typeof(PuzzleDynamicPieceContainer), typeof(UIDragObject));
			piece.GetComponent<UIDragObject>().target = piece.transform;
			PuzzleDynamicPieceContainer group = piece.GetComponent<PuzzleDynamicPieceContainer>();
			group.Container = Add<UIWidget>(piece, "Bounds");
			GameObject own = Child(piece, "Piece");
			group.initialPiece = own.AddComponent<UIWidget>();
			own.AddComponent<BoxCollider>();
			own.AddComponent<PuzzleDynamicRemoteDragger>();
			PuzzleDynamicPiece pieceLogic = own.AddComponent<PuzzleDynamicPiece>();
			pieceLogic.Widget = group.initialPiece;
			pieceLogic.puzzleGameObject = piece;
			pieceLogic.uiTexture = Add<UITexture>(own, "Texture");
			pieceLogic.SnapTop = PuzzleSnapPoint(own, "SnapTop", TCAnchor.Side.Top);
			pieceLogic.SnapBottom = PuzzleSnapPoint(own, "SnapBottom", TCAnchor.Side.Bottom);
			pieceLogic.SnapLeft = PuzzleSnapPoint(own, "SnapLeft", TCAnchor.Side.Left);
			pieceLogic.SnapRight = PuzzleSnapPoint(own, "SnapRight", TCAnchor.Side.Right);
			GameTemplate(piece);
			boardFactory.PuzzlePiecePrefab = piece;
			return puzzle;
		}

		static UITexture PuzzleOverlay(GameObject parent, string name)
		{
			UITexture overlay = Add<UITexture>(parent, name);
			overlay.transform.localPosition = new Vector3(-100, 0, 0);
			overlay.alpha = 0.5f;
			// Under every group of pieces, whose depths go down to -(24 * 24 + 24).
			overlay.depth = -1000;
			TweenAlpha fade = overlay.gameObject.AddComponent<TweenAlpha>();
			fade.from = 0;
			fade.to = 1;
			fade.enabled = false;
			overlay.gameObject.SetActive(false);
			return overlay;
		}

		static SingleMovieLoader PuzzleMovie(GameObject parent, string name)
		{
			SingleMovieLoader movie = Add<SingleMovieLoader>(parent, name);
			movie.mediaPlayer = movie.gameObject.AddComponent<MediaPlayer>();
			return movie;
		}

		static PuzzleBoardDynamicConfig PuzzleConfig(GameObject parent, string name, int minPieces, int maxPieces)
		{
			PuzzleBoardDynamicConfig config = Add<PuzzleBoardDynamicConfig>(parent, name);
			config.minPieces = minPieces;
			config.maxPieces = maxPieces;
			// World units: a 3.5 inch screen snaps within about 20 pixels, a 14 inch one within 40.
			config.snappingTresholdMin = 0.026f;
			config.snappingTresholdMax = 0.052f;
			return config;
		}

		static Transform PuzzleSnapPoint(GameObject piece, string name, TCAnchor.Side side)
		{
			TCAnchor anchor = Add<TCAnchor>(piece, name);
			anchor.side = side;
			anchor.container = piece;
			return anchor.transform;
		}

		// Doodle: the book's colouring picture games/doodle/Doodle.png over (or under) a paint layer
		// of its size; brushes, fill and eraser in a column on the left, the colour picker sliding
		// in from the right (a portrait book's from below).
		static StartGame BuildDoodle(GameSceneCoordinator games, UIAtlas ui, bool portrait)
		{
			StartGame doodle = NewGame<DoodleGameModel>(games, portrait ? "DoodlePortrait" : "Doodle", GameType.Doodle, "games/doodle/");
			GameObject content = doodle.activationHelper;
			DoodleGameModel model = (DoodleGameModel)doodle.baseGameModel;

			DoodleGameController controller = content.AddComponent<DoodleGameController>();
			controller.doodleGameModel = model;
			controller.gameStarter = doodle;
			controller.textureLoader = Add<SingleTextureLoader>(content, "Picture");
			doodle.textureLoaders = new[] { controller.textureLoader };
			doodle.TexturesNames = new[] { "Doodle.png" };
			controller.smallBrushButton = Pin(ref doodle.anchors, GameButton(content, "SmallBrush", 0, 0, ui, "Button_SmallBrush"), TCAnchor.Side.Left, 80, 600);
			controller.bigBrushButton = Pin(ref doodle.anchors, GameButton(content, "BigBrush", 0, 0, ui, "Button_BigBrush"), TCAnchor.Side.Left, 80, 440);
			controller.fillButton = Pin(ref doodle.anchors, GameButton(content, "Fill", 0, 0, ui, "Button_Fill"), TCAnchor.Side.Left, 80, 280);
			controller.eraserButton = Pin(ref doodle.anchors, GameButton(content, "Eraser", 0, 0, ui, "Button_Eraser"), TCAnchor.Side.Left, 80, 120);
			controller.overlayButton = Pin(ref doodle.anchors, GameButton(content, "Overlay", 0, 0, ui, "Button_Overlay"), TCAnchor.Side.Left, 80, -40);
			controller.deleteButton = Pin(ref doodle.anchors, GameButton(content, "Delete", 0, 0, ui, "Button_Delete"), TCAnchor.Side.Left, 80, -200);
			controller.savePaintingButton = Pin(ref doodle.anchors, GameButton(content, "Save", 0, 0, ui, "Button_Save"), TCAnchor.Side.Left, 80, -360);
			controller.closeButton = Pin(ref doodle.anchors, GameButton(content, "Close", 0, 0, ui, "Button_Close"), TCAnchor.Side.TopRight, -80, -80);

			// The paper: the picture stretched to 3/4 of the screen's height (its width following
			// its aspect), and the paint layer stretched to the picture. The paint layer sits under
			// the picture (their depths swap when the book paints above) and takes the touches.
			GameObject paper = Child(content, "Paper");
			UITexture picture = Add<UITexture>(paper, "Overlay");
			picture.depth = 2;
			TCStretch pictureStretch = picture.gameObject.AddComponent<TCStretch>();
			pictureStretch.style = TCStretch.Style.Vertical;
			pictureStretch.relativeSize = new Vector2(1, 0.75f);
			UITexture canvas = Add<UITexture>(paper, "Canvas");
			canvas.depth = 1;
			canvas.autoResizeBoxCollider = true;
			canvas.gameObject.AddComponent<BoxCollider>();
			TCStretch canvasStretch = canvas.gameObject.AddComponent<TCStretch>();
			canvasStretch.style = TCStretch.Style.Both;
			canvasStretch.container = picture.gameObject;
			doodle.stretches = new[] { pictureStretch };
			controller.doodleTexture = picture;
			controller.doodleAnchors = paper.AddComponent<TCAnchorOrder>();
			controller.doodleAnchors.anchors = new TCAnchorBase[] { pictureStretch, canvasStretch };
			model.doodleOverlay = picture.gameObject;

			ColorVariable color = Add<ColorVariable>(content, "Color");
			Painter painter = canvas.gameObject.AddComponent<Painter>();
			painter.TextureLoader = doodle;
			painter.OverlayTexture = picture;
			painter.CanvasTexture = canvas;
			painter.ColorVar = color;
			painter.doodleGameModel = model;
			painter.SmallBrushWidth = 8;
			painter.BigBrushWidth = 24;
			painter.EraserWidth = 24;
			painter.SmallBrushHardness = painter.BigBrushHardness = painter.EraserHardness = 10;
			painter.fillSpinner = Child(content, "FillSpinner");
			painter.fillSpinner.SetActive(false);
			painter.screenshotSaver = content.AddComponent<CaptureAndSave>();
			model.doodleTexture = painter;

			// The colour picker: anchored at the screen's right edge, its tab (the button that opens
			// it) showing; opened, it slides left by the width of its background. A portrait book's
			// is the same turned a quarter clockwise, its parts upright: at the bottom edge, in a row,
			// opened upward by its background's height.
			TCAnchor pickerAnchor = portrait ? GameAnchor(content, "PickerAnchor", TCAnchor.Side.Bottom, new Vector2(0, 100))
				: GameAnchor(content, "PickerAnchor", TCAnchor.Side.Right, new Vector2(-100, 0));
			controller.colorPickerAnchor = pickerAnchor;
			doodle.anchors = Append(doodle.anchors, pickerAnchor);
			controller.colorPicker = Add<UIWidget>(pickerAnchor.gameObject, "Picker");
			controller.colorPicker.pivot = portrait ? UIWidget.Pivot.Top : UIWidget.Pivot.Left;
			controller.colorPicker.SetDimensions(portrait ? 1000 : 400, portrait ? 400 : 1000);
			controller.tweenPicker = controller.colorPicker.gameObject.AddComponent<TweenPosition>();
			controller.tweenPicker.duration = 0.3f;
			controller.tweenPicker.enabled = false;
			GameObject picker = controller.colorPicker.gameObject;
			controller.openColorPickerButton = GameButton(picker, "Tab", 50, 0, ui, "Button_ColorPicker");
			controller.openColorPickerButton.selectTween = controller.tweenPicker;
			UISprite background = Add<UISprite>(picker, "Background");
			background.atlas = ui;
			background.spriteName = "ColorPickerBackground";
			background.pivot = portrait ? UIWidget.Pivot.Top : UIWidget.Pivot.Left;
			background.transform.localPosition = new Vector3(100, 0, 0);
			background.SetDimensions(portrait ? 1000 : 300, portrait ? 300 : 1000);
			background.depth = 45;
			controller.colorPickerBackground = background;
			ColorPicker swatches = Add<ColorPicker>(picker, "Colors");
			swatches.transform.localPosition = new Vector3(250, 0, 0);
			swatches.Variable = color;
			swatches.doodleGameModel = model;
			swatches.AvailableColors = new[] { Color.black, Color.white, new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(0.5f, 0f, 0.5f) };
			for (int i = 0; i < swatches.AvailableColors.Length; i++)
			{
				GameButton(swatches.gameObject, "Color" + i, i % 2 == 0 ? -70 : 70, 360 - (i / 2) * 240, ui, "ColorSwatch");
			}
			if (portrait)
			{
				foreach (Transform part in picker.GetComponentsInChildren<Transform>(true))
				{
					part.localPosition = new Vector3(part.localPosition.y, -part.localPosition.x, 0);
				}
			}
			// While the picker is open, a tap anywhere else closes it.
			controller.closeColorPickerOverlayButton = Button(content, "ClosePicker", Vector3.zero);
			Vector3 screenSize = portrait ? new Vector3(ReaderConst.uiRootPortraitWidth, ReaderConst.uiRootPortraitHeight, 0) : new Vector3(ReaderConst.uiRootLandscapeWidth, ReaderConst.uiRootLandscapeHeight, 0);
			controller.closeColorPickerOverlayButton.GetComponent<UISprite>().SetDimensions((int)screenSize.x, (int)screenSize.y);
			controller.closeColorPickerOverlayButton.GetComponent<UISprite>().depth = 40;
			controller.closeColorPickerOverlayButton.GetComponent<BoxCollider>().size = screenSize;
			controller.closeColorPickerOverlayButton.gameObject.SetActive(false);
			return doodle;
		}
	}
}
