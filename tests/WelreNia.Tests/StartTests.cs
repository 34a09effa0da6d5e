/*
 * Each test runs the start on a book from the test data and checks its log and its `screen` dumps,
 * where each drawn widget shows as path, widget type, sprite or texture, rectangle and alpha.
 * Splitting the output on the screen header puts the dumps in order from index 1, since index 0 is
 * what came before the first one. Tests that check saving pass the same data folder to two runs,
 * or to a run and a file read of PlayerPrefs.txt. Other tests edit a copy of a book so that it
 * covers one case.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// The start opens the sample book as the engine would, and the commands drive it.
	public class StartTests
	{
		const string Page1 = "SceneCoordinator/Scene001_LC_EN_ACTIVE/";
		const string Page2 = "SceneCoordinator/Scene002_LC_EN_ACTIVE/";

		/// <summary>
		/// Throws if the output holds no screen dump, because LastIndexOf gives -1 and Substring
		/// rejects it.
		/// </summary>
		static string LastScreen(string output)
		{
			return output.Substring(output.LastIndexOf("screen 2048x1536"));
		}

		[Fact]
		public void OpeningTheBookShowsTheFirstPage()
		{
			// The three-second wait lets the book load before the dump.
			string output = StartRun.Run("wait 3;screen");

			Assert.Contains("[Log] MireVio: book loaded, 2 pages", output);
			Assert.Contains("[Log] MireVio: page 0 loaded", output);
			string screen = LastScreen(output);
			Assert.Contains(Page1 + "Root/RootPanel/Background UITexture \"64x48 texture\" [0,0 2048x1536] alpha 1", screen);
			Assert.Contains(Page1 + "Root/RootPanel/Bird UISprite \"bird\" [568,1020 64x32] alpha 1", screen);
			Assert.Contains(Page1 + "Root/RootPanel/Story/Block_0 UISprite \"page1_en\"", screen);
			Assert.DoesNotContain("AppLoadingScreen", screen);
			Assert.DoesNotContain("[Exception]", output);
		}

		[Fact]
		public void CoverIsShownUntilTheBookHasLoaded()
		{
			// At 0.1 s the book has not loaded yet, so the first dump still shows the cover image
			// given by `--cover`; three seconds later the cover is gone.
			string output = StartRun.Run("wait 0.1;screen;wait 3;screen", "book", "--cover", Path.Combine(TestData.Root, "book/cymevex/images/bg2.png"));

			string[] screens = output.Split("screen 2048x1536");
			Assert.Contains("AppLoadingScreen Landscape UITexture \"bg2\" [0,0 2048x1536]", screens[1]);
			Assert.DoesNotContain("AppLoadingScreen", screens[2]);
		}

		[Fact]
		public void PageSeenBeforeComesFromThePageCache()
		{
			// The top-right tap moves to the second page, and the tap at 80,80 (Previous) goes
			// back.
			string output = StartRun.Run("wait 3;tap 1968 80;wait 3;screen;tap 80 80;wait 3;screen");

			string[] screens = output.Split("screen 2048x1536");
			Assert.Contains(Page2 + "Root/RootPanel/Bird", screens[1]);
			Assert.Contains(Page1 + "Root/RootPanel/Bird UISprite \"bird\"", screens[2]);
			// Page 1 and page 2 are read once each; the way back takes page 1 from the cache.
			Assert.Equal(2, Regex.Matches(output, "Finished Deserialize SceneData").Count);
		}

		[Fact]
		public void LastPageIsRestoredWithTheSameData()
		{
			string data = StartRun.NewDataFolder();
			// The first run ends on the second page; the second run, given the same data folder,
			// must open there by itself.
			StartRun.Run("wait 3;tap 1968 80;wait 3;pause", "book", "--data", data);

			string output = StartRun.Run("wait 3;screen", "book", "--data", data);

			Assert.Contains(Page2 + "Root/RootPanel/Bird", LastScreen(output));
		}

		[Fact]
		public void ClosingTheBookSavesTheLastPage()
		{
			string data = StartRun.NewDataFolder();
			using (StartRun run = new StartRun("book", new[] { "--data", data }))
			{
				// Send returns only once a screen answers, so the close has been handled before
				// the file is read.
				run.Send("wait 3;tap 1968 80;wait 3;close");

				// Saved by the close itself, before the start quits.
				Assert.Contains("i\tLastPage\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
				run.Finish();
			}
		}

		[Fact]
		public void QuittingSavesTheLastPage()
		{
			string data = StartRun.NewDataFolder();
			StartRun.Run("wait 3;tap 1968 80;wait 3;quit", "book", "--data", data);

			// The LastPage line holds 1, the zero-based index that the log calls page 1.
			Assert.Contains("i\tLastPage\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		}

		[Fact]
		public void TapAfterTheBookIsClosedDoesNothing()
		{
			string data = StartRun.NewDataFolder();
			string output = StartRun.Run("wait 3;tap 1968 80;wait 3;close;tap 80 80;wait 3;screen", "book", "--data", data);

			// The interaction blocker takes the tap on Previous: page 2 stays, and so does LastPage.
			Assert.DoesNotContain("page 0 loaded", output.Substring(output.IndexOf("page 1 loaded")));
			Assert.Contains(Page2 + "Root/RootPanel/Bird", LastScreen(output));
			Assert.Contains("i\tLastPage\t1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
		}

		[Fact]
		public void PageBackgroundColourShowsWithoutAPicture()
		{
			// Drops the background picture and changes each matching alpha of 1 to 0.8, so only
			// the background colour sprite remains, at that alpha.
			string book = TestData.CopyBook("book", "backgroundcolour", "Scene001_LC_EN.json", text => text.Replace("\"backgroundImage\": \"bg1.png\",", "").Replace("\"a\": 1\n },", "\"a\": 0.8\n },"));

			string screen = LastScreen(StartRun.Run("wait 3;screen", book));

			Assert.Contains(Page1 + "Root/RootPanel/Background/BackgroundColor UISprite \"White\" [0,0 2048x1536] alpha 0.8", screen);
		}

		/// <summary>
		/// Each book lacks one file: the logged exception must name that file, and the frames must
		/// still reach a screen dump.
		/// </summary>
		[Theory]
		[InlineData("missing", "project.json")]
		[InlineData("broken", "Scene001_LC_EN.json")]
		public void MissingFilesAreLoggedAndTheFramesGoOn(string book, string file)
		{
			string output = StartRun.Run("wait 2;screen;quit", book);

			// The dots are escaped so that they match literally in the pattern.
			Assert.Matches("\\[Exception\\] FileNotFoundException: Could not find file '[^']*" + file.Replace(".", "\\."), output);
			Assert.Contains("screen 2048x1536", output);
		}

		[Fact]
		public void UnreadableProjectFileIsReportedToTheHost()
		{
			// The same missing project file is also reported through a log line that names its
			// path.
			string output = StartRun.Run("wait 1", "missing");

			Assert.Matches("\\[Log\\] MireVio: book not loaded: Could not read \\S*/missing/cymevex/project\\.json", output);
		}

		[Fact]
		public void EditorComponentsRunThroughAttachAndInspect()
		{
			// `attach` adds a component with field=value settings, and `inspect` prints its fields
			// after the short wait.
			string output = StartRun.Run(
				"attach JsonUtilityTests doit=True jsonString={\"atlas\":42};" +
				"attach LookAtMP3File clip=tests/data/editor/tone.wav;attach LookAtMP3File clip=tests/data/editor/tone.mp3;" +
				"attach ManualDeserialze doit=True pathToFile=tests/data/editor/manual.json fileName=manual.json;attach orienttester;" +
				"wait 0.1;inspect JsonUtilityTests;inspect LookAtMP3File;inspect ManualDeserialze");

			Assert.Contains("  mymy = {atlas=42}", output);
			// 0.5 s at 22050 Hz gives 0.5 × 22050 = 11025 samples.
			Assert.Matches("channels = 1\\s+frequency = 22050\\s+length = 0.5\\s+samples = 11025", output);
			// 46080 / 44100 ≈ 1.0449 s, so any digits may follow 1.04.
			Assert.Matches("channels = 2\\s+frequency = 44100\\s+length = 1.04\\d*\\s+samples = 46080", output);
			Assert.Matches("backgroundImage = forest.png\\s+screenRegion = \\(1024.0, 768.0\\)\\s+leftCollisionBorder = True\\s+gravityForce = -4.5\\s+something = 12\\s+mylist = \\[one, two\\]", output);
			Assert.Contains("[Log] Start has orient LandscapeLeft", output);
		}
	}
}
