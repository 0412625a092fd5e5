using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PirateMysteries.Tests
{
	// Arcade mode. The tiles have no layout here (no scene file): each sits at the screen's centre, so the
	// mouse there is over the first tile of the page shown.
	public class ArcadeTests
	{
		/// <summary>
		/// Choose presses the button over the whole list, which starts the tile under the mouse, so
		/// Tile must come before it.
		/// </summary>
		const string OK = "press MessageBoxUI ButtonOK", Tile = "mouse 400 300", Choose = "press ScreenArcadeModeUI ButtonOverScreen";

		// Past the nag, unlocked with the title's cheat, into the list; the first time its start dialog is closed.
		static readonly string[] ToList = { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "type swashbuckler",
			"press ScreenTitleUI ButtonArcadeMode", "wait 3" };

		/// <summary>
		/// first is true only on a fresh config folder, where the start dialog shows once and OK
		/// closes it.
		/// </summary>
		static string[] Input(bool first, params string[] more)
		{
			return ToList.Concat(first ? new[] { OK, "wait 3" } : new[] { "wait 3" }).Concat(more).ToArray();
		}

		static string[] Profile()
		{
			return File.ReadAllLines(Game.ConfigFolder + "player1.dat", Encoding.Unicode);
		}

		// The best time shown under a tile's title on the list made after line from, in seconds; -1 if none.
		static int BestTime(List<string> lines, int from, string title)
		{
			// Searching from the list's level line finds the tile as printed on that list, not on
			// an earlier one. The best time, if any, is the next line.
			int i = lines.IndexOf("text TextSceneTitle: " + title, from);
			Assert.True(i >= 0, "no tile " + title);
			string next = lines[i + 1];
			if (!next.StartsWith("text TextSceneBestTime: Best time: "))
			{
				return -1;
			}
			// The last five characters are mm:ss: "Best time: 01:07" gives 67.
			string[] mmss = next.Substring(next.Length - 5).Split(':');
			return int.Parse(mmss[0]) * 60 + int.Parse(mmss[1]);
		}

		// "swashbuckler" typed on the title (here in two parts) unlocks arcade mode in the profile. The end of the
		// story unlocks it too: StoryTests.StoryEndUnlocksArcadeAndContinueResumes.
		[Fact]
		public void UnlockByCheat()
		{
			Game.Run("wait 1", "press ScreenNag ButtonMaybeLater", "wait 3");
			Assert.Equal("False", Profile()[1]);
			// This run has a fresh config folder again, so "True" can come only from the cheat,
			// typed across two inputs.
			Game.Run("wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "type swash", "type buckler", "wait 1");
			Assert.Equal("True", Profile()[1]);
		}

		// The start dialog the first time, 30 titled tiles, pages (next stops at the fourth), the tile under
		// the mouse started; the in-game menu's exit returns to the list with no result; Back leads to the title.
		[Fact]
		public void ChooseATileOnAPageThenLeave()
		{
			var lines = Game.Run(ToList.Concat(new[] { OK, "wait 3", "press ScreenArcadeModeUI ButtonNext", "wait 2",
				"press ScreenArcadeModeUI ButtonNext", "wait 2", "press ScreenArcadeModeUI ButtonNext", "wait 2",
				"press ScreenArcadeModeUI ButtonNext", "wait 2", "press ScreenArcadeModeUI ButtonPrevious", "wait 2",
				Tile, Choose, "wait 3", "press HoSceneUI ButtonMenu", "wait 1", "press PanelGameMenuUI ButtonExit", "wait 3",
				"press ScreenArcadeModeUI ButtonBack", "wait 3" }).ToArray());

			Assert.Contains("text TextBookAntiqua22(Clone): Arcade mode: find every object as fast as you can.", lines);
			Assert.Contains("text Title: Arcade Mode", lines);
			// Titles are printed again on every page change, so only the distinct ones count the
			// tiles.
			Assert.Equal(30, lines.Where(l => l.StartsWith("text TextSceneTitle: ")).Distinct().Count());
			int game = lines.IndexOf("level ScreenGameArcade");
			// The scene logged is the first tile of the page shown after four Next presses and one
			// Previous.
			Assert.True(lines.IndexOf("log Navigation c03s03:") > game);
			int list = lines.IndexOf("level ScreenArcadeMode", game);
			Assert.True(list > lines.IndexOf("panel PanelGameMenu out"));
			Assert.DoesNotContain(lines, l => l.StartsWith("text TextSceneBestTime"));
			Assert.True(lines.IndexOf("level ScreenTitle", list) > list);
		}

		// Finding everything ("pirate") ends the scene with its dialog; OK returns to the list showing the
		// time; after a restart the list shows it again, without the start dialog, and a slower round keeps it.
		[Fact]
		public void PlayAgainstTheClockKeepsTheBestTime()
		{
			var lines = Game.Run(Input(true, Tile, Choose, "wait 3", "type pirate", "wait 5", OK, "wait 3"));
			Assert.True(lines.IndexOf("text TextBookAntiqua22(Clone): Well done! The scene is complete.") > lines.IndexOf("level ScreenGameArcade"));
			int list = lines.LastIndexOf("level ScreenArcadeMode");
			int best = BestTime(lines, list, "Sandy Beach");
			// This leaves slack around the three seconds waited between choosing the tile and
			// typing "pirate".
			Assert.InRange(best, 1, 9);
			Assert.Equal(-1, BestTime(lines, list, "Ship's Hold"));

			lines = Game.Run(true, Input(false, Tile, Choose, "wait 12", "type pirate", "wait 5", OK, "wait 3"));
			Assert.Equal(best, BestTime(lines, 0, "Sandy Beach"));
			Assert.DoesNotContain(lines, l => l.Contains("Arcade mode: find every object"));
			Assert.Contains("text TextBookAntiqua22(Clone): Well done! The scene is complete.", lines);
			Assert.Equal(best, BestTime(lines, lines.LastIndexOf("level ScreenArcadeMode"), "Sandy Beach"));
		}

		// ArcadeHoScene clears the story's list of objects already asked for (Admin.UsedHoFiles), so that the arcade
		// scene can pick any; leaving arcade mode gives the story its list back before the profile is saved. A new
		// player starts with no arcade results of the player before.
		[Fact]
		public void ArcadeResultsStayWithTheirStoryAndPlayer()
		{
			// Plays into the story's first scene and leaves it, so the profile holds story state
			// before arcade mode is used.
			Game.Run("wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "key LeftControl+LeftShift+W", "type 3",
				"key Return", "wait 4", "press HoSceneUI ButtonMenu", "wait 1", "press PanelGameMenuUI ButtonExit", "wait 3");
			string[] story = Profile();
			Game.Run(true, Input(true, Tile, Choose, "wait 3", "type pirate", "wait 5", OK, "wait 3"));
			string[] after = Profile();

			// Lines may repeat, so counts are compared. The arcade run may add lines but must drop
			// none of the story's.
			foreach (var line in story.GroupBy(l => l))
			{
				Assert.True(after.Count(l => l == line.Key) >= line.Count(), "lost from the save: " + line.Key);
			}

			// A second player gets player2.dat. None of player 1's arcade results may appear in
			// it.
			Game.Run(true, "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "press ScreenTitleUI ButtonChangePlayer",
				"press ScreenTitleUI ButtonPlayersNew", "type Bob", "press ScreenTitleUI ButtonNameOK", "wait 1");
			Assert.DoesNotContain("Sandy Beach", File.ReadAllLines(Game.ConfigFolder + "player2.dat", Encoding.Unicode));
		}
	}
}
