using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// Minigames on tests/data/minigames/games: its page's birds open games/1-6 (Quiz, Quest, Spot,
	// Spell, Rhymes, SpotAR), each with an intro, a game and three result screens, and an AR bird
	// (the book has no AR pages). AR and movies on minigames/page (a book with an AR page and a
	// licence key: the menu with its AR button, an AR bird, a movie node), minigames/arstart (asked
	// to start in AR) and minigames/aronly (AR pages only, no key).
	public class MinigameTests
	{
		const string Games = "minigames/games";
		const string Minigame = "Reader/Game Root/Games/Minigame/Content/";
		const string Page = "SceneCoordinator/Scene001_LC_EN_ACTIVE/Root/RootPanel/";
		const string Popup = "Reader/UI Root/Popups/Popup/";
		const string Go = "tap 1024 248", Close = "tap 1968 1456";

		// Runs the commands, then returns what is drawn after them.
		static string Screen(StartRun run, string commands)
		{
			run.Send(commands);
			return run.Send("");
		}

		// Where to tap the label showing text under the given path.
		static string Tap(string screen, string path, string text)
		{
			Match m = Regex.Match(screen, Regex.Escape(path) + "[^ ]*/Label UILabel \"" + text + "\" \\[(\\d+),(\\d+) (\\d+)x(\\d+)\\]");
			Assert.True(m.Success, text + " not on screen");
			int[] r = new int[4];
			for (int i = 0; i < 4; i++)
			{
				r[i] = int.Parse(m.Groups[i + 1].Value, CultureInfo.InvariantCulture);
			}
			return "tap " + (r[0] + r[2] / 2) + " " + (r[1] + r[3] / 2);
		}

		[Fact]
		public void PortraitBookShowsTheQuizAndSpotOnTheScreenAndClosesBackToThePage()
		{
			string book = TestData.CopyBook(Games, "portraitquiz", "project.json", text => text.Replace("\"landscape\": true", "\"landscape\": false"));
			using (StartRun run = new StartRun(book, new[] { "--screen", "1536x2048" }))
			{
				string page = Screen(run, "wait 2");
				string shown = Screen(run, "tap 200 1748;wait 2") + Screen(run, "tap 768 248;wait 1");

				// Every button, label and picture of the intro and the game lies within the screen, and
				// the backgrounds cover it.
				MatchCollection parts = Regex.Matches(shown, Regex.Escape(Minigame) + @"[^ ]* (UISprite|UILabel|UITexture) ""[^""]*"" \[(-?\d+),(-?\d+) (\d+)x(\d+)\]");
				Assert.Contains(parts, m => m.Value.Contains("Quiz/Answers/Hotspot_0 UISprite"));
				Assert.Equal(2, parts.Count(m => m.Value.Contains("/Background ")));
				foreach (Match m in parts)
				{
					int x = int.Parse(m.Groups[2].Value), y = int.Parse(m.Groups[3].Value), right = x + int.Parse(m.Groups[4].Value), top = y + int.Parse(m.Groups[5].Value);
					Assert.True(m.Value.Contains("/Background ") ? x <= 0 && y <= 0 && right >= 1536 && top >= 2048 : x >= 0 && y >= 0 && right <= 1536 && top <= 2048, m.Value);
				}
				Assert.Equal(page, Screen(run, "tap 1456 1968;wait 2"));

				// Spot's pictures are on the screen, the second below the first; a difference found on
				// the second scores and is marked on both.
				string spot = Screen(run, "tap 800 1748;wait 2;tap 768 248;wait 1");
				Match[] images = Regex.Matches(spot, @"Spot/Image\d UITexture ""[^""]*"" \[(-?\d+),(-?\d+) (\d+)x(\d+)\]").ToArray();
				int[][] r = images.Select(m => Enumerable.Range(1, 4).Select(i => int.Parse(m.Groups[i].Value)).ToArray()).ToArray();
				Assert.Equal(2, r.Length);
				Assert.True(r.All(i => i[0] >= 0 && i[1] >= 0 && i[0] + i[2] <= 1536 && i[1] + i[3] <= 2048) && r[1][1] + r[1][3] < r[0][1], spot);
				spot = Screen(run, "tap " + (r[1][0] + r[1][2] / 5) + " " + (r[1][1] + r[1][3] * 4 / 5) + ";wait 0.2");
				Assert.Contains(Minigame + "Game/Slots/Slot0 UISprite \"Minigame_SlotCorrect\"", spot);
				Assert.Matches("Spot/Hotspots/Hotspot_0/Found UISprite \"Minigame_Found\" \\[" + (r[0][0] + 32) + "," + (r[0][1] + r[0][3] - 108) + " ", spot);
				Assert.Matches("Spot/HotspotMirror/Hotspot_0/Found UISprite \"Minigame_Found\" \\[" + (r[1][0] + 32) + "," + (r[1][1] + r[1][3] - 108) + " ", spot);
				Assert.DoesNotContain("[Exception]", run.Finish());
			}
		}

		[Fact]
		public void QuizOpensFromThePageShowsItsResultAndClosesBackToThePage()
		{
			using (StartRun run = new StartRun(Games, new string[0]))
			{
				string intro = Screen(run, "wait 2;tap 200 1236;wait 2");
				Assert.Contains(Minigame + "Intro/Background UITexture \"64x48 texture\" [0,0 2048x1536]", intro);
				Assert.Contains(Minigame + "Intro/Title UILabel \"Animal quiz\"", intro);
				Assert.Contains(Minigame + "Intro/Text UILabel \"How to play\"", intro);
				Assert.Contains(Minigame + "Intro/Go/Label UILabel \"Go\"", intro);

				string game = Screen(run, Go + ";wait 1");
				Assert.Contains(Minigame + "Game/Quiz/Question UILabel \"Which animal can fly?\"", game);
				Assert.Contains(Minigame + "Game/Quiz/Image1 UITexture \"200x200 texture\"", game);
				Assert.Equal(4, Regex.Matches(game, "Quiz/Answers/Hotspot_\\d/Label UILabel \"(Bird|Fish|Cat|Dog)\"").Count);

				// The result comes once the answer's sound has played.
				string result = Screen(run, Tap(game, "Quiz/Answers/", "Bird") + ";wait 1");
				Assert.Contains(Minigame + "Win/Text UILabel \"Well done\"", result);
				Assert.Contains(Minigame + "Win/Points UILabel \"1 / 1\"", result);

				string page = Screen(run, Close + ";wait 2");
				Assert.Contains(Page + "Quiz UISprite \"bird\"", page);
				Assert.DoesNotContain(Minigame, page);

				// Opened again, it starts over with its own four answers.
				game = Screen(run, "tap 200 1236;wait 2;" + Go + ";wait 1");
				Assert.Equal(4, Regex.Matches(game, "Quiz/Answers/Hotspot_\\d/Label").Count);
				Assert.DoesNotContain("[Exception]", run.Finish());
			}
		}

		// Quiz takes one answer; Rhymes one tap for each right answer; Spell the letters in the
		// word's order, a wrong letter filling one of three tries.
		[Theory]
		[InlineData(200, "Quiz", "Fish", "Lose", "0 / 1")]
		[InlineData(1400, "Rhymes", "hat dog", "Part", "1 / 2")]
		[InlineData(1100, "Spell", "T C A T", "Win", "3 / 3")]
		public void AnswerButtonsAreScoredByTheirGamesRule(int bird, string kind, string taps, string result, string points)
		{
			using (StartRun run = new StartRun(Games, new string[0]))
			{
				string game = Screen(run, "wait 2;tap " + bird + " 1236;wait 2;" + Go + ";wait 1");
				string answers = kind == "Spell" ? "Spell/Letters/" : kind + "/Answers/";
				foreach (string text in taps.Split(' '))
				{
					run.Send(Tap(game, answers, text) + ";wait 0.3");
				}

				string screen = Screen(run, "wait 1");
				Assert.Contains(Minigame + result + "/Points UILabel \"" + points + "\"", screen);
				Assert.DoesNotContain("[Exception]", run.Finish());
			}
		}

		// A tap on a hotspot (placed in percent of the picture from its top-left corner) marks it
		// found, a tap beside them a miss; Spot marks both pictures, wherever the tap was.
		[Theory]
		[InlineData(500, "904 948", "1000 750", "Quest/Hotspots/Hotspot_0/Found UISprite \"Minigame_Found\" [856,900 96x96]|Quest/Hotspots/Wrong UISprite \"Minigame_Wrong\" [968,718 64x64]")]
		[InlineData(1700, "904 948", "1000 750", "SpotAR/Hotspots/Hotspot_0/Found UISprite \"Minigame_Found\" [856,900 96x96]|SpotAR/Hotspots/Wrong UISprite \"Minigame_Wrong\" [968,718 64x64]")]
		[InlineData(800, "1204 948", "500 750", "Spot/Hotspots/Hotspot_0/Found UISprite \"Minigame_Found\" [156,900 96x96]|Spot/HotspotMirror/Hotspot_0/Found UISprite \"Minigame_Found\" [1156,900 96x96]|" +
			"Spot/Hotspots/Wrong UISprite \"Minigame_Wrong\" [468,718 64x64]|Spot/HotspotMirror/WrongMirror UISprite \"Minigame_Wrong\" [1468,718 64x64]")]
		public void HotspotsMarkFindsAndMisses(int bird, string find, string miss, string marks)
		{
			string[] screens = StartRun.Run("wait 2;tap " + bird + " 1236;wait 2;" + Go + ";wait 1;tap " + find + ";tap " + miss + ";screen;wait 1;screen", Games)
				.Split("screen 2048x1536");

			foreach (string mark in marks.Split('|'))
			{
				Assert.Contains(Minigame + "Game/" + mark, screens[1]);
			}
			Assert.Contains(Minigame + "Game/Slots/Slot0 UISprite \"Minigame_SlotCorrect\"", screens[1]);
			Assert.Contains(Minigame + "Game/Slots/Slot1 UISprite \"Minigame_SlotWrong\"", screens[1]);
			Assert.Contains(Minigame + "Part/Points UILabel \"1 / 2\"", screens[2]);
		}

		// Hotspots may be placed in whole numbers.
		[Fact]
		public void HotspotsWrittenAsWholeNumbersAreFound()
		{
			string book = TestData.CopyBook(Games, "wholehotspots", "games/2/data-EN.json", text => text.Replace(".0", ""));
			string output = StartRun.Run("wait 2;tap 500 1236;wait 2;" + Go + ";wait 1;tap 904 948;wait 0.2;screen", book);

			Assert.Contains(Minigame + "Game/Quest/Hotspots/Hotspot_0/Found UISprite \"Minigame_Found\" [856,900 96x96]", output);
		}

		// A picture of the game or a screen's background that does not load leaves it blank; the
		// game still opens and is played.
		[Theory]
		[InlineData("\"quiz.png\"")]
		[InlineData("\"bg.png\"")]
		public void MinigameOpensThoughOneOfItsPicturesIsMissing(string picture)
		{
			string book = TestData.CopyBook(Games, "missing" + picture.Trim('"'), "games/1/data-EN.json", text => new Regex(Regex.Escape(picture)).Replace(text, "\"gone.png\"", 1));
			using (StartRun run = new StartRun(book, new string[0]))
			{
				string game = Screen(run, "wait 2;tap 200 1236;wait 2;" + Go + ";wait 1");
				Assert.Equal(4, Regex.Matches(game, "Quiz/Answers/Hotspot_\\d/Label UILabel \"(Bird|Fish|Cat|Dog)\"").Count);

				string result = Screen(run, Tap(game, "Quiz/Answers/", "Bird") + ";wait 1");
				Assert.Contains(Minigame + "Win/Points UILabel \"1 / 1\"", result);
				Assert.DoesNotContain("[Exception]", run.Finish());
			}
		}

		[Fact]
		public void ARButtonStartsVuforiaWithTheBooksKeyAndShowsTheLicenceError()
		{
			string output = StartRun.Run("wait 2;tap 80 1456;wait 0.5;tap 944 1456;wait 1;screen", "minigames/page");

			Assert.Contains("[Error] Initerror: INIT_LICENSE_ERROR_INVALID_KEY", output);
			Assert.Contains(Popup + "Title UILabel \"Initialization Failed\"", output);
			Assert.Contains(Popup + "Explanation UILabel \"The app retrieved a wrong License key. Retrieved License key:\nTEST-LICENSE-KEY\"", output);
			Assert.DoesNotContain(Page, output.Substring(output.LastIndexOf("screen 2048x1536")));
		}

		// A page's AR hotspot starts AR as the button does; a book asked to start in AR, and one of
		// AR pages only, start it instead of their first page; a book without AR pages refuses it.
		[Theory]
		[InlineData("minigames/page", "wait 2;tap 1024 1236;wait 1", "Initialization Failed", "INIT_LICENSE_ERROR_INVALID_KEY")]
		[InlineData("minigames/arstart", "wait 2", "Initialization Failed", "INIT_LICENSE_ERROR_INVALID_KEY")]
		[InlineData("minigames/aronly", "wait 2", "Initialization Failed", "INIT_LICENSE_ERROR_MISSING_KEY")]
		[InlineData(Games, "wait 2;tap 1024 536;wait 1", "POPUP_NO_ARSCENES_TITLE", null)]
		public void ARStartsWhereTheBookAsksIfItHasARPages(string book, string commands, string title, string error)
		{
			string output = StartRun.Run(commands + ";screen", book);

			Assert.Contains(Popup + "Title UILabel \"" + title + "\"", output);
			if (error != null)
			{
				Assert.Contains("[Error] Initerror: " + error, output);
				Assert.DoesNotContain(Page, output.Substring(output.LastIndexOf("screen 2048x1536")));
			}
			else
			{
				Assert.DoesNotContain("Initerror", output);
				Assert.Contains(Page + "AR UISprite", output);
			}
		}

		[Fact]
		public void MovieNodeShowsItsMovieForItsLength()
		{
			string output = StartRun.Run("wait 1;screen;inspect TBAnimationController", "minigames/page");

			// Frames of the movie's size on the node; the animation lasts as long as the movie.
			Assert.Contains(Page + "Clip UITexture \"clip.mp4\" [864,448 320x240]", output);
			Assert.Contains("repetitionTime = 2.5", output);
			Assert.DoesNotContain("[Exception]", output);
		}
	}
}
