using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PirateMysteries.Tests
{
	// Minigames 5 (rings), 6 (path of tiles), 7 (glasses), reached through the title's warp zone.
	public class Minigames567Tests
	{
		static List<string> Play(int storyIndex, params string[] moves)
		{
			var input = new List<string> { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "key LeftControl+LeftShift+W",
				"type " + storyIndex, "key Return", "wait 3" };
			input.AddRange(moves);
			return Game.Run(input.ToArray());
		}

		static int Count(List<string> lines, string line, int from = 0, int to = int.MaxValue)
		{
			// Counts exact matches in [from, to); the default end counts to the last line.
			return lines.Skip(from).Take(to - from).Count(l => l == line);
		}

		// Start dialog; Menu and Skip wait for it; the game menu stops the play until Resume; after 60 s Skip wins,
		// the victory panel comes and goes, and the story goes on to the next screen.
		[Fact]
		public void SkeletonDialogMenuSkipAndExit()
		{
			// Menu and Skip before Return hit the start dialog, and "show" records that state. The
			// click at 400,300 comes while the menu is open.
			var lines = Play(7, "press ScreenMinigame5 ButtonMenu", "press ScreenMinigame5 ButtonSkip", "show",
				"key Return", "wait 2", "press ScreenMinigame5 ButtonMenu", "click 400 300", "wait 1",
				"press PanelGameMenuUI ButtonResume", "wait 60", "press ScreenMinigame5 ButtonSkip", "wait 8");

			int level = lines.IndexOf("level ScreenMinigame5");
			int shown = lines.IndexOf("show level ScreenMinigame5");
			Assert.Contains("text TextBookAntiqua22(Clone): Turn the rings until they all line up.", lines);
			Assert.Equal(0, Count(lines, "panel PanelGameMenu in", 0, shown));
			Assert.Equal(0, Count(lines, "sound SoundPuzzleDone", 0, shown));
			int menu = lines.IndexOf("panel PanelGameMenu in");
			int resume = lines.IndexOf("panel PanelGameMenu out");
			Assert.True(menu > shown && resume > menu);
			// No ring turns after the level loads, even from the click during the menu.
			Assert.Equal(0, Count(lines, "sound SoundRotateWheel", level));
			int done = lines.IndexOf("sound SoundPuzzleDone");
			// The victory panel must be the very next line after the win sound.
			Assert.True(done > resume && lines[done + 1] == "panel PanelVictory in");
			Assert.Contains("panel PanelVictory out", lines);
			Assert.True(lines.IndexOf("level ScreenMinigame6") > done);
		}

		// A click on a ring turns it (a click while it turns or off the rings does nothing); "pirate" solves it.
		// The placeholder rings lie on one spot, so a click reaches only the first ring: no solve by clicks.
		[Fact]
		public void RingsTurnOnClickAndCheatSolves()
		{
			// The second click comes while the ring still turns and 100,100 misses the rings. Only
			// the first click and the one after the wait turn it.
			var lines = Play(7, "key Return", "wait 2", "click 400 300", "click 400 300", "wait 1", "click 100 100",
				"wait 1", "click 400 300", "wait 1", "show", "type pirate", "wait 8");

			int shown = lines.IndexOf("show level ScreenMinigame5");
			Assert.Equal(2, Count(lines, "sound SoundRotateWheel", 0, shown));
			Assert.Equal(0, Count(lines, "sound SoundPuzzleDone", 0, shown));
			int done = lines.IndexOf("sound SoundPuzzleDone");
			Assert.True(done > shown && lines.IndexOf("level ScreenMinigame6") > done);
		}

		// levels/m6-01: start at the left of row 3, five straight tiles, a T tile under a soldier, the exit tile.
		// Turned across, the path wins only once the T no longer opens toward the soldier.
		[Fact]
		public void PathWinsWhenLitToExitAwayFromSoldier()
		{
			// Row 3 at y 300 with tiles 56 px apart: 287, 343, 455, 511 and 567 are the straights,
			// and 399 is the T. The T turns once before "show" and twice after.
			var lines = Play(8, "key Return", "wait 2", "click 287 300", "wait 0.5", "click 343 300", "wait 0.5",
				"click 455 300", "wait 0.5", "click 511 300", "wait 0.5", "click 567 300", "wait 0.5",
				"click 399 300", "wait 0.5", "show", "click 399 300", "wait 0.5", "click 399 300", "wait 8");

			int shown = lines.IndexOf("show level ScreenMinigame6");
			// Six turns before "show" and no win: the T still opens toward the soldier.
			Assert.Equal(6, Count(lines, "sound SoundRotatePiece", 0, shown));
			Assert.Equal(0, Count(lines, "sound SoundPuzzleDone", 0, shown));
			int done = lines.IndexOf("sound SoundPuzzleDone");
			Assert.True(done > shown && lines[done + 1] == "panel PanelVictory in");
			Assert.True(lines.IndexOf("level ScreenMinigame7") > done);
		}

		// Instructions; each small glass pours once (a full big glass refuses it, the next one takes it); with all
		// poured and unsolved "m07-reset" shows; Reset gives the glasses back; the solved glasses turn correct.
		[Fact]
		public void GlassesPourResetAndSolve()
		{
			var moves = new List<string> { "key Return", "wait 2", "press ScreenMinigame7 ButtonInstructions", "key Return", "wait 2" };
			// Ten pours at the same spot; the big glasses take them in turn.
			for (int i = 0; i < 10; i++)
			{
				moves.AddRange(new[] { "click 400 300", "wait 1" });
			}
			// Return closes the reset message; the click after Reset pours again.
			moves.AddRange(new[] { "key Return", "wait 2", "press ScreenMinigame7 ButtonReset", "click 400 300", "wait 1",
				"type pirate", "wait 8" });
			var lines = Play(9, moves.ToArray());

			int help = lines.IndexOf("text TextBookAntiqua22(Clone): Pour the small glasses into the big ones");
			int reset = lines.IndexOf("text TextBookAntiqua22(Clone): All the glasses are poured, but not right.");
			Assert.True(help > 0 && reset > help);
			// Between the instructions and the reset message: ten pours, seven of them filling a
			// glass.
			Assert.Equal(10, Count(lines, "sound SoundJugBubble4", help, reset));
			Assert.Equal(7, Count(lines, "sound SoundFilledFull", help, reset));
			int emptied = lines.IndexOf("sound SoundReset");
			// The reset sound is directly followed by the pour from the next click.
			Assert.True(emptied > reset && lines[emptied + 1] == "sound SoundJugBubble4");
			int done = lines.IndexOf("sound SoundPuzzleDone");
			Assert.True(Count(lines, "sound SoundRiddleCorrect", emptied, done) > 0);
			Assert.True(lines.IndexOf("level ScreenMinigame8") > done);
		}
	}
}
