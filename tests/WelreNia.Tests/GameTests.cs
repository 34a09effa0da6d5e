using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using StbImageSharp;
using Xunit;

namespace WelreNia.Tests
{
	// The memory, jigsaw and doodle games, opened from the nodes of the games book's page and played
	// by looking at the screen and tapping or dragging as a player would.
	public class GameTests
	{
		const string Book = "games";
		const string OpenMemory = "wait 3;tap 400 1136;wait 2";
		const string OpenPuzzle = "wait 3;tap 1000 1136;wait 2";
		const string OpenDoodle = "wait 3;tap 1600 1136;wait 2";
		const string OpenPuzzles = "wait 3;tap 1000 536;wait 2";
		const string Close = "tap 1968 1456;wait 2";

		static readonly Regex CardLine = new Regex(@"Grid/(Card_\d+)/Sprite UISprite ""([^""]*)"" \[(-?\d+),(-?\d+) (\d+)x(\d+)\]");
		static readonly Regex Rect = new Regex(@"(\S+) UISprite ""[^""]*"" \[(-?\d+),(-?\d+) (\d+)x(\d+)\]");
		static readonly Regex PieceLine = new Regex(@"Board/(Piece_(\d+)_(\d+))/Piece/Texture UITexture ""([^""]*)"" \[(-?\d+),(-?\d+) (\d+)x(\d+)\]");

		// Where to tap the middle of a sprite that Rect matched.
		static string TapOn(Match sprite)
		{
			return "tap " + (int.Parse(sprite.Groups[2].Value) + int.Parse(sprite.Groups[4].Value) / 2) + " " + (int.Parse(sprite.Groups[3].Value) + int.Parse(sprite.Groups[5].Value) / 2);
		}

		// Runs the commands and returns what the screen shows afterwards; the log goes to log.
		static string Look(StartRun run, string commands, StringBuilder log)
		{
			log.Append(run.Send(commands));
			return run.Send("wait 0");
		}

		[Fact]
		public void MemoryIsPlayedToTheEnd()
		{
			StringBuilder log = new StringBuilder();
			using (StartRun run = new StartRun(Book, new string[0]))
			{
				string screen = Look(run, OpenMemory, log);
				Assert.Equal(16, CardLine.Matches(screen).Count(m => m.Groups[2].Value == "CardBackground"));

				// Turn unknown cards until a pair is known, then take it; turned cards cannot be tapped.
				Dictionary<string, string> seen = new Dictionary<string, string>();
				for (int taps = 0; taps < 60; taps++)
				{
					Dictionary<string, (string face, int x, int y)> cards = CardLine.Matches(screen).ToDictionary(m => m.Groups[1].Value,
						m => (m.Groups[2].Value, int.Parse(m.Groups[3].Value) + int.Parse(m.Groups[5].Value) / 2, int.Parse(m.Groups[4].Value) + int.Parse(m.Groups[6].Value) / 2));
					if (cards.Count == 0)
					{
						break;
					}
					List<string> up = cards.Keys.Where(c => cards[c].face != "CardBackground").ToList();
					up.ForEach(c => seen[c] = cards[c].face);
					List<string> hidden = cards.Keys.Except(up).ToList();
					Func<string, bool> paired = c => seen.ContainsKey(c) && cards.Keys.Any(d => d != c && seen.GetValueOrDefault(d) == seen[c]);
					string next = up.Count == 1
						? hidden.FirstOrDefault(c => seen.GetValueOrDefault(c) == seen[up[0]]) ?? hidden.First(c => !seen.ContainsKey(c))
						: hidden.FirstOrDefault(paired) ?? hidden.First(c => !seen.ContainsKey(c));
					screen = Look(run, "tap " + cards[next].x + " " + cards[next].y + ";wait 0.5", log);
				}

				Assert.Contains("[Log] MireVio: memory finished (800)", log.ToString());
				Assert.Contains("Memory/Content/Points UILabel \"0800\"", screen);
				screen = Look(run, Close, log);
				Assert.Contains("Scene001_LC_EN_ACTIVE/Root/RootPanel/Memory UISprite \"bird\"", screen);
				Assert.DoesNotContain("Games/Memory", screen);
				log.Append(run.Finish());
			}
			Assert.DoesNotContain("[Exception]", log.ToString());
		}

