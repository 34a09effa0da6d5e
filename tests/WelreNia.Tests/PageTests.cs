using System.IO;
using Xunit;

namespace WelreNia.Tests
{
	// Turning pages, animations, hotspots, hints and page scripts on the sample books.
	public class PageTests
	{
		const string Page1 = "SceneCoordinator/Scene001_LC_EN_ACTIVE/Root/RootPanel/";
		const string Page2 = "SceneCoordinator/Scene002_LC_EN_ACTIVE/Root/RootPanel/";

		[Fact]
		public void SwipeAndBackTurnPages()
		{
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
			string book = TestData.CopyBook("book", "transition" + type);
			string page = Path.Combine(book, "cymevex", "Scene001_LC_EN.json");
			File.WriteAllText(page, File.ReadAllText(page).Replace("\"type\": 1", "\"type\": " + type));

			string output = StartRun.Run("wait 3;tap 1968 80;wait 4;screen", book);

			Assert.Contains("[Log] MireVio: page 1 loaded", output);
			Assert.Contains(Page2 + "Bird", output.Substring(output.LastIndexOf("screen 2048x1536")));
		}

		[Fact]
		public void TapStartsTheNodesAnimation()
		{
			string output = StartRun.Run("wait 3;tap 600 1036;wait 3;screen");

			Assert.Contains(Page1 + "Bird UISprite \"bird\" [868,820 64x32]", output);
		}

		[Fact]
		public void HotspotOpensItsLinkAndHintsPulse()
		{
			string output = StartRun.Run("wait 2;screen;tap 600 1036;wait 0.2", "pages");

			Assert.Contains(Page1 + "Bird/PivotCenter/Rerotationer/Rescaler/HintTemplate(Clone) UITexture", output);
			Assert.Contains("OpenURL: https://example.com/bird", output);
		}

		[Fact]
		public void PageScriptRunsAtSceneStart()
		{
			Assert.Contains("[Log] Hello from the page script", StartRun.Run("wait 3"));
		}
	}
}
