using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PirateMysteries.Tests
{
	// Minigames 8, 9 and 10, reached through the title's warp zone (story screens 10, 11 and 12).
	public class Minigames8910Tests
	{
		static List<string> Play(int screen, params string[] moves)
		{
			var input = new List<string> { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "key LeftControl+LeftShift+W", "type " + screen, "key Return", "wait 3" };
			input.AddRange(moves);
			return Game.Run(input.ToArray());
		}

		// All the given lines come before the win, which is followed by the victory panel; returns the next level.
		static string WonAfter(List<string> lines, string sound, int count)
		{
			int done = lines.IndexOf("sound SoundPuzzleDone");
			// The given sound must stop before the win, and its count must match exactly.
			Assert.True(done > lines.LastIndexOf(sound));
			Assert.Equal(count, lines.Count(l => l == sound));
			Assert.True(lines.IndexOf("panel PanelVictory in") > done);
			// Skips the loading screen; gives null if no level follows the win.
			return lines.Skip(done).FirstOrDefault(l => l.StartsWith("level ") && l != "level ScreenLoad");
		}

		// A click turns a tile a quarter; all 70 upright win. Random is
		// seeded, so the start turns of M8-01..M8-70 (quarters, left to right, top to bottom) are the same every run.
		[Fact]
		public void TilesTurnedUprightWin()
		{
			// One digit per tile, the quarter turns it needs. The digits sum to 143, the count
			// asserted below.
			const string quarters = "2322231211133212333112313133233133312213322332122123213132211111213331";
			var moves = new List<string> { "press MessageBoxUI ButtonOK", "wait 1.5" };
			// Round k clicks every tile needing at least k turns. The 0.3 s wait lets the turns
			// finish before a tile is clicked again.
			for (int k = 1; k <= 3; k++)
			{
				for (int i = 0; i < 70; i++)
				{
					if (quarters[i] - '0' >= k)
					{
						// Tile i sits in column i % 10, row i / 10, counted from the bottom; i =
						// 23 is clicked at 330, 350.
						moves.Add("click " + (180 + 50 * (i % 10)) + " " + (450 - 50 * (i / 10)));
					}
				}
				moves.Add("wait 0.3");
			}
			moves.Add("wait 10");
			Assert.Equal("level ScreenMinigame9", WonAfter(Play(10, moves.ToArray()), "sound SoundRotatePiece", 143));
		}

		// A piece with no empty neighbour stays; one next to the empty point slides there; 21 moves put every
		// piece on its own point. Then minigame 10 follows, which the "pirate" cheat solves.
		[Fact]
		public void PiecesSlidHomeWin()
		{
			// Indexes 1 to 9 into the positions below, one move per entry; 21 entries for the 21
			// asserted moves.
			int[] points = { 3, 1, 2, 5, 3, 4, 1, 2, 3, 6, 9, 8, 5, 3, 6, 9, 7, 4, 1, 3, 6 };
			int[,] at = { { 298, 459 }, { 509, 459 }, { 403, 375 }, { 215, 326 }, { 593, 326 }, { 403, 243 }, { 258, 175 }, { 550, 175 }, { 403, 107 } };
			// Point 1 has no empty neighbour at the start, so this click moves nothing and makes
			// no sound.
			var moves = new List<string> { "press MessageBoxUI ButtonOK", "wait 1.5", "click 298 459", "wait 1" };
			foreach (int p in points)
			{
				moves.Add("click " + at[p - 1, 0] + " " + at[p - 1, 1]);
				moves.Add("wait 1");
			}
			// The waits cover the win and the load of minigame 10. Its dialog is closed before the
			// cheat.
			moves.AddRange(new[] { "wait 8", "wait 3", "press MessageBoxUI ButtonOK", "wait 1.5", "type pirate", "wait 16" });
			var lines = Play(11, moves.ToArray());
			Assert.Equal("level ScreenMinigame10", WonAfter(lines, "sound SoundRotateWheel", 21));
			// The second win comes after minigame 10 loads.
			Assert.True(lines.LastIndexOf("sound SoundPuzzleDone") > lines.IndexOf("level ScreenMinigame10"));
		}

		// The common skeleton: the start dialog (ButtonMenu ignored while it shows), the game menu and back; a
		// click on the arrows shifts (the 16 placeholder arrows lie on one spot, so each shift is undone by its opposite
		// and the puzzle can't be won by clicks); ButtonSkip once the skip button is up 60 s after the dialog, the
		// victory, the columns, the next story screen.
		[Fact]
		public void RowsSkippedAfterMinuteWin()
		{
			// The first Menu comes while the dialog shows and is ignored; the second opens the
			// menu once.
			var lines = Play(12, "press ScreenMinigame10 ButtonMenu", "press MessageBoxUI ButtonOK", "wait 1.5",
				"press ScreenMinigame10 ButtonMenu", "press PanelGameMenuUI ButtonResume", "wait 1", "click 400 300", "wait 60",
				"press ScreenMinigame10 ButtonSkip", "wait 16");
			Assert.Contains("text TextBookAntiqua22(Clone): Put each kind of stone in its own column.", lines);
			Assert.Equal(1, lines.Count(l => l == "panel PanelGameMenu in"));
			Assert.True(lines.IndexOf("panel PanelGameMenu out") > lines.IndexOf("panel PanelGameMenu in"));
			string next = WonAfter(lines, "sound SoundRotatePiece", 16);
			Assert.True(lines.IndexOf("panel GoColumn4 in") > lines.IndexOf("panel PanelVictory out"));
			// The next screen must be a new story screen, not this one or the title.
			Assert.True(next != null && next != "level ScreenMinigame10" && next != "level ScreenTitle", next);
		}
	}
}
