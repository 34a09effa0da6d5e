using System.Text.RegularExpressions;
using Xunit;

namespace WelreNia.Tests
{
	// Visual scripts from tests/data/scripts: one page whose scripts/*.json print through Debug blocks.
	public class ScriptTests
	{
		const string Page = "SceneCoordinator/Scene001_LC_EN_ACTIVE/Root/RootPanel/";

		static int Count(string output, string text)
		{
			return Regex.Matches(output, Regex.Escape(text)).Count;
		}

		[Fact]
		public void TouchFrameAndAnimationEventsRunTheirBlocks()
		{
			// Cloud (page 1600,400) has touch.json; 300,300 is empty page.
			string output = StartRun.Run("wait 1;tap 1600 1136;tap 300 300;wait 0.2", "scripts");

			Assert.Contains("[Log] third frame, seconds from start: 0.1", output);
			// play.json plays fly and sets its progress to 0.9 with a Set Animation Progress block
			// that has only in_value, so fly starts at 28/30 (0.0333 when the value is not linked).
			Assert.Contains("[Log] fly started at 0.93", output);
			Assert.Contains("[Log] fly ended at 1", output);
			Assert.Contains("[Log] Cloud touch began\n[Log] Cloud touch released\n[Log] screen touch began\n[Log] screen touch released\n", output);
			// The tap on Cloud goes to the node, not to the screen behind it.
			Assert.Equal(1, Count(output, "screen touch began"));
		}

		[Fact]
		public void NodeBlocksMoveFadeDuplicateAndDeleteNodes()
		{
			string output = StartRun.Run("wait 1;screen", "scripts");

			// Set Opacity hands Sun on to Set Position through its node output.
			Assert.Contains("[Log] Sun x: 100\n[Log] Sun y: 200\n", output);
			string screen = output.Substring(output.IndexOf("screen 2048x1536"));
			Assert.Contains(Page + "Sun UISprite \"cloud\" [84,1320 32x32] alpha 0.5", screen);
			Assert.Matches(Regex.Escape(Page) + "[0-9a-f-]{36} UISprite \"cloud\" \\[1484,1320 32x32\\] alpha 0.5", screen);
			Assert.DoesNotContain("Rock", screen);
		}

		[Fact]
		public void GetObjectValuesGivesTheNodesParent()
		{
			// parent.json: Leaf is a child of the node Tree.
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] Leaf out_parent's name: Tree\n", output);
			// The page's own node has no widget: its current opacity reads as 0, as Get Object
			// Opacity gives.
			Assert.Contains("[Log] page node's current opacity: 0\n", output);
		}

		[Fact]
		public void TrigonometryAndRotationConversionBlocksGiveTheirUnits()
		{
			// convert.json; Tree is turned 30 degrees on the page, which is 330 in the engine.
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] sin of pi/6: 0.5\n[Log] asin of 0.5 in degrees: 30\n", output);
			Assert.Contains("[Log] no turn, Tree to world: 330\n[Log] no turn, world to Tree: 30.000004\n", output);
		}

		[Fact]
		public void VariableMathAndLoopBlocksCompute()
		{
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] loop index: 0\n[Log] loop index: 1\n[Log] loop index: 2\n[Log] loop ended at: 3\n", output);
			Assert.Contains("[Log] project score 42 / 2: 21\n", output);
			Assert.Contains("[Log] project player: Ann\n", output);
			Assert.Contains("[Log] scene level 3 * 2: 6\n", output);
			Assert.Contains("[Log] scene title: The Script Page\n", output);
			Assert.Contains("[Log] Bird hp 10 - 1: 9\n", output);
			Assert.Contains("[Log] Bird nick: Tweety\n", output);
			Assert.Contains("[Log] 3 < 5 is true\n[Log] 3 > 5 is false\n", output);
			Assert.Contains("[Log] string variable: x=1,234.50\n", output);
		}

		[Fact]
		public void TagBlocksAddFindAndRemoveTags()
		{
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] Bird has animal and bird\n", output);
			Assert.Contains("[Log] loop found: Object Cloud has tags: \nsky\n", output);
			Assert.Equal(1, Count(output, "loop found: "));
			Assert.Contains("[Log] after remove: Object Bird has tags: \nbird\n", output);
			Assert.Contains("[Log] animation loop found fly\n[Log] fly lost sky\n", output);
		}

		[Fact]
		public void SetAnimationProgressReachesMidLoopTimesOfALongLoop()
		{
			// progress.json: Tree's sway loops with a 2 s repetition; loop unit 0.75 and loop time
			// 1.5 both put it 1.5 s in.
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] sway at loop unit 0.75: 1.5\n", output);
			Assert.Contains("[Log] sway at loop time 1.5: 1.5\n", output);
		}

		[Fact]
		public void WholeModuloByZeroGivesNaN()
		{
			// modulo.json logs the whole-number remainder of 7 by 0.
			string output = StartRun.Run("wait 1", "scripts");

			Assert.Contains("[Log] 7 mod 0: NaN\n", output);
		}

		[Fact]
		public void SoundStateBlocksSwitchTheSoundsOffAndGoOn()
		{
			string output = StartRun.Run("wait 1", "scripts");

			// The blocks after Set Sounds State and Set Narrator Sound State run.
			Assert.Contains("[Log] sounds on\n[Log] after Set Sounds OFF: sounds off\n[Log] after Set Narrator OFF: narrator off\n", output);
		}
	}
}
