using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PirateMysteries.Tests
{
	// Minigames 1, 2 and 3, each reached through the title's warp zone (story screens 4, 5 and 6).
	public class Minigames123Tests
	{
		static List<string> Play(int storyIndex, params string[] moves)
		{
			// The same start as in MenuTests: past the nag, then the warp to the story index.
			var input = new List<string> { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "key LeftControl+LeftShift+W", "type " + storyIndex, "key Return", "wait 3" };
			input.AddRange(moves);
			return Game.Run(input.ToArray());
		}

		static void AssertWonThenNext(List<string> lines, string next)
		{
			int done = lines.IndexOf("sound SoundPuzzleDone");
			// done > 0 also fails a missing sound (-1). The victory panel must open after the win
			// sound.
			Assert.True(done > 0 && lines.IndexOf("panel PanelVictory in") > done);
			// A missing next level gives -1 and fails.
			Assert.True(lines.IndexOf("level " + next) > lines.IndexOf("panel PanelVictory out"));
		}

		// Minigame 1: the 24 pieces lie stacked at the centre (blank placeholders); each is dragged to its target
		// (y from the top in the code's table). A drop away from the target leaves the piece there, and it is picked
		// up again from where it lies.
		[Fact]
		public void TornMapAllPiecesPlacedWins()
		{
			// x, y pairs, one per piece, with y counted from the top. The drag uses 600 - y, so
			// (508, 127) becomes 508, 473.
			int[] target = { 508, 127, 565, 174, 630, 128, 495, 201, 626, 232, 442, 272, 497, 337, 644, 326, 547, 458, 646, 448, 450, 446, 388, 273, 396, 134, 308, 269, 314, 390, 374, 482, 274, 489, 244, 409, 216, 271, 271, 144, 163, 456, 176, 346, 153, 242, 168, 132 };
			// The first piece is dropped at 100,100 on purpose and picked up from there. "frames
			// 2" lets the drop land before the next drag.
			var moves = new List<string> { "key Return", "wait 2", "drag 400 300 100 100", "frames 2", "drag 100 100 508 473" };
			// The first pair was used above, so 23 more drags start at index 2.
			for (int i = 2; i < 48; i += 2)
			{
				moves.Add("drag 400 300 " + target[i] + " " + (600 - target[i + 1]));
			}
			moves.Add("wait 11");
			var lines = Play(4, moves.ToArray());

			Assert.Contains("text TextBookAntiqua22(Clone): Put the torn map back together.", lines);
			// 24 sounds, one per placed piece. The miss at 100,100 does not add one.
			Assert.Equal(24, lines.Count(l => l == "sound SoundFoundObject"));
			AssertWonThenNext(lines, "ScreenMinigame2");
		}

		// Minigame 2 (level m2-01: two loose pieces, a 1 for cell (1,0) and a 5 for cell (3,1)): the instructions
		// dialog; a click off the board flies the held piece back to its tray slot, where it is picked again; the
		// board full with the two swapped (each away from its kind) does not win; swapped back it wins.
		[Fact]
		public void SymbolBoardFullAndEveryPieceByItsKindWins()
		{
			var lines = Play(5, "key Return", "wait 2", "press ScreenMinigame2 ButtonInstructions", "key Return", "wait 1",
				"click 60 75", "click 200 300", "wait 1", "click 60 75", "click 601 199", "click 60 140", "click 467 132", "wait 2",
				"show", "click 601 199", "click 200 300", "wait 1", "click 467 132", "click 601 199", "click 60 75", "click 467 132", "wait 8");

			Assert.Contains("text TextBookAntiqua22(Clone): Click a loose piece, then click an empty cell.", lines);
			// The "show" marks the full board with the swapped pair, so the counts below stop
			// there.
			int full = lines.IndexOf("show level ScreenMinigame2");
			// Substring(11) drops "sound Sound". The second pick-up follows the piece's flight
			// back to its slot.
			Assert.Equal(new[] { "PiecePickUp", "PiecePickUp", "PieceLand", "PiecePickUp", "PieceLand" },
				lines.Take(full).Where(l => l.StartsWith("sound SoundPiece")).Select(l => l.Substring(11)));
			Assert.DoesNotContain("sound SoundPuzzleDone", lines.Take(full));
			AssertWonThenNext(lines, "ScreenMinigame3");
		}

		// Minigame 3: the 24 riddle objects are blank placeholders stacked at the centre, where Riddle01 is the one
		// clicked: a click there is right exactly when riddle 1 is asked, and wrong (red flash, next riddle) otherwise.
		// Five in a row can't be clicked on stacked objects; the "pirate" cheat wins.
		[Fact]
		public void RiddlesRightOnlyOnTheNamedObjectCheatWins()
		{
			var moves = new List<string> { "key Return", "wait 2" };
			// Twelve clicks on the stack, 4.2 s apart, so each answer and the next riddle are done
			// before the next click.
			for (int i = 0; i < 12; i++)
			{
				moves.Add("click 400 300");
				moves.Add("wait 4.2");
			}
			moves.AddRange(new[] { "type pirate", "wait 8" });
			var lines = Play(6, moves.ToArray());

			// Riddle texts and answer sounds stay in order, so a sound's previous entry is the
			// riddle it answered.
			var riddles = lines.Where(l => l.StartsWith("text MessageObjectText: ") || l.StartsWith("sound SoundRiddle")).ToList();
			int right = 0, wrong = 0;
			// Starts at 1 because a sound needs a riddle before it. Stops at 12 answers so the
			// cheat's win is not counted.
			for (int i = 1; i < riddles.Count && right + wrong < 12; i++)
			{
				if (riddles[i].StartsWith("sound"))
				{
					bool asked1 = riddles[i - 1] == "text MessageObjectText: I have a hook but catch no fish.";
					Assert.Equal(asked1 ? "sound SoundRiddleCorrect" : "sound SoundRiddleWrong", riddles[i]);
					right += asked1 ? 1 : 0;
					wrong += asked1 ? 0 : 1;
				}
			}
			// Both kinds must occur, so riddle 1 came up during the clicks at least once.
			Assert.True(right > 0 && wrong > 0);
			// After minigame 3 the story goes on to minigame 5.
			AssertWonThenNext(lines, "ScreenMinigame5");
		}

		// The skeleton of the three: Skip and Menu do nothing while the start dialog is up; after 60 s ButtonSkip
		// completes the puzzle and the story goes on. (The game menu in minigame 1: MenuTests.GameMenuHelpOptionsResumeExit.)
		[Fact]
		public void SkeletonDialogMenuSkip()
		{
			// Skip and Menu come before Return, while the start dialog is up. The 62 s wait
			// outlasts the 60 s before Skip works.
			var lines = Play(4, "press ScreenMinigame1 ButtonSkip", "press ScreenMinigame1 ButtonMenu", "key Return", "show", "wait 62",
				"press ScreenMinigame1 ButtonSkip", "wait 11");

			Assert.True(lines.IndexOf("sound SoundPuzzleDone") > lines.IndexOf("show level ScreenMinigame1"));
			Assert.DoesNotContain("panel PanelGameMenu in", lines);
			// No piece was placed, so the win can only come from Skip.
			Assert.DoesNotContain("sound SoundFoundObject", lines);
			AssertWonThenNext(lines, "ScreenMinigame2");
		}
	}
}