		// A project naming the memory game twice still opens it from its folder games/memory.
		[Fact]
		public void MemoryNamedTwiceInTheProjectStillShowsItsCards()
		{
			string book = TestData.CopyBook(Book, "twomemories", "project.json", text => text.Replace("\"secondGameType\": \"Puzzle\"", "\"secondGameType\": \"Memo\""));
			string output = StartRun.Run(OpenMemory + ";screen", book);

			Assert.Equal(16, CardLine.Matches(output).Count(m => m.Groups[2].Value == "CardBackground"));
			Assert.DoesNotContain("[Exception]", output);
		}

		[Fact]
		public void PortraitBookLaysOutTheMemoryCardsAndTheDoodlesPickerAndClosesBackToTheReader()
		{
			// The menus book, portrait, with the games book's games, opened from the navbar.
			TestData.CopyBook(Book, "portraitmemory", "project.json", text => text);
			string book = TestData.CopyBook("menus/book", "portraitmemory", "project.json", text => text.Replace("\"landscape\": true", "\"landscape\": false"));
			Func<string, string> reader = screen => string.Join("\n", screen.Split('\n').Where(line => line.Contains("Reader/UI Root/")));
			string data = StartRun.NewDataFolder();
			StringBuilder log = new StringBuilder();
			using (StartRun run = new StartRun(book, new[] { "--screen", "1536x2048", "--data", data }))
			{
				string before = Look(run, "wait 3;tap 80 1968;wait 0.5", log);
				string screen = Look(run, "tap 944 1968;wait 0.5;tap 219 1741;wait 2", log);

				// Cards 0-3 fill the first column from the top, card 4 starts the next one.
				Dictionary<string, (int x, int y)> cards = CardLine.Matches(screen).ToDictionary(m => m.Groups[1].Value, m => (int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value)));
				Assert.Equal(16, cards.Count);
				Assert.Equal(cards["Card_0"].x, cards["Card_3"].x);
				Assert.True(cards["Card_3"].y < cards["Card_2"].y && cards["Card_2"].y < cards["Card_1"].y && cards["Card_1"].y < cards["Card_0"].y);
				Assert.Equal(cards["Card_0"].y, cards["Card_4"].y);
				Assert.True(cards["Card_4"].x > cards["Card_0"].x);

				// The Close button is drawn as in a landscape book, in the screen's top right corner.
				Assert.Contains("Memory/Content/Close UISprite \"Button_Close\" [1392,1904 128x128]", screen);
				string after = Look(run, "tap 1456 1968;wait 2;tap 80 1968;wait 0.5", log);
				Assert.DoesNotContain("Games/Memory", after);
				Assert.Equal(reader(before), reader(after));

				// The doodle's colour picker, opened with its tab at the screen's bottom edge, lies
				// wholly on the screen; red picked there paints the stroke, which is saved.
				screen = Look(run, "tap 944 1968;wait 0.5;tap 779 1741;wait 2;tap 768 50;wait 0.5", log);
				List<Match> picker = Rect.Matches(screen).Where(m => m.Groups[1].Value.Contains("/PickerAnchor/Picker/")).ToList();
				Assert.Equal(10, picker.Count);
				Assert.All(picker, m => Assert.True(int.Parse(m.Groups[2].Value) >= 0 && int.Parse(m.Groups[3].Value) >= 0
					&& int.Parse(m.Groups[2].Value) + int.Parse(m.Groups[4].Value) <= 1536 && int.Parse(m.Groups[3].Value) + int.Parse(m.Groups[5].Value) <= 2048, m.Value));
				Match red = picker.Single(m => m.Groups[1].Value.EndsWith("/Color2"));
				screen = Look(run, TapOn(red) + ";wait 0.5;drag 400 1000 700 1000 0.3;tap 80 664;wait 0.5", log);
				Look(run, TapOn(Rect.Matches(screen).Single(m => m.Groups[1].Value.EndsWith("/TwoButtons/Confirm"))) + ";wait 0.5;tap 1456 1968;wait 2", log);
				Assert.Contains("[Log] MireVio: doodle finished", log.ToString());
				log.Append(run.Finish());
			}
			Assert.DoesNotContain("[Exception]", log.ToString());
			ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(data, "Gallery", "Image_001.png")), ColorComponents.RedGreenBlueAlpha);
			Assert.Equal("255,0,0,255", string.Join(",", image.Data.Skip(((image.Height - 1 - 93) * image.Width + 100) * 4).Take(4)));
		}

		[Fact]
		public void PuzzleIsSolvedAndReportsItsScore()
		{
			StringBuilder log = new StringBuilder();
			using (StartRun run = new StartRun(Book, new string[0]))
			{
				string screen = Look(run, OpenPuzzle, log);
				Assert.Equal(12, PieceLine.Matches(screen).Count);

				// Six pieces; the node names only the medium picture, which the easy one falls back to.
				screen = Look(run, "tap 1924 1168;wait 1", log);
				List<Match> pieces = PieceLine.Matches(screen).ToList();
				Assert.Equal(6, pieces.Count);
				Assert.All(pieces, p => Assert.Equal("40x30 texture", p.Groups[4].Value));

				// The topmost piece is dropped where the picture, centred on the screen, has it; then
				// each piece still alone is dropped where it lies in the picture relative to the last
				// one placed, and neighbours snap together into one group.
				float w = int.Parse(pieces[0].Groups[7].Value) / 3f, h = int.Parse(pieces[0].Groups[8].Value) / 3f;
				Func<Match, float> cx = p => int.Parse(p.Groups[5].Value) + int.Parse(p.Groups[7].Value) / 2f;
				Func<Match, float> cy = p => int.Parse(p.Groups[6].Value) + int.Parse(p.Groups[8].Value) / 2f;
				Func<Match, int> i = p => int.Parse(p.Groups[2].Value), j = p => int.Parse(p.Groups[3].Value);
				HashSet<string> placed = new HashSet<string>();
				(int i, int j, float x, float y) last = (1, 0, 890, 768 - h / 2);
				for (int drops = 0; drops < 6 && PieceLine.Matches(screen).Select(m => m.Groups[1].Value).Distinct().Count() > 1; drops++)
				{
					pieces = PieceLine.Matches(screen).ToList();
					bool moved = false;
					// A loose piece, from the topmost down, held at a point no piece above it covers.
					foreach (Match piece in pieces.Where(p => !placed.Contains(p.Groups[1].Value) && pieces.Count(q => q.Groups[1].Value == p.Groups[1].Value) == 1).Reverse())
					{
						List<Match> above = pieces.Skip(pieces.IndexOf(piece) + 1).ToList();
						foreach ((int dx, int dy) in new[] { (0, 0), (-1, -1), (1, -1), (-1, 1), (1, 1), (0, -1), (0, 1), (-1, 0), (1, 0) })
						{
							float px = cx(piece) + dx * w / 3, py = cy(piece) + dy * h / 3;
							if (above.Any(q => Math.Abs(px - cx(q)) < w / 2 && Math.Abs(py - cy(q)) < h / 2))
							{
								continue;
							}
							float tx = last.x + (i(piece) - last.i) * w, ty = last.y + (j(piece) - last.j) * h;
							// A drag shorter than NGUI's drag threshold would be a tap: go round.
							string via = Math.Abs(tx - cx(piece)) + Math.Abs(ty - cy(piece)) < 60 ? string.Format("drag {0:0} {1:0} {0:0} {2:0} 0.2;", px, py, py + 200) : string.Empty;
							float from = via.Length > 0 ? py + 200 : py;
							screen = Look(run, via + string.Format("drag {0:0} {1:0} {2:0} {3:0} 0.5;wait 0.2", px, from, px + tx - cx(piece), py + ty - cy(piece)), log);
							last = (i(piece), j(piece), tx, ty);
							placed.Add(piece.Groups[1].Value);
							moved = true;
							break;
						}
						if (moved)
						{
							break;
						}
					}
					Assert.True(moved);
				}

				Assert.Single(PieceLine.Matches(screen).Select(m => m.Groups[1].Value).Distinct());
				Match score = Regex.Match(log.ToString(), @"\[Log\] MireVio: puzzle finished \((\d+)\)");
				Assert.True(score.Success);
				Assert.InRange(int.Parse(score.Groups[1].Value), 900, 999);
				screen = Look(run, "wait 2;" + Close, log);
				Assert.Contains("Scene001_LC_EN_ACTIVE/Root/RootPanel/Puzzle UISprite \"bird\"", screen);
				log.Append(run.Finish());
			}
			Assert.DoesNotContain("[Exception]", log.ToString());
		}

		// The piece-count buttons each cut their own picture: 12 pieces is the source's first slot,
		// 6 its second and 24 its third.
		[Fact]
		public void EachPieceCountCutsItsOwnPicture()
		{
			string output = StartRun.Run(OpenPuzzles + ";screen;tap 1924 1168;wait 1;screen;tap 1924 868;wait 1;screen", Book);

			string[] screens = output.Split("screen 2048x1536");
			Assert.Equal(Enumerable.Repeat("40x30 texture", 12), PieceLine.Matches(screens[1]).Select(m => m.Groups[4].Value));
			Assert.Equal(Enumerable.Repeat("64x48 texture", 6), PieceLine.Matches(screens[2]).Select(m => m.Groups[4].Value));
			Assert.Equal(Enumerable.Repeat("80x60 texture", 24), PieceLine.Matches(screens[3]).Select(m => m.Groups[4].Value));
		}

		[Fact]
		public void DoodleIsPaintedFilledErasedAndSaved()
		{
			// The picture (256x192, a black line down the middle, transparent elsewhere) is shown at
			// 6 screen pixels a picture pixel from (256,192); the paint lies under it.
			string data = StartRun.NewDataFolder();
			StringBuilder log = new StringBuilder();
			using (StartRun run = new StartRun(Book, new[] { "--data", data }))
			{
				string screen = Look(run, OpenDoodle, log);
				Assert.Contains("Doodle/Content/Paper/Canvas UITexture \"256x192 texture\" [256,192 1536x1152]", screen);
				Assert.Contains("Doodle/Content/Paper/Overlay UITexture \"256x192 texture\" [256,192 1536x1152]", screen);

				// A black stroke with the small brush, its right end erased; red picked from the
				// picker and poured into the right half; then saved, confirmed in the popup.
				screen = Look(run, "drag 400 1000 700 1000 0.3;tap 80 888;drag 650 1000 700 1000 0.2;tap 1998 768;wait 0.5", log);
				Assert.Contains("Picker/Colors/Color2 UISprite \"ColorSwatch\" [1764,824 128x128]", screen);
				screen = Look(run, "tap 1828 888;wait 0.5;tap 80 1048;tap 1500 500;tap 80 408;wait 0.5", log);
				Match confirm = Rect.Matches(screen).FirstOrDefault(m => m.Groups[1].Value.EndsWith("/TwoButtons/Confirm"));
				Assert.NotNull(confirm);
				Look(run, TapOn(confirm) + ";wait 0.5", log);
				Assert.Contains("SaveToGallery: " + Path.Combine(data, "Gallery", "Image_001.png"), log.ToString());

				screen = Look(run, Close, log);
				Assert.Contains("[Log] MireVio: doodle finished", log.ToString());
				Assert.Contains("Scene001_LC_EN_ACTIVE/Root/RootPanel/Doodle UISprite \"bird\"", screen);
				log.Append(run.Finish());
			}

			ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(data, "Gallery", "Image_001.png")), ColorComponents.RedGreenBlueAlpha);
			Func<int, int, string> pixel = (x, y) => string.Join(",", image.Data.Skip(((image.Height - 1 - y) * image.Width + x) * 4).Take(4));
			Assert.Equal("0,0,0,255", pixel(30, 135));
			Assert.Equal("255,255,255,255", pixel(74, 135));
			Assert.Equal("255,0,0,255", pixel(200, 50));
			Assert.Equal("255,0,0,255", pixel(129, 100));
			Assert.Equal("0,0,0,255", pixel(128, 100));
			Assert.Equal("255,255,255,255", pixel(60, 50));
			Assert.DoesNotContain("[Exception]", log.ToString());
		}
	}
}
