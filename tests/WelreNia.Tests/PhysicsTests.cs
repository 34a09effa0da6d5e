using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// 2D physics nodes and tilt on tests/data/physics/bodies (a ball that falls onto a static shelf, a
	// stone thrown by its key frames); free drag with pinch and scratch to reveal on physics/touch (a
	// leaf to drag and pinch, a cover to scratch off, and a lid that keeps catching touches once
	// scratched off, over a button that opens a link).
	public class PhysicsTests
	{
		const string Bodies = "physics/bodies";
		const string Touch = "physics/touch";
		const string Page = "SceneCoordinator/Scene001_LC_EN_ACTIVE/Root/RootPanel/";


		// The node's screen rectangle: x, y, width, height.
		static int[] Rect(string screen, string node)
		{
			Match m = Regex.Match(screen, Regex.Escape(Page + node) + " UISprite \"\\w+\" \\[(-?\\d+),(-?\\d+) (\\d+)x(\\d+)\\]");
			Assert.True(m.Success, node + " not on screen");
			return new[] { Int(m.Groups[1]), Int(m.Groups[2]), Int(m.Groups[3]), Int(m.Groups[4]) };
		}

		static int Int(Group g)
		{
			return int.Parse(g.Value, CultureInfo.InvariantCulture);
		}

		[Fact]
		public void BodiesFallOntoStaticNodesAndKeepTheirKeyFramedSpeed()
		{
			string output = StartRun.Run("wait 4;screen", Bodies);

			Assert.DoesNotContain("[Exception]", output);
			// The ball lies on the shelf, whose top is at 652.
			Assert.Contains(Page + "Shelf UISprite \"bird\" [896,620 256x32]", output);
			Assert.Contains(Page + "Ball UISprite \"cloud\" [1008,652 32x32]", output);
			// The stone's keys move it 300 pixels a second to x 500; without gravity it goes on.
			int[] stone = Rect(output, "Stone");
			Assert.Equal(320, stone[1]);
			Assert.InRange(stone[0] + 16, 1100, 1300);
		}

		[Fact]
		public void PagesGravityForceAppliesWithoutTilt()
		{
			string book = TestData.CopyBook(Bodies, "gravity40", "Scene001_LC_EN.json", text => text.Replace("\"deviceOrientationGravity\": true", "\"deviceOrientationGravity\": false").Replace("9.81", "40"));

			// At 40 units/s² the ball has reached the shelf by now; at 9.81 it would be halfway.
			Assert.Equal(652, Rect(StartRun.Run("wait 1.5;screen", book), "Ball")[1]);
		}

		[Fact]
		public void TiltingTurnsGravityAlikeToEitherSide()
		{
			int[] right = Rect(StartRun.Run("tilt 1 0 0;wait 1.5;screen", Bodies), "Ball");
			int[] left = Rect(StartRun.Run("tilt -1 0 0;wait 1.5;screen", Bodies), "Ball");

			// Held on its side the device pulls the ball sideways only; it starts at 1008,1120.
			Assert.True(right[0] > 1058, "ball did not roll right");
			Assert.Equal(1120, right[1]);
			Assert.Equal(1008 - (right[0] - 1008), left[0]);
			Assert.Equal(1120, left[1]);
		}


		[Fact]
		public void DraggingABodyPullsItAndLettingGoThrowsIt()
		{
			string[] screens = StartRun.Run("wait 4;drag 1024 668 1300 1100 1;screen;wait 0.5;screen", Bodies).Split("screen 2048x1536");

			int[] held = Rect(screens[1], "Ball");
			Assert.InRange(held[0] + 16, 1260, 1300);
			Assert.InRange(held[1] + 16, 1060, 1100);
			int[] thrown = Rect(screens[2], "Ball");
			Assert.True(thrown[0] > held[0] + 50 && thrown[1] > held[1], "ball did not fly on up and to the right");
		}

		[Fact]
		public void FreeDragStaysInsideItsArea()
		{
			string output = StartRun.Run("wait 2;drag 1600 1136 1900 1400 1;screen", Touch);

			// 100 pixels each way around where it was when its animation started.
			Assert.Contains(Page + "Leaf UISprite \"cloud\" [1684,1220 32x32]", output);
		}

		[Fact]
		public void PinchScalesWithinItsRangeWithoutMoving()
		{
			string output = StartRun.Run("wait 2;pinch 1600 1136 50 350 1;screen", Touch);

			// maxPitch 2: twice the size, around the same centre.
			Assert.Contains(Page + "Leaf UISprite \"cloud\" [1568,1104 64x64]", output);
		}

		// A copy of physics/touch where the animations of that name run 10 s and a button at
		// 1800,136 toggles the pause of the node's one.
		static string PausableBook(string name, string node, string anim)
		{
			return TestData.CopyBook(Touch, name, "Scene001_LC_EN.json", text => text
				.Replace("\"name\": \"" + anim + "\", \"totalFrames\": 1,", "\"name\": \"" + anim + "\", \"totalFrames\": 301, \"repetitionTime\": 10,")
				.Replace("\"children\": [", "\"children\": [ { \"name\": \"Pauser\", \"nodeType\": \"LHSprite\", \"frameName\": \"bird\", \"atlas\": \"sprites\", \"position\": { \"x\": 1800, \"y\": 1400, \"z\": 0 }, "
					+ "\"isTouchable\": true, \"touchInfo\": { \"mode\": 5, \"animations\": [ { \"nodeName\": \"" + node + "\", \"animName\": \"" + anim + "\" } ] } },"));
		}

		[Fact]
		public void PinchKeepsItsRangeAfterThePinchIsPausedAndResumed()
		{
			string output = StartRun.Run("wait 2;pinch 1600 1136 50 350 1;tap 1800 136;wait 0.2;tap 1800 136;wait 0.2;pinch 1600 1136 50 350 1;screen", PausableBook("pinchpause", "Leaf", "move"));

			// Still at most maxPitch 2 of its 32x32.
			Assert.Contains(Page + "Leaf UISprite \"cloud\" [1568,1104 64x64]", output);
		}

		[Fact]
		public void ScratchingKeepsWhatIsScratchedOffWhenPausedAndResumed()
		{
			string[] screens = StartRun.Run("wait 2;drag 300 1136 400 1136 0.5;screen;tap 1800 136;wait 0.2;tap 1800 136;wait 0.2;screen", PausableBook("scratchpause", "Cover", "scratch"))
				.Split("screen 2048x1536");

			const string cover = Page + "Cover/PivotCenter/CoverPanel/Bottom/Cover UISprite \"bird\" [272,1072 256x128] alpha 1 mask ";
			int scratched = Mask(screens[1], cover);
			Assert.InRange(scratched, 41, 99);
			Assert.Equal(scratched, Mask(screens[2], cover));
		}

		[Fact]
		public void ScratchingRevealsAllOnceEnoughIsScratchedOff()
		{
			string[] screens = StartRun.Run("wait 2;screen;drag 300 1136 400 1136 0.5;screen;drag 280 1090 520 1090 0.5;screen;drag 280 1180 520 1180 0.5;screen", Touch)
				.Split("screen 2048x1536");

			const string cover = Page + "Cover/PivotCenter/CoverPanel/Bottom/Cover UISprite \"bird\" [272,1072 256x128] alpha 1 mask ";
			Assert.Contains(cover + "100%", screens[1]);
			int first = Mask(screens[2], cover), second = Mask(screens[3], cover);
			// Below completeUnit (60% scratched off) only the strokes are cleared; past it, all.
			Assert.InRange(first, 41, 99);
			Assert.InRange(second, 41, first - 1);
			Assert.Contains(cover + "0%", screens[4]);
		}

		[Fact]
		public void ScratchedOffLidKeepsCatchingTouchesWhenThePageSaysSo()
		{
			string output = StartRun.Run("wait 2;tap 1160 336;drag 900 336 1100 336 0.5;tap 1000 336;wait 0.2;screen", Touch);

			// The button's end beside the lid opens the link; the lid, scratched off, still takes the tap.
			Assert.Contains(Page + "Lid/PivotCenter/LidPanel/Bottom/Lid UISprite \"bird\" [872,272 256x128] alpha 1 mask 0%", output);
			Assert.Single(Regex.Matches(output, "OpenURL: https://example.com/button"));
		}

		static int Mask(string screen, string line)
		{
			Match m = Regex.Match(screen, Regex.Escape(line) + "(\\d+)%");
			Assert.True(m.Success, "no mask line");
			return Int(m.Groups[1]);
		}
	}
}
