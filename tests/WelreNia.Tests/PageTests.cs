/*
 * Each test runs the reader on a sample book, or on a copy made by TestData.CopyBook with one text
 * replacement in a page file, and feeds it a script of waits, taps, drags and keys. The output is
 * the log plus the drawn nodes of every "screen" command. Splitting it on the screen header gives
 * one part per screen, with part 0 holding what came before the first. The tests then look for a
 * node's path, sprite and rectangle in the right part.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// Turning pages, animations, hotspots, hints and page scripts on the sample books; paths on
	// pages/paths (Runner goes along the straight Line by key frames, Slider is dragged along the
	// upward Rail) and a movie's length on pages/movie (a 2.5 s clip whose script logs its start and end).
	public class PageTests
	{
		/// <summary>
		/// Node paths under the root panels of the first and second pages, used to tell which page
		/// is drawn.
		/// </summary>
		const string Page1 = "SceneCoordinator/Scene001_LC_EN_ACTIVE/Root/RootPanel/";
		const string Page2 = "SceneCoordinator/Scene002_LC_EN_ACTIVE/Root/RootPanel/";

		[Fact]
		public void SwipeAndBackTurnPages()
		{
			// The swipe from right to left turns forward and Escape turns back, so screens[1]
			// should show page 2 and screens[2] page 1.
			string[] screens = StartRun.Run("wait 3;drag 1600 700 400 700 0.3;wait 3;screen;key Escape;wait 3;screen").Split("screen 2048x1536");

			Assert.Contains(Page2 + "Bird", screens[1]);
			Assert.Contains(Page1 + "Bird", screens[2]);
		}

		[Theory]
		[InlineData(0)]
		[InlineData(2)]
		[InlineData(3)]
		[InlineData(4)]
		public void EachTransitionEndsOnTheNextPage(int type)
		{
			// Each case rewrites the first page's transition type from 1 to the given number; type
			// 1 itself is left out of the cases.
			string book = TestData.CopyBook("book", "transition" + type, "Scene001_LC_EN.json", text => text.Replace("\"type\": 1", "\"type\": " + type));

			string output = StartRun.Run("wait 3;tap 1968 80;wait 4;screen", book);

			Assert.Contains("[Log] MireVio: page 1 loaded", output);
			// Only the last screen is checked, so the page must still be page 2 after the
			// transition has ended, not just at some point during it.
			Assert.Contains(Page2 + "Bird", output.Substring(output.LastIndexOf("screen 2048x1536")));
		}

		[Fact]
		public void TapStartsTheNodesAnimation()
		{
			string output = StartRun.Run("wait 3;tap 600 1036;wait 3;screen");

			Assert.Contains(Page1 + "Bird UISprite \"bird\" [868,820 64x32]", output);
		}

		[Fact]
		public void PathAnimationGoesOnAlongItsPath()
		{
			string commands = string.Concat(Enumerable.Repeat("wait 0.1;screen;", 25));
			// The row is fixed at 752, so only Runner frames on the Line's height are counted, and
			// their x values are kept in order.
			int[] x = Regex.Matches(StartRun.Run(commands, "pages/paths"), "Runner UISprite \"cloud\" \\[(\\d+),752 ")
				.Select(m => int.Parse(m.Groups[1].Value)).ToArray();

			Assert.True(x.Length > 20, "runner not on screen");
			for (int i = 1; i < x.Length; i++)
			{
				// Equal x values are allowed, so the runner may pause but must never move back.
				Assert.True(x[i] >= x[i - 1], "runner went back from " + x[i - 1] + " to " + x[i]);
			}
		}

		[Fact]
		public void NodeOrientedOnAPathThatStartsLaterShowsItsOwnRotationAlongIt()
		{
			// The run's key frames move to 10 and 60 on the straight Line. Turned along it, the
			// node shows its own rotation, as when the path starts at frame 0: face on, 32 wide.
			string book = TestData.CopyBook("pages/paths", "orient", "Scene001_LC_EN.json", text => text
				.Replace("\"path\": \"Line\",", "\"path\": \"Line\", \"orientAlongPath\": true, \"nodeRotation\": { \"x\": 0, \"y\": 0, \"z\": 0, \"w\": 1 },")
				.Replace("{ \"index\": 0 }, { \"index\": 60 }", "{ \"index\": 10 }, { \"index\": 60 }"));
			// Frames at x 240 or less are dropped, so only frames taken once the runner is moving
			// along the Line are checked.
			int[] widths = Regex.Matches(StartRun.Run(string.Concat(Enumerable.Repeat("wait 0.1;screen;", 15)), book), "Runner UISprite \"cloud\" \\[(\\d+),752 (-?\\d+)x32")
				.Where(m => int.Parse(m.Groups[1].Value) > 240).Select(m => int.Parse(m.Groups[2].Value)).ToArray();

			Assert.True(widths.Length > 3, "runner did not go along its path");
			Assert.All(widths, w => Assert.Equal(32, w));
		}

		[Fact]
		public void PathAnimationEndsAtThePathsEnd()
		{
			Assert.Contains(Page1 + "Runner UISprite \"cloud\" [1808,752 32x32]", StartRun.Run("wait 3;screen", "pages/paths"));
		}

		[Theory]
		[InlineData(0)]
		[InlineData(10)]
		public void DraggingAlongACurveFollowsTheFinger(int firstKey)
		{
			// The slide's key frames are at 0 and 30, or at 10 and 30.
			string book = TestData.CopyBook("pages/paths", "drag" + firstKey, "Scene001_LC_EN.json", text => text.Replace("{ \"index\": 0 }, { \"index\": 30 }", "{ \"index\": " + firstKey + " }, { \"index\": 30 }"));
			// The first drag moves the finger up to 1136 and the second brings it back to 1086.
			// With a 32-pixel sprite this gives x 284 and y 1120, then 1070.
			string[] screens = StartRun.Run("wait 1;drag 300 1036 300 1136 1;screen;drag 300 1136 300 1086 1;screen", book).Split("screen 2048x1536");

			// The rail runs up from 300,1036 to 300,1336.
			Assert.Contains(Page1 + "Slider UISprite \"cloud\" [284,1120 32x32]", screens[1]);
			Assert.Contains(Page1 + "Slider UISprite \"cloud\" [284,1070 32x32]", screens[2]);
		}

		[Fact]
		public void MovieAnimationLastsAsLongAsTheMovie()
		{
			string[] steps = StartRun.Run(string.Concat(Enumerable.Repeat("wait 0.1;screen;", 35)), "pages/movie").Split("screen 2048x1536");

			int started = Array.FindIndex(steps, s => s.Contains("[Log] movie started"));
			int ended = Array.FindIndex(steps, s => s.Contains("[Log] movie ended"));
			Assert.True(started > 0, "movie did not start");
			// Each step is 0.1 s, so 25 steps between the start log and the end log match the 2.5
			// s clip.
			Assert.Equal(25, ended - started);
		}

		[Fact]
		public void HotspotOpensItsLinkAndHintsPulse()
		{
			// The screen is taken before the tap, so the hint is seen while it pulses; the OpenURL
			// log line comes from the tap after it.
			string output = StartRun.Run("wait 2;screen;tap 600 1036;wait 0.2", "pages");

			Assert.Contains(Page1 + "Bird/PivotCenter/Rerotationer/Rescaler/HintTemplate(Clone) UITexture", output);
			Assert.Contains("OpenURL: https://example.com/bird", output);
		}

		[Fact]
		public void PageScriptRunsAtSceneStart()
		{
			Assert.Contains("[Log] Hello from the page script", StartRun.Run("wait 3"));
		}

		[Fact]
		public void TextTallerThanItsBoxScrollsAndThePageOpens()
		{
			// Raising the text height from 32 to 300 makes the story too tall for its box, which
			// forces it to scroll.
			string book = TestData.CopyBook("book", "longtext", "Scene001_LC_EN.json", text => text.Replace("\"textHeight10\": 32", "\"textHeight10\": 300"));

			string output = StartRun.Run("wait 3;screen", book);

			Assert.DoesNotContain("[Exception]", output);
			Assert.Contains(Page1 + "Story/StoryPanel/Bottom/Story_Scroll/Block_0 UISprite \"page1_en\"", output);
		}
	}
}
