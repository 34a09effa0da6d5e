/*
 * Reads fixture JSON files under TestData.Root with the program's readers and checks the objects
 * they build: the book's project, page, script, atlas and minigame files, plus a rules folder
 * whose files test edge cases of the value rules. Most tests create a new reader and pass
 * Deserialize a file path. The three scale readers take JSON text instead. One test reads two
 * project files with the same OptionDataDeserializer and checks that each result keeps its own
 * values. The expected values mirror the fixture files, so editing a fixture means editing the
 * matching assertions here.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using WelreNia;
using Xunit;

namespace WelreNia.Tests
{
	public class DataReaderTests
	{
		/// <summary>
		/// Builds a path into the book fixture folder. The file argument may include a subfolder,
		/// as in scripts/hello.json or games/1/data-EN.json.
		/// </summary>
		static string Book(string file)
		{
			return Path.Combine(TestData.Root, "book", "cymevex", file);
		}

		[Fact]
		public void ProjectFileGivesLanguagesGamesVariablesAndTags()
		{
			ProjectData project = new OptionDataDeserializer().Deserialize(Book("project.json"));

			Assert.Equal(2, project.scenesCount);
			Assert.True(project.openBookToLatestScene);
			Assert.True(project.allowSwiping);
			// The keys are compared as an ordered array, so this relies on the languages coming
			// back in the order the reader added them.
			Assert.Equal(new[] { "English", "German" }, project.languages.Keys.ToArray());
			Assert.True(project.languages["English"].defaultt);
			Assert.Equal("Deutsch", project.languages["German"].name);
			Assert.Equal("Bewerten", project.languages["German"].rating.title);
			Assert.Equal(3, project.languages["English"].rating.minSessionCount);
			// Screenshots are keyed by strings such as "1", not by a numeric index.
			Assert.Equal("shot2.png", project.languages["English"].screenshots["1"]);
			// secondGameType comes before firstGameType in the file.
			Assert.Equal(new[] { GameType.Memory, GameType.Puzzle, GameType.Doodle }, project.games.Select(g => g.gameType).ToArray());
			// The expected value is the string "6", so the reader keeps this setting as text
			// rather than converting it to a number.
			Assert.Equal("6", project.games[1].puzzleEasy);
			Assert.False(project.games[1].puzzleFadeOnFinish);
			Assert.Equal("Below", project.games[2].doodleBackgroundOrder);
			// Whole numbers for hint timings are kept as floats.
			Assert.Equal(4f, project.hints.initialWait);
			Assert.Equal(2.5f, project.hints.postponeWait);
			// Single also checks that there is exactly one variable and one tag, since it throws
			// on zero or on more than one.
			Assert.Equal("score", project.variables.Single().name);
			Assert.Equal(1, project.variables.Single().type);
			Assert.Equal("tag-1", project.tags.Single().uuid);
			Assert.Equal(new[] { "Scene001", "Scene002" }, project.scenes.ToArray());
		}

		[Fact]
		public void OneProjectReaderReadsTwoFilesApart()
		{
			OptionDataDeserializer reader = new OptionDataDeserializer();
			ProjectData book = reader.Deserialize(Book("project.json"));
			ProjectData rules = reader.Deserialize(Path.Combine(TestData.Root, "rules", "project.json"));

			Assert.Equal(1, rules.scenesCount);
			Assert.Equal(new[] { "Scene001" }, rules.scenes.ToArray());
			Assert.Equal("Above", rules.games.Single().doodleBackgroundOrder);
			// This is checked after the second file was read, so the first result must still hold
			// its own games.
			Assert.Equal("Below", book.games[2].doodleBackgroundOrder);
			// An object inside a variable or a tag does not end it.
			Assert.Equal(new[] { "var-a", "var-b" }, rules.variables.Select(v => v.uuid).ToArray());
			Assert.Equal("tag-a", rules.tags.Single().uuid);
		}

		[Fact]
		public void PageFileGivesChildrenAnimationsTouchAndScripts()
		{
			SceneData scene = new SceneDataDeserializer().Deserialize(Book("Scene001_LC_EN.json"));

			Assert.Equal("bg1.png", scene.backgroundImage);
			Assert.Equal("next", scene.navigation.nextNavigationButton.frameName);
			Assert.Equal(0.5f, scene.navigation.previousTransition.time);
			SceneData.Child bird = scene.children[0];
			Assert.Equal("Bird", bird.name);
			Assert.Equal("bird", bird.frameName);
			Assert.Equal("sprites", bird.atlas);
			Assert.Equal(new Vector3(600, 500, 0), bird.position);
			Assert.Equal(64, bird.size.x);
			Assert.Equal(32, bird.size.y);
			Assert.True(bird.isTouchable);
			Assert.Equal("fly", bird.touchInfo.animations.Single().animName);
			SceneData.Animation fly = bird.animations.Single();
			Assert.Equal(30, fly.totalFrames);
			// Key frames are grouped by property name, and ToArray keeps their order so the later
			// keys can be indexed.
			SceneData.Keyframe[] keys = fly.properties["Position"].ToArray();
			Assert.Equal(new Vector3(900, 700, 0), keys[1].position);
			Assert.Equal(29, keys[1].index);
			Assert.Equal(1, keys[1].easeType);
			// A key frame that leaves out rotation and scale starts from identity values.
			Assert.Equal(Quaternion.identity, keys[0].rotationQ);
			Assert.Equal(Vector3.one, keys[0].scale);
			// The script path is stored as written in the page file, relative to the book's
			// scripts folder.
			Assert.Equal("hello.json", scene.scripts.Single().path);
		}

		[Fact]
		public void ReadersKeepTheirValueRules()
		{
			SceneData scene = new SceneDataDeserializer().Deserialize(Path.Combine(TestData.Root, "rules", "page.json"));
			SceneData.Child cloud = scene.children.Single();
			// Float sizes are truncated.
			Assert.Equal(12, cloud.size.x);
			// A key frame that leaves out a value keeps the previous key's, but not its easing.
			SceneData.Keyframe last = cloud.animations.Single().properties["Position"][1];
			// Position (10, 20, 0) comes from the earlier key, while the easing falls back to 0
			// instead of being carried over.
			Assert.Equal(new Vector3(10, 20, 0), last.position);
			Assert.Equal(0, last.easeType);
			// An object inside a page variable does not end it.
			Assert.Equal(new[] { "sv-a", "sv-b" }, scene.variables.Select(v => v.uuid).ToArray());

			// Atlas frames take integer coordinates only; a float one stays zero.
			AtlasData atlas = new AtlasDataDeserializer().Deserialize(Path.Combine(TestData.Root, "rules", "atlas_hd.json"));
			Assert.Equal(0, atlas.sprites["half"].frame.x);
			// y is read as 2 while the float x stays 0, so one bad coordinate does not stop the
			// others from being read.
			Assert.Equal(2, atlas.sprites["half"].frame.y);
		}

		[Fact]
		public void ScriptFileGivesEventAndLinkedObjects()
		{
			ScriptData script = new ScriptDataDeserializer().Deserialize(Book("scripts/hello.json"));

			Assert.Equal(TigerScriptObjectType.EVENT_Scene_Start_ID, script.tigerEvent.type);
			// outAction_default holds the uuid of the next object, which the test then looks up
			// among script.objects.
			Assert.Equal("log1", script.tigerEvent.outAction_default);
			ScriptData.TigerObject log = script.objects.Single(o => o.uuid == script.tigerEvent.outAction_default);
			Assert.Equal(TigerScriptObjectType.ACTION_Debug_Log_String_ID, log.type);
			Assert.Equal(new[] { "animal", "bird" }, log.in_tag.ToArray());
			// An input such as in_value names its source as that object's uuid plus ".value", so
			// the text object is found by adding the suffix to each uuid.
			ScriptData.TigerObject text = script.objects.Single(o => o.uuid + ".value" == log.in_value);
			Assert.Equal("Hello from the page script", text.conf_value);
		}

		[Fact]
		public void AtlasFileGivesSpriteFrames()
		{
			AtlasData atlas = new AtlasDataDeserializer().Deserialize(Book("images/sprites_hd.json"));

			Assert.Equal("sprites.png", atlas.image);
			Assert.Equal(64, atlas.sprites["cloud"].frame.x);
			Assert.Equal(32, atlas.sprites["bird"].frame.h);
		}

		[Fact]
		public void MinigameKeysSelectTheGameType()
		{
			MinigameData quiz = new MinigameDataDeserializer().Deserialize(Book("games/1/data-EN.json"));
			// Besides the type, the nested game and outro objects must be filled from the same
			// file.
			Assert.Equal(MinigameType.Quiz, quiz.gameType);
			Assert.Equal("Bird", quiz.game.correctAnswer);
			Assert.Equal("Try again", quiz.outro.lost.text);
		}

		[Fact]
		public void EditorDeserializersReadEachFormOfScale()
		{
			// The scale comes as one comma-separated string, and "3e2" checks that exponent
			// notation is parsed, giving 300.
			Assert.Equal(new Vector3(1f, 2.5f, 300f), new StringDeserializer().Deserialize("{\"scale\": \"1, 2.5, 3e2\"}"));
			// The same values come as a JSON array of numbers, and the old form below uses an
			// object with x, y and z keys.
			Assert.Equal(new Vector3(1f, 2.5f, 3f), new ArrayDeserializer().Deserialize("{\"scale\": [1, 2.5, 3]}"));
			Assert.Equal(new Vector3(1f, 2.5f, 3f), new OldDeserializer().Deserialize("{\"scale\": {\"x\": 1, \"y\": 2.5, \"z\": 3}}"));
		}

		[Fact]
		public void StringDeserializerReadsKeysAfterTheScale()
		{
			// Keys after the scale, including a plain number, must not change the result.
			Assert.Equal(new Vector3(1f, 2.5f, 300f), new StringDeserializer().Deserialize("{\"scale\": \"1, 2.5, 3e2\", \"name\": \"cloud\", \"count\": 2}"));
		}
	}
}
