/*
 * Tests for the navbar and its submenus, the parental gate, the version screen and the rate
 * prompt: each test sends the reader a script of taps, presses and waits, and its `screen`
 * commands dump the scene. The test then looks for node paths, sprite names and rectangles in
 * those dumps. Some tests first copy the book with one piece of text in its files replaced, to
 * vary the project. The parental gate tests keep one session open, because the typed answer
 * depends on the sum read from the screen.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// The navbar and its submenus, the parental gate and the rate prompt on tests/data/menus/book:
	// two pages with screenshots, English and German, three games, a bird behind the parental gate.
	public class MenuTests
	{
		const string Book = "menus/book";
		const string MainMenu = "Landscape UI/Navbar/TopLeft/MainMenu/Buttons/";
		const string Strip = "Landscape UI/Navbar/TopLeft/SubMenu/Strip/ScrollView/Grid/";
		// The menu button at the top left corner, the main menu's buttons beside it (144 apart,
		// hidden ones leave no gap) and the first buttons of the submenu strip beneath.
		const string Menu = "tap 80 1456;wait 0.5;";
		const string Thumbnails = "tap 224 1456;wait 0.5;";
		/// <summary>
		/// Sound sits at 512, which is 224 + 2 × 144; AudioRecorder fills 368 between Thumbnails
		/// and Sound, and Narration at 656 is the next step.
		/// </summary>
		const string Sound = "tap 512 1456;", Narration = "tap 656 1456;";
		const string Languages = "tap 800 1456;wait 0.5;", Games = "tap 944 1456;wait 0.5;";
		/// <summary>
		/// Strip buttons are 280 apart: 192 for the first and 472 for the second.
		/// </summary>
		const string FirstInStrip = "tap 192 1256;", SecondInStrip = "tap 472 1256;";

		/// <summary>
		/// Splits at each dump header, so element 0 holds the output before the first dump and
		/// screens[1] is the first screen.
		/// </summary>
		static string[] Screens(string output)
		{
			return output.Split("screen 2048x1536");
		}

		[Fact]
		public void ThumbnailsMenuJumpsToThePage()
		{
			// The last wait of 3 gives the chosen page time to load before the second dump.
			string[] screens = Screens(StartRun.Run("wait 3;" + Menu + Thumbnails + "screen;" + SecondInStrip + "wait 3;screen", Book));

			// The book's own buttons only: no hints, no AR, and the single app is not closed here.
			Assert.Equal(new[] { "Thumbnails", "AudioRecorder", "Sound", "Narration", "Language", "Games" },
				Regex.Matches(screens[1], Regex.Escape(MainMenu) + "(\\w+) UISprite").Select(m => m.Groups[1].Value));
			Assert.Contains(Strip + "Scene0_ThumbnailButton(Clone) UITexture", screens[1]);
			Assert.Contains(Strip + "Scene1_ThumbnailButton(Clone) UITexture", screens[1]);
			Assert.Contains("SceneCoordinator/Scene002_LC_EN_ACTIVE/", screens[2]);
			Assert.DoesNotContain("Navbar/TopLeft/MainMenu", screens[2]);
			Assert.DoesNotContain("Navbar/TopLeft/SubMenu", screens[2]);
		}

		[Fact]
		public void SoundAndNarrationButtonsToggleAndATapBesideClosesTheMenu()
		{
			// Sound is tapped twice, so screens[1] shows it off and screens[2] shows it back on;
			// the tap at 1500 300 lies outside the menu.
			string[] screens = Screens(StartRun.Run("wait 3;" + Menu + Sound + Narration + "screen;" + Sound + "screen;tap 1500 300;wait 0.5;screen", Book));

			Assert.Contains(MainMenu + "Sound UISprite \"Button_SoundOff\"", screens[1]);
			Assert.Contains(MainMenu + "Narration UISprite \"Button_SpeakerOff\"", screens[1]);
			Assert.Contains(MainMenu + "Sound UISprite \"Button_SoundOn\"", screens[2]);
			Assert.DoesNotContain(MainMenu, screens[3]);
			Assert.Contains("Navbar/TopLeft/MenuButton UISprite \"menu\"", screens[3]);
		}

		[Fact]
		public void LanguageMenuReloadsThePageInTheOtherLanguageAndKeepsIt()
		{
			string data = StartRun.NewDataFolder();
			// A fresh data folder is passed so that the language choice is saved where the second
			// run can read it.
			string output = StartRun.Run("wait 3;" + Menu + Languages + "screen;" + FirstInStrip + "wait 3;" + Menu + Languages + "screen", Book, "--data", data);

			string[] screens = Screens(output);
			Assert.Contains(Strip + "English_LanguageButton(Clone)/Selected UISprite", screens[1]);
			Assert.Contains(Strip + "German_LanguageButton(Clone) UISprite \"LanguageIcon_German\"", screens[1]);
			Assert.Contains("[Log] Reloading Scene Scene001_LC_DE", output);
			Assert.Contains("SceneCoordinator/Scene001_LC_DE_ACTIVE/", screens[2]);
			Assert.Contains(MainMenu + "Language UISprite \"LanguageIcon_German\"", screens[2]);
			Assert.Contains(Strip + "German_LanguageButton(Clone)/Selected UISprite", screens[2]);

			// A second run with the same folder starts on the German page, so the choice was kept.
			Assert.Contains("SceneCoordinator/Scene001_LC_DE_ACTIVE/", StartRun.Run("wait 3;screen", Book, "--data", data));
		}

		[Fact]
		public void GamesMenuOffersTheBooksGames()
		{
			string[] screens = Screens(StartRun.Run("wait 3;" + Menu + Games + "screen;" + SecondInStrip + "wait 0.5;screen", Book));

			Assert.Equal(new[] { "Button_Memogame", "Button_PuzzleGame", "Button_Doodlegame" },
				Regex.Matches(screens[1], Regex.Escape(Strip) + "\\S+_GameButton\\(Clone\\) UISprite \"(\\w+)\"").Select(m => m.Groups[1].Value));
			// A game opened: the menu button goes away until it is closed.
			Assert.DoesNotContain("Navbar/TopLeft/MenuButton", screens[2]);
		}

		[Fact]
		public void SingleGameOpensFromTheMenuButtonShowingItsIcon()
		{
			// The three game types become one, so the Games button shows that game and opens it
			// directly instead of a strip.
			string book = TestData.CopyBook(Book, "singlegame", "project.json", text => text.Replace("\"firstGameType\": \"Memo\", \"secondGameType\": \"Puzzle\", \"thirdGameType\": \"Doodle\"", "\"firstGameType\": \"Puzzle\""));

			string[] screens = Screens(StartRun.Run("wait 3;" + Menu + "screen;" + Games + "screen", book));

			Assert.Contains(MainMenu + "Games UISprite \"Button_PuzzleGame\"", screens[1]);
			Assert.DoesNotContain("Navbar/TopLeft/SubMenu", screens[2]);
			Assert.DoesNotContain("Navbar/TopLeft/MenuButton", screens[2]);
		}

		[Fact]
		public void ARButtonIsShownOnlyForABookWithARPages()
		{
			string book = TestData.CopyBook(Book, "arbook", "project.json", text => text.Replace("\"arScenesCount\": 0", "\"arScenesCount\": 1"));

			string screen = StartRun.Run("wait 3;" + Menu + "screen", book);

			// The rectangle's centre is 1024 + 64 = 1088, 1392 + 64 = 1456: one 144 step past
			// Games at 944.
			Assert.Contains(MainMenu + "AR UISprite \"Button_AROff\" [1024,1392 128x128]", screen);
		}

		// The gate asks a sum; the digits are keypad buttons 1-9 in rows of three, 0 below them.
		static string TypeNumber(int number)
		{
			string taps = "";
			foreach (char c in number.ToString())
			{
				int d = c - '0';
				// The coordinates are worked out from the digit. For d = 5, (d − 1) % 3 = 1 and (d
				// − 1) / 3 = 1, giving tap 1024 728. Zero sits at 1024 448, one row of 140 under
				// digit 8 at 1024 588. The digits are typed most significant first.
				taps += d == 0 ? "tap 1024 448;" : "tap " + (864 + (d - 1) % 3 * 160) + " " + (868 - (d - 1) / 3 * 140) + ";";
			}
			return taps;
		}

		static int Answer(string screen)
		{
			// Reads "a / b + c" and computes it with integer division, so "12 / 4 + 3" gives 6. On
			// a mismatch the assertion message carries the whole screen.
			Match sum = Regex.Match(screen, "ParentalGate/Gate/Equation UILabel \"(\\d+) / (\\d+) \\+ (\\d+)\"");
			Assert.True(sum.Success, screen);
			return int.Parse(sum.Groups[1].Value) / int.Parse(sum.Groups[2].Value) + int.Parse(sum.Groups[3].Value);
		}

		/// <summary>
		/// The bird's rectangle before and after its hotspot animation; 600 1036 taps inside the
		/// starting one.
		/// </summary>
		const string BirdAtStart = "Scene001_LC_EN_ACTIVE/Root/RootPanel/Bird UISprite \"bird\" [568,1020 64x32]";
		const string BirdFlown = "Scene001_LC_EN_ACTIVE/Root/RootPanel/Bird UISprite \"bird\" [868,820 64x32]";

		[Fact]
		public void ParentalGateRunsTheHotspotOnceTheSumIsSolved()
		{
			using (StartRun run = new StartRun(Book, new string[0]))
			{
				// Send returns the output of the commands; an empty Send is then read as the
				// current screen.
				run.Send("wait 3;tap 600 1036;wait 0.5");
				int answer = Answer(run.Send(""));
				run.Send(TypeNumber(answer));
				string typed = run.Send("");
				// The wait lets the gate close and the bird's move finish before the last screen
				// is read.
				run.Send("wait 2.5");
				string after = run.Send("");
				// Finish ends the session before the assertions run.
				run.Finish();

				Assert.Contains("ParentalGate/Gate/Result UILabel \"" + answer + " ✓\"", typed);
				Assert.Contains(BirdAtStart, typed);
				Assert.DoesNotContain("ParentalGate/Gate", after);
				Assert.Contains(BirdFlown, after);
			}
		}

		[Fact]
		public void WrongSumAsksAnotherAndClosingLeavesTheHotspotUnrun()
		{
			using (StartRun run = new StartRun(Book, new string[0]))
			{
				run.Send("wait 3;tap 600 1036;wait 0.5");
				int answer = Answer(run.Send(""));
				// Any digit but the answer: its tens already pass every possible answer (at most 15).
				run.Send(TypeNumber(answer == 9 ? 8 : 9) + "wait 1");
				string retry = run.Send("");
				// The gate is closed here; the later tap on the bird shows that it asks again,
				// because the hotspot was not run.
				run.Send("tap 1444 1138;wait 2");
				string closed = run.Send("");
				run.Send("tap 600 1036;wait 0.5");
				string again = run.Send("");
				run.Finish();

				Assert.Contains("ParentalGate/Gate/Equation UILabel", retry);
				Assert.DoesNotContain("ParentalGate/Gate/Result UILabel", retry);
				Assert.DoesNotContain("ParentalGate/Gate", closed);
				Assert.Contains(BirdAtStart, closed);
				Assert.Contains("ParentalGate/Gate/Equation UILabel", again);
			}
		}

		[Fact]
		public void VersionScreenOpensOnAPressThroughAllFourCorners()
		{
			// No book is passed. Each press holds the listed points in order; three corners leave
			// the screen closed, while all four open it.
			string[] screens = StartRun.Run("wait 3;press 10 10 10 1526 2038 1526;wait 0.5;screen;press 10 10 10 1526 2038 1526 2038 10;wait 0.5;screen").Split("screen 2048x1536");

			Assert.DoesNotContain("VersionScreen", screens[1]);
			Assert.Contains("Reader/UI Root/VersionScreen/Screen/Text UILabel \"This is a debug window.", screens[2]);
		}

		[Fact]
		public void RatePromptIsAskedOnAPageThatAllowsIt()
		{
			string output = StartRun.Run("wait 3;tap 1968 80;wait 3", Book);

			// The prompt appears in the output as an alert line, not in a screen dump.
			Assert.Contains("Alert: Rate us | Do you like the book? | [Rate] [Later]", output);
		}

		[Fact]
		public void RatePromptIsAskedInALanguageWhoseNameHasASpace()
		{
			// Renames the English language to a name containing a space.
			string book = TestData.CopyBook(Book, "ratingbr", "project.json", text => text.Replace("\"English\": { \"name\": \"English\"", "\"Brazilian Portuguese\": { \"name\": \"Brazilian Portuguese\""));
			// The page files are renamed to match; Move overwrites any file already there.
			foreach (string page in Directory.GetFiles(Path.Combine(book, "cymevex"), "*_LC_EN.json"))
			{
				File.Move(page, page.Replace("_LC_EN", "_LC_BR"), true);
			}

			string output = StartRun.Run("wait 3;tap 1968 80;wait 3", book);

			Assert.Contains("Alert: Rate us | Do you like the book? | [Rate] [Later]", output);
		}
	}
}
