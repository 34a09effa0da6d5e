using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// The read-along text panel, the narration that highlights its words, the narrator toggle and
	// the voice recorder, on a book whose first page has a text panel (Story) with a 3 s narration
	// of three words (one a second) and whose second page chains the narration of two text nodes.
	public class SoundTests
	{
		const string Panel = "Landscape UI/TextPanel/Blade/";
		const string Recorder = "Landscape UI/AudioRecorder/";
		const string Wav = "EnglishNotthatuniquebutenoughforsingleapp/Scene001_LC_EN.wav";

		// The words drawn in the page's highlight colour (its alpha is 0.5).
		static string Highlighted(string screen)
		{
			return string.Join(" ", Regex.Matches(screen, "Block_\\d UISprite \"(\\w+)\" \\S+ \\S+ alpha 0\\.5\\b").Select(m => m.Groups[1].Value));
		}

		static string[] Screens(string output)
		{
			return output.Split("screen 2048x1536");
		}

		[Fact]
		public void TextPanelOpensWithItsButtonAndPushesThePageUp()
		{
			string[] screens = Screens(StartRun.Run("wait 1;screen;tap 1024 64;wait 1;screen;tap 1024 172;wait 1;screen", "sound"));

			// Closed, only the open button shows above the screen's bottom edge.
			Assert.Contains(Panel + "Background UISprite \"panel\" [0,-124 2048x124]", screens[1]);
			Assert.Contains(Panel + "OpenButton UISprite \"open\" [1008,48 32x32]", screens[1]);
			Assert.Contains("RootPanel/Bird UISprite \"bird\" [568,1020 64x32]", screens[1]);
			// Open: the panel shows the page's text, its button closes it, the page moved up by half its height.
			Assert.Contains(Panel + "Background UISprite \"panel\" [0,0 2048x124]", screens[2]);
			Assert.Contains(Panel + "OpenButton UISprite \"close\" [1008,172 32x32]", screens[2]);
			Assert.Contains(Panel + "Background/ScrollView/Text/TextParent/Block_0 UISprite \"once\" [205,66 32x16]", screens[2]);
			Assert.Contains("RootPanel/Bird UISprite \"bird\" [568,1082 64x32]", screens[2]);
			Assert.Contains(Panel + "Background UISprite \"panel\" [0,-124 2048x124]", screens[3]);
			Assert.Contains("RootPanel/Bird UISprite \"bird\" [568,1020 64x32]", screens[3]);
		}

		[Fact]
		public void TextPanelPushesThePageUpOnAScreenJustTallerThanFourToThree()
		{
			// 2048x1540 is letterboxed at top and bottom, yet within 4:3's tolerance.
			string[] screens = StartRun.Run("wait 1;screen;tap 1024 64;wait 1;screen", "sound", "--screen", "2048x1540").Split("screen 2048x1540");

			Assert.Contains("RootPanel/Bird UISprite \"bird\" [567,1023 64x32]", screens[1]);
			Assert.Contains(Panel + "OpenButton UISprite \"close\"", screens[2]);
			Assert.Contains("RootPanel/Bird UISprite \"bird\" [567,1085 64x32]", screens[2]);
		}

		[Fact]
		public void PortraitBookHasItsOwnTextPanel()
		{
			string book = TestData.CopyBook("sound", "portraitsound", "project.json", text => text.Replace("\"landscape\": true", "\"landscape\": false"));
			const string Portrait = "Portrait UI/TextPanel/Blade/";

			string output = StartRun.Run("wait 1.2;screen;tap 768 64;wait 1;screen", book, "--screen", "1536x2048");
			string[] screens = output.Split("screen 1536x2048");

			Assert.Contains(Portrait + "OpenButton UISprite \"open\" [752,48 32x32]", screens[1]);
			Assert.Equal("once", Highlighted(screens[1]));
			Assert.Contains(Portrait + "Background UISprite \"panel\" [0,0 1536x150]", screens[2]);
			Assert.Contains(Portrait + "OpenButton UISprite \"close\"", screens[2]);
			Assert.Contains(Portrait + "Background/ScrollView/Text/TextParent/Block_1 UISprite \"upon\"", screens[2]);
			Assert.Equal("upon", Highlighted(screens[2]));
			Assert.DoesNotContain("Landscape UI", output);
		}

		[Fact]
		public void NarrationHighlightsOneWordAfterTheOther()
		{
			string output = StartRun.Run("wait 1.2;screen;wait 1;screen;wait 1;screen;wait 1;screen", "sound");
			string[] screens = Screens(output);

			Assert.DoesNotContain("[Exception]", output);
			Assert.Equal("once", Highlighted(screens[1]));
			Assert.Equal("upon", Highlighted(screens[2]));
			Assert.Equal("a_time", Highlighted(screens[3]));
			Assert.Equal("", Highlighted(screens[4]));
		}

		[Fact]
		public void NarrationWithOneKeyAfterItsStartHighlightsItsWordWhenTheKeyComes()
		{
			string book = TestData.CopyBook("sound", "onekey", "Scene001_LC_EN.json", text => text.Replace("[ { \"index\": 0 }, { \"index\": 15 }, { \"index\": 30 } ]", "[ { \"index\": 15 } ]"));

			string[] screens = Screens(StartRun.Run("wait 1.2;screen;wait 1;screen", book));

			Assert.Equal("", Highlighted(screens[1]));
			Assert.Equal("once", Highlighted(screens[2]));
		}

		[Fact]
		public void NarratorOffHoldsTheNarrationUntilItIsOnAgain()
		{
			// The page's NarratorOff and NarratorOn hotspots (UI actions 4 and 3), during the first word.
			string[] screens = Screens(StartRun.Run("wait 1.2;tap 200 1236;wait 1.5;screen;tap 300 1236;wait 0.6;screen", "sound"));

			Assert.Equal("once", Highlighted(screens[1]));
			Assert.Equal("upon", Highlighted(screens[2]));
		}

		[Fact]
		public void NextSpeechGoesOnWithTheFollowingText()
		{
			// Line1's narration starts with the second page and names Line2's as the next speech.
			string[] screens = Screens(StartRun.Run("wait 1;tap 1968 80;wait 1;screen;wait 1.4;screen", "sound"));

			Assert.Equal("once", Highlighted(screens[1]));
			Assert.Equal("a_time", Highlighted(screens[2]));
			Assert.Matches("Line2/Block_0 UISprite \"a_time\" \\S+ \\S+ alpha 0\\.5\\b", screens[2]);
		}

		[Fact]
		public void PanelLeftOpenClosesForThePageTurnAndOpensAgainOnItsPage()
		{
			string[] screens = Screens(StartRun.Run("wait 1;tap 1024 64;wait 1;tap 1968 80;wait 2;screen;tap 80 80;wait 2;screen", "sound"));

			// The second page has no text panel: its button is gone.
			Assert.DoesNotContain("TextPanel", screens[1]);
			Assert.Contains(Panel + "Background UISprite \"panel\" [0,0 2048x124]", screens[2]);
			Assert.Contains(Panel + "OpenButton UISprite \"close\"", screens[2]);
		}

		[Fact]
		public void PageFlipWithNoSoundLoadsNoSoundFile()
		{
			string book = TestData.CopyBook("sound", "flipsound", "Scene001_LC_EN.json", text => text.Replace("\"nextTransition\": { \"type\": 0", "\"nextTransition\": { \"type\": 2"));

			string output = StartRun.Run("wait 1;tap 1968 80;wait 2", book);

			Assert.Contains("[Log] MireVio: page 1 loaded", output);
			Assert.DoesNotContain("Failed to load audio2", output);
		}

		[Fact]
		public void RecordingIsKeptForThePageUntilDeleted()
		{
			string data = StartRun.NewDataFolder();
			// The page's Recorder hotspot opens the recorder: record a second.
			string[] screens = Screens(StartRun.Run("wait 1;tap 400 1236;tap 924 1288;wait 1;screen;tap 924 1288;screen", "sound", "--data", data));

			Assert.Contains(Recorder + "RecorderUI/Record UISprite \"Button_RecordStop\"", screens[1]);
			Assert.Contains(Recorder + "RecorderUI/Record UISprite \"Button_Record\"", screens[2]);
			// About a second of the microphone at 8000 Hz, 16 bit mono.
			Assert.InRange(new FileInfo(Path.Combine(data, Wav)).Length, 44 + 2 * 8000, 44 + 2 * 9000);

			// The next start finds it: play it back, then delete it.
			screens = Screens(StartRun.Run("wait 1;screen;tap 400 1236;tap 1124 1288;wait 0.5;screen;wait 1;screen;" +
				"tap 1324 1288;wait 0.5;screen;tap 824 548;wait 0.5;screen", "sound", "--data", data));

			Assert.Contains(Recorder + "PlayRecording UISprite \"Button_Play\"", screens[1]);
			Assert.Contains(Recorder + "RecorderUI/Play UISprite \"Button_Stop\"", screens[2]);
			Assert.Contains(Recorder + "RecorderUI/Play UISprite \"Button_Play\"", screens[3]);
			Assert.Contains("Popup/Title UILabel \"POPUP_AUDIORECORDER_DELETE_TITLE\"", screens[4]);
			Assert.DoesNotContain("PlayRecording", screens[5]);
			Assert.False(File.Exists(Path.Combine(data, Wav)));
		}

		[Fact]
		public void DeletedRecordingIsNotLookedForAtTheNextStart()
		{
			string data = StartRun.NewDataFolder();
			// Record a second, stop, then delete it and confirm.
			StartRun.Run("wait 1;tap 400 1236;tap 924 1288;wait 1;tap 924 1288;tap 1324 1288;wait 0.5;tap 824 548;wait 0.5", "sound", "--data", data);

			string output = StartRun.Run("wait 1", "sound", "--data", data);

			Assert.Contains("[Log] MireVio: page 0 loaded", output);
			Assert.DoesNotContain("Failed to load audio2", output);
		}
	}
}
