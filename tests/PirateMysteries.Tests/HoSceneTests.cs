using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace PirateMysteries.Tests
{
	// Hidden-object play (HoScene in ScreenGame) on the story screen "ch1": c01s01 normal (start), c01s02
	// riddle, c01s03 split, c01s04 dark treasure cave (opened by the key of c01s01), c01s05 place (opened when c01s02 is
	// done). A click is at the centre of a part's rectangle of Assets/Resources/scenes/c01s0N.xml, in mouse pixels
	// (y = 600 - the data's y, which counts from the top); list entries are at 200/400/600, 520 (mouse y 80).
	public class HoSceneTests
	{
		/// <summary>
		/// The centre of a part in the data at (120, 310) becomes the mouse click at 120 290 (600 -
		/// 310). MapMasked and Map share a row: the click at x 210 falls on the masked part and
		/// misses.
		/// </summary>
		const string Key = "click 120 290", Coin1 = "click 510 490", Coin2 = "click 610 340",
			Coin3 = "click 710 190", MapMasked = "click 210 165", Map = "click 240 165", FirstListEntry = "click 200 80",
			Bottle = "click 115 475", ParrotMirrored = "click 520 380", AnchorMirrored = "click 220 280",
			Torch1 = "click 70 515", Torch2 = "click 720 515", Skull = "click 320 280", OK = "press MessageBoxUI ButtonOK";

		// Past the nag, the title's warp zone (Ctrl+Shift+W, the story index of ch1, Return), then its fade-in.
		static string[] Ch1(params string[] input)
		{
			string[] start = { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "key LeftControl+LeftShift+W",
				"type 3", "key Return", "wait 3" };
			return start.Concat(input).ToArray();
		}

		static string Nav(string direction)
		{
			return "press HoSceneUI ButtonNav" + direction;
		}

		/// <summary>
		/// The search starts after from, so a line equal to the one at from is not matched again
		/// and the lines must come in order; -1 searches from the start.
		/// </summary>
		static int After(List<string> lines, int from, string line)
		{
			int i = lines.IndexOf(line, from + 1);
			Assert.True(i > from, "no \"" + line + "\" after line " + from);
			return i;
		}

		// The list: the required key, one of the sword/cutlass group, "# Coins" counted down to the one item left text.
		// A click on the masked part of the map misses; one on it finds it and shows its dialog, during which clicks
		// are ignored. Six misses in three seconds block clicks for five.
		[Fact]
		public void FindObjectsByClickingThem()
		{
			// Coin2 is clicked first while the map's dialog is open, so it is ignored, and again
			// after OK. The first Coin3 falls in the five-second block that follows the six misses
			// at 400 400; the second comes after 4 + 1.2 seconds and counts.
			var lines = Game.Run(Ch1(Key, "wait 1.2", Coin1, "wait 1.2", MapMasked, Map, "wait 1.2", Coin2, OK, "wait 1.2",
				Coin2, "wait 1.2", "click 400 400", "click 400 400", "click 400 400", "click 400 400", "click 400 400",
				"click 400 400", Coin3, "wait 1.2", "wait 4", Coin3, "wait 1.2"));

			int i = After(lines, -1, "text HudObject-coins: 3 Coins");
			Assert.Contains("text HudObject-key: Key", lines);
			// One object of the sword/cutlass group is asked for, never both.
			Assert.Single(lines, l => l == "text HudObject-sword: Sword" || l == "text HudObject-cutlass: Cutlass");
			i = After(lines, i, "sound SoundFoundObject");
			i = After(lines, i, "text HudObject-key: ");
			i = After(lines, i, "text HudObject-coins: 2 Coins");
			i = After(lines, i, "text TextBookAntiqua22(Clone): An old map! A cave lies below the beach.");
			i = After(lines, i, "text HudObject-map: ");
			i = After(lines, i, "text HudObject-coins: Last coin");
			i = After(lines, i, "text TooManyClicks: Too many clicks!");
			i = After(lines, i, "sound SoundNoMoreClicks");
			i = After(lines, i, "text HudObject-coins: ");
			// Five finds: the key, three coins and the map. The ignored clicks add none.
			Assert.Equal(5, lines.Count(l => l == "sound SoundFoundObject"));
		}

		// Hint mode on and off; a list entry clicked in hint mode shows the hint and starts the recharge, which holds
		// across a scene change and a restart. With one part left (another still flying to the list) the hint is direct.
		[Fact]
		public void HintModeRechargeAndOnePartLeft()
		{
			// The three presses turn hint mode on, off and on again. The list click gives the hint
			// and starts the recharge, so the Hint presses after it, before and after the scene
			// change, show no message.
			var lines = Game.Run(Ch1("press HoSceneUI ButtonHint", "press HoSceneUI ButtonHint", "press HoSceneUI ButtonHint",
				FirstListEntry, "press HoSceneUI ButtonHint", Nav("Right"), "wait 1.2", "press HoSceneUI ButtonHint"));

			int i = After(lines, -1, "text BottomMessage: Click an object in the list for a hint.");
			i = After(lines, i, "text BottomMessage: ");
			i = After(lines, i, "text BottomMessage: Click an object in the list for a hint.");
			i = After(lines, i, "sound SoundHint");
			i = After(lines, i, "text BottomMessage: ");
			Assert.DoesNotContain("text BottomMessage: Click an object in the list for a hint.", lines.Skip(i));
			Assert.Single(lines, l => l == "sound SoundHint");

			// Same config folder. The first Hint press still falls in the recharge of the run
			// before. After 60 seconds it has ended: Bottle leaves only the hat, so Hint gives its
			// riddle directly, with no hint mode.
			lines = Game.Run(true, "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "press ScreenTitleUI ButtonPlay", "wait 3",
				"press HoSceneUI ButtonHint", "wait 60", Bottle, "press HoSceneUI ButtonHint");

			i = After(lines, -1, "text HudObject-hat: I sit on the captain's head.");
			i = After(lines, i, "sound SoundFoundObject");
			i = After(lines, i, "sound SoundHint");
			Assert.Single(lines, l => l == "sound SoundHint");
			Assert.DoesNotContain("text BottomMessage: Click an object in the list for a hint.", lines);
		}

		// The arrows lead only to open scenes: the key opens the cave below; finishing c01s02 opens c01s05 (with its
		// open dialog) below c01s03. "pirate" is the game's cheat that finds everything in a scene.
		[Fact]
		public void NavigateToOpenScenes()
		{
			var lines = Game.Run(Ch1(Key, Nav("Down"), "wait 1.2", Nav("Up"), "wait 1.2", Nav("Right"), "wait 1.2",
				"type pirate", "wait 4", OK, "wait 1.2", Nav("Right"), "wait 1.2"));

			// The navigation is logged again when the arrows change, so finding the key adds down
			// c01s04.
			int i = After(lines, -1, "log Navigation c01s01: right c01s02");
			i = After(lines, i, "log Navigation c01s01: down c01s04 right c01s02");
			i = After(lines, i, "text HudObject-skull: Skull");
			i = After(lines, i, "log Navigation c01s04: up c01s01");
			i = After(lines, i, "log Navigation c01s02: left c01s01 right c01s03");
			// The OK above closes the end dialog of c01s02; its victory is what opens c01s05.
			i = After(lines, i, "panel PanelVictory in");
			i = After(lines, i, "text TextBookAntiqua22(Clone): The captain's cabin is open now.");
			i = After(lines, i, "log Navigation c01s03: down c01s05 left c01s02");
		}

		// Riddle: the list shows riddles (and not the coins, asked for already in c01s01). Split: a click in the other
		// half counts. Dark cave: no find and no hint until both torches are lit. Place: a found part goes to the list,
		// is picked up there and put on its spot.
		[Fact]
		public void SceneTypes()
		{
			// The mirrored clicks land in the other half of c01s03. In the cave, Skull is clicked
			// once before the torches and once after. In c01s05, 120 240 finds the plate part. 400
			// 80 picks it up from the list twice, with 600 300 in between, and 420 490 puts it on
			// its spot.
			var lines = Game.Run(Ch1(Key, Nav("Right"), "wait 1.2", "type pirate", "wait 4", OK, "wait 1.2",
				Nav("Right"), "wait 1.2", ParrotMirrored, AnchorMirrored, "wait 5", OK, "wait 1.2",
				Nav("Left"), "wait 1.2", Nav("Left"), "wait 1.2", Nav("Down"), "wait 1.2", "press HoSceneUI ButtonHint", Skull, Torch1, Torch2,
				Skull, "wait 1.2", Nav("Up"), "wait 1.2", Nav("Right"), "wait 1.2", Nav("Right"), "wait 1.2", Nav("Down"), "wait 1.2",
				"click 120 240", "wait 1.2", "click 400 80", "click 600 300", "click 400 80", "click 420 490"));

			Assert.Contains("text HudObject-bottle: I hold the rum but never drink it.", lines);
			Assert.DoesNotContain("text HudObject-coins: Round and golden, every pirate wants me.", lines);
			int i = After(lines, -1, "text TopMessage: Find the objects in both halves.");
			i = After(lines, i, "text HudObject-parrot: ");
			i = After(lines, i, "text HudObject-anchor: ");
			i = After(lines, i, "text TopMessage: It is dark. Light every torch.");
			// The dark stretch ends at the first SoundTorchFound. Within it only the two torch
			// starts may sound, so the Skull clicked in the dark found nothing and Hint showed no
			// message.
			int lit = After(lines, i, "sound SoundTorchFound");
			var dark = lines.Skip(i).Take(lit - i).ToList();
			Assert.Equal(new[] { "sound SoundTorchStart", "sound SoundTorchStart" }, dark.Where(l => l.StartsWith("sound Sound")));
			Assert.DoesNotContain("text BottomMessage: Click an object in the list for a hint.", dark);
			i = lit;
			i = After(lines, i, "text TopMessage: Find the hidden objects.");
			i = After(lines, i, "text HudObject-skull: ");
			// After the dark cave the list being checked is c01s05's, where the plate is the part
			// to place.
			i = After(lines, i, "text HudObject-plate: Plate");
			i = After(lines, i, "sound SoundFoundObject");
			// Only one land sound follows the two pick-ups, so the click at 600 300, off the spot,
			// puts nothing down.
			i = After(lines, i, "sound SoundPiecePickUp");
			i = After(lines, i, "sound SoundPiecePickUp");
			i = After(lines, i, "sound SoundPieceLand");
			i = After(lines, i, "text HudObject-plate: ");
		}

		// The last part starts the victory; then the scene's end dialog, or, when every scene of the screen is done,
		// the screen's all-completed dialog and the next story screen.
		[Fact]
		public void CompleteTheScreen()
		{
			var lines = Game.Run(Ch1("type pirate", "wait 4", Nav("Down"), "wait 1.2", "type pirate", "wait 4",
				Nav("Up"), "wait 1.2", Nav("Right"), "wait 1.2", "type pirate", "wait 4", OK, "wait 1.2",
				Nav("Right"), "wait 1.2", ParrotMirrored, AnchorMirrored, "wait 5", OK, "wait 1.2",
				Nav("Down"), "wait 1.2", "type pirate", "wait 4", OK, "wait 2"));

			// The chain starts at the parrot of c01s03, so the victories of the scenes before it
			// cannot match the later lines.
			int i = After(lines, -1, "text HudObject-parrot: ");
			i = After(lines, i, "sound SoundScreenDone");
			i = After(lines, i, "panel PanelVictory in");
			i = After(lines, i, "panel PanelVictory out");
			i = After(lines, i, "text TextBookAntiqua22(Clone): The ship's deck is clear.");
			i = After(lines, i, "panel PanelVictory out");
			i = After(lines, i, "text TextBookAntiqua22(Clone): Every place of the island has been searched.");
			i = After(lines, i, "log Next Scene");
			i = After(lines, i, "log Autosaving.");
		}

		// Quit mid-screen and play on: found parts stay found, the same objects are asked for, a lit torch stays lit,
		// and a scene left in its victory (every part found) is completed on start.
		[Fact]
		public void SaveAndContinue()
		{
			// The run ends 1.2 seconds after c01s03's last part, so the scene is saved in its
			// victory, with Torch1 lit in the cave and c01s01's key and first coin found.
			var first = Game.Run(Ch1(Key, Coin1, "wait 1.2", Nav("Down"), "wait 1.2", Torch1, Nav("Up"), "wait 1.2",
				Nav("Right"), "wait 1.2", Nav("Right"), "wait 1.2", ParrotMirrored, AnchorMirrored, "wait 1.2"));
			Assert.Contains("panel PanelVictory in", first);

			// Same config folder. Play resumes in c01s03, which completes on start with its
			// dialog, closed by OK.
			var lines = Game.Run(true, "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3", "press ScreenTitleUI ButtonPlay", "wait 3",
				"wait 3", OK, "wait 1.2", Nav("Left"), "wait 1.2", Nav("Left"), "wait 1.2", Nav("Down"), "wait 1.2", Torch2);

			int i = After(lines, -1, "panel PanelVictory in");
			i = After(lines, i, "text TextBookAntiqua22(Clone): The ship's deck is clear.");
			i = After(lines, i, "text HudObject-coins: 2 Coins");
			Assert.DoesNotContain("text HudObject-key: Key", lines);
			// The sword or cutlass asked for before the restart is the one asked for after it.
			Assert.Equal(first.Contains("text HudObject-sword: Sword"), lines.Contains("text HudObject-sword: Sword"));
			i = After(lines, i, "log Navigation c01s01: down c01s04 right c01s02");
			i = After(lines, i, "sound SoundTorchStart");
			// Torch2 alone makes the torch-found sound because Torch1 stayed lit across the
			// restart.
			i = After(lines, i, "sound SoundTorchFound");
		}
	}
}
