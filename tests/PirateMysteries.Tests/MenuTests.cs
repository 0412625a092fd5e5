using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace PirateMysteries.Tests
{
	// The title's players, options, the in-game menu with help and credits, the trial nag, logos and exit,
	// and the debug keys.
	public class MenuTests
	{
		/// <summary>
		/// The store link, printed when the store is opened; the nag tests expect "quit" after it.
		/// </summary>
		const string Url = "url https://www.norvitiagames.com/pirate-mysteries/";

		// Past the nag to the title, then the moves ("T Xxx" presses the title's handler Xxx)
		static List<string> Run(bool keepConfig, params string[] moves)
		{
			// "wait 3" after Maybe later gives the load and logo screens time to reach the title
			// before the first move.
			var input = new[] { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3" }.Concat(moves);
			// Only moves starting with "T " are rewritten, so "T ButtonPlay" becomes "press
			// ScreenTitleUI ButtonPlay"; waits, keys and presses on other screens pass through
			// unchanged.
			return Game.Run(keepConfig, input.Select(m => m.StartsWith("T ") ? "press ScreenTitleUI " + m.Substring(2) : m).ToArray());
		}

		// The title's warp zone to a story screen (4: minigame 1, whose dialog Return closes)
		static string[] Warp(int index, params string[] moves)
		{
			// Ctrl+Shift+W opens the warp prompt, the index is typed and Return confirms. The wait
			// lets the story screen load before the moves run.
			return new[] { "key LeftControl+LeftShift+W", "type " + index, "key Return", "wait 3" }.Concat(moves).ToArray();
		}

		static string[] New(params string[] names)
		{
			// Each name costs three moves: New, the typed name, OK. No names gives no moves.
			return names.SelectMany(n => new[] { "T ButtonPlayersNew", "type " + n, "T ButtonNameOK" }).ToArray();
		}

		static string[] Lines(string file)
		{
			// Read as UTF-16, the encoding this file's config.dat is written in. Splitting on '\n'
			// and trimming '\r' gives the same lines for either line ending.
			return File.ReadAllText(Game.ConfigFolder + file, Encoding.Unicode).Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		}

		/// <summary>
		/// Looks for the line strictly after index from. A negative from fails the assert instead
		/// of searching from the start, so chained calls stop at the first missing line.
		/// </summary>
		static int After(List<string> lines, string line, int from)
		{
			int i = lines.IndexOf(line, from + 1);
			Assert.True(from >= 0 && i > from, line);
			return i;
		}

		// Players: the last one cannot be deleted; an empty name and a seventh player are refused; a new one is renamed
		// and another chosen and welcomed; each keeps its own progress (the first has minigame 1) in its file. Deleting the
		// current one when it is the last in the list makes the first one current. After a restart the players are listed
		// again, and deleting the current first one (no, then yes) makes the next one current, whose story is new.
		[Fact]
		public void PlayersNewRenameChooseDelete()
		{
			// Minigame 1 gives player 1 progress before exiting. Then the moves try to delete the
			// only player, make one with an empty name, make five players for six in all, and try
			// a seventh. Player 2 is renamed, player 6 is chosen, and that current last player is
			// deleted.
			var lines = Run(false, Warp(4, "key Return", "wait 1", "press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonExit", "wait 3",
				"T ButtonChangePlayer", "T ButtonPlayersDelete", "T ButtonMessageBoxOK", "T ButtonPlayersNew", "T ButtonNameOK", "T ButtonMessageBoxOK")
				.Concat(New("Anne", "Bob", "C", "D", "E")).Concat(new[] { "T ButtonPlayersNew", "T ButtonMessageBoxOK", "press Players2:UIRadioBtn Click",
				"T ButtonPlayersRename", "type Bonny", "T ButtonNameOK", "press Players6:UIRadioBtn Click", "T ButtonPlayersOK", "T ButtonChangePlayer",
				"T ButtonPlayersDelete", "T ButtonMessageBoxYes", "T ButtonPlayersOK" }).ToArray());

			int i = After(lines, "text PanelMessageBoxOKLabel: The last player cannot be deleted.", 0);
			i = After(lines, "text PanelMessageBoxOKLabel: The name cannot be empty.", i);
			i = After(lines, "text PanelMessageBoxOKLabel: There can be no more than 6 players.", i);
			// The rename types after the existing name, so "Anne" becomes "AnneBonny". The welcome
			// to E must follow it.
			i = After(lines, "text WelcomeMessage: Welcome, E!", After(lines, "text Players2: AnneBonny", i));
			After(lines, "text WelcomeMessage: Welcome, Player!", i);
			Assert.Equal(new[] { "4", "-1" }, new[] { Lines("player1.dat")[8], Lines("player2.dat")[8] });
			// E was player 6, so deleting it removes that file.
			Assert.False(File.Exists(Game.ConfigFolder + "player6.dat"));

			// The run keeps the config. The first No leaves the player in place, so the yes/no
			// panel opens twice.
			lines = Run(true, "T ButtonChangePlayer", "press Players1:UIRadioBtn Click", "T ButtonPlayersDelete", "T ButtonMessageBoxNo",
				"T ButtonPlayersDelete", "T ButtonMessageBoxYes", "T ButtonPlayersOK", "T ButtonPlay", "wait 3");

			After(lines, "text Players2: AnneBonny", After(lines, "text Players1: Player", 0));
			Assert.Contains("text PanelMessageBoxYesNoLabel: Delete player Player?", lines);
			Assert.Equal(2, lines.Count(l => l == "panel PanelMessageBoxYesNo in"));
			// The welcome to AnneBonny comes before the first story screen, so Play starts her own
			// story.
			After(lines, "level ScreenBackground", After(lines, "text WelcomeMessage: Welcome, AnneBonny!", 0));
			// The files move down after deleting player 1. Four players remain, so there is no
			// player5.dat.
			Assert.Equal("AnneBonny", Lines("player1.dat")[0]);
			Assert.False(File.Exists(Game.ConfigFolder + "player5.dat"));
		}

		// Options from the title: the four boxes and two sliders, then credits and back; OK writes config.dat.
		[Fact]
		public void OptionsAreWrittenByOK()
		{
			var moves = new List<string> { "T ButtonOptions" };
			foreach (string box in new[] { "Music", "Sound", "Fullscreen", "CustomCursor" })
			{
				// Each box gets the widget's click and then the panel's Checked handler, in that
				// order.
				moves.AddRange(new[] { "press CheckBox" + box + ":UIStateToggleBtn Click", "press PanelOptionsUI Checked" + box });
			}
			var lines = Run(false, moves.Concat(new[] { "press SliderMusic:UISlider Value=0.25", "press PanelOptionsUI ChangedMusicVolume",
				"press SliderSound:UISlider Value=0.75", "press PanelOptionsUI ChangedSoundVolume", "press PanelOptionsUI ButtonCredits",
				"press PanelCreditsUI ButtonOK", "press PanelOptionsUI ButtonOK", "show" }).ToArray());

			After(lines, "panel PanelCredits out", After(lines, "panel PanelCredits in", 0));
			Assert.Contains("show panel PanelMain", lines);
			Assert.Equal(new[] { "False", "False", "True", "0.25", "0.75", "0.5", "False", "False" }, Lines("config.dat").Skip(1).Take(8));
		}

		// The in-game menu in minigame 1: help and options and back, resume; then exit to the title with the game
		// saved, and Play goes on there. (The menu from an HO screen: ArcadeTests.ChooseATileOnAPageThenLeave.)
		[Fact]
		public void GameMenuHelpOptionsResumeExit()
		{
			var lines = Run(false, Warp(4, "key Return", "wait 1", "press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonHelp",
				"press PanelHelpUI ButtonOK", "press PanelGameMenuUI ButtonOptions", "press PanelOptionsUI ButtonOK", "press PanelGameMenuUI ButtonResume",
				"show", "press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonExit", "wait 3", "T ButtonPlay", "wait 3"));

			// Skip(1) drops the panel line before the menu. Substring(11) cuts "panel Panel", so
			// "panel PanelGameMenu in" becomes "GameMenu in". Help and Options each return to the
			// game menu, which closes and reopens around them.
			Assert.Equal(new[] { "GameMenu in", "GameMenu out", "Help in", "Help out", "GameMenu in", "GameMenu out", "Options in", "Options out",
				"GameMenu in", "GameMenu out", "GameMenu in", "GameMenu out" }, lines.Where(l => l.StartsWith("panel ")).Skip(1).Take(12).Select(l => l.Substring(11)));
			// After Resume no panel may be open.
			Assert.Contains("show panel none", lines);
			// Minigame 1, then the title after Exit, then minigame 1 again from Play.
			After(lines, "level ScreenMinigame1", After(lines, "level ScreenTitle", After(lines, "level ScreenMinigame1", 0)));
			// Exit saved the progress at story index 4.
			Assert.Equal("4", Lines("player1.dat")[8]);
		}

		// The nag: a key is refused (its OK goes back to the key panel), Cancel closes the panel, Buy now opens the
		// store and quits.
		[Fact]
		public void NagRefusesKeyAndBuyNowOpensStore()
		{
			var lines = Game.Run("wait 1", "press ScreenNag ButtonAlreadyPaid", "type ABCD-1234", "press ScreenNag ButtonAlreadyPaidOK",
				"press ScreenNag ButtonMessageBoxOK", "press ScreenNag ButtonAlreadyPaidCancel", "show", "press ScreenNag ButtonBuyNow", "wait 1");

			Assert.Contains("text PanelMessageBoxOKLabel: The key is not correct.", lines);
			// Substring(6) drops "panel ". The refusal replaces the key panel, its OK brings the
			// key panel back, and Cancel closes it.
			Assert.Equal(new[] { "PanelKey in", "PanelKey out", "PanelMessageBoxOK in", "PanelMessageBoxOK out", "PanelKey in", "PanelKey out" },
				lines.Where(l => l.StartsWith("panel ")).Select(l => l.Substring(6)));
			// The store link and the quit must both come after the "show" that found no panel
			// open.
			After(lines, "quit", After(lines, Url, lines.IndexOf("show panel none")));
		}

		// The trial time left comes from config.dat (the test's own, 65 s); when it runs out on the title the game is
		// saved and the nag comes back with EXIT, which quits; the next start is that nag again.
		[Fact]
		public void TrialRunsOutIntoNagWithExit()
		{
			// Starting from an empty folder makes this config.dat the only state.
			if (Directory.Exists(Game.ConfigFolder))
			{
				Directory.Delete(Game.ConfigFolder, true);
			}
			Directory.CreateDirectory(Game.ConfigFolder);
			File.WriteAllText(Game.ConfigFolder + "config.dat", "1\nTrue\nTrue\nTrue\n0.5\n0.5\n0.5\nFalse\nTrue\nFalse\n\nFalse\n65\n", Encoding.Unicode);
			// The wait of 66 s outlasts the 65 s left.
			var lines = Run(true, "wait 66", "press ScreenNag ButtonMaybeLater", "wait 2");

			// 65 s shows as 1, in whole minutes.
			int i = After(lines, "text LabelTimeLeft: 1", 0);
			i = After(lines, "level ScreenNag", After(lines, "log Saving profile 'Player'.", After(lines, "level ScreenTitle", i)));
			After(lines, "quit", After(lines, Url, After(lines, "text ButtonMaybeLater: Exit", i)));
			Assert.Equal(new[] { "True", "0" }, Lines("config.dat").Skip(11).Take(2));

			// With 0 left the nag offers only Exit, and the game quits without loading the logos.
			lines = Game.Run(true, "wait 1", "press ScreenNag ButtonMaybeLater", "wait 2");
			Assert.Contains("text ButtonMaybeLater: Exit", lines);
			Assert.Contains("text LabelTimeLeft: 0", lines);
			Assert.DoesNotContain("level ScreenLogo", lines);
			Assert.Contains("quit", lines);
		}

		// A logo (in a copy of the data with Data/logos/logo-0.png) shows until Esc skips it; the title's Exit fades
		// out into the nag with EXIT (the trial's last word), which quits.
		[Fact]
		public void LogoSkippedByEscAndExitQuitsThroughNag()
		{
			// Copying the asset tree lets a logo be added without touching the real data. The
			// source lies five folders above the test binaries.
			string assets = Directory.CreateTempSubdirectory("pirate-assets-").FullName;
			string source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../Assets"));
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				// The relative part keeps its leading separator, so plain concatenation onto the
				// copy's root works.
				Directory.CreateDirectory(Path.GetDirectoryName(assets + file.Substring(source.Length)));
				File.Copy(file, assets + file.Substring(source.Length));
			}
			Directory.CreateDirectory(assets + "/Data/logos");
			// An empty file is enough for the logo screen to appear.
			File.WriteAllBytes(assets + "/Data/logos/logo-0.png", new byte[0]);
			Environment.SetEnvironmentVariable("PIRATE_ASSETS", assets);
			List<string> lines;
			try
			{
				lines = Run(false, "show", "key Escape", "wait 1", "show", "T ButtonExit", "wait 3", "press ScreenNag ButtonMaybeLater", "wait 2");
			}
			finally
			{
				// Runs even if the game fails, so no later test sees the copy or the variable.
				Environment.SetEnvironmentVariable("PIRATE_ASSETS", null);
				Directory.Delete(assets, true);
			}

			// There are exactly two "show level" lines: the first sees the logo, the second, after
			// Esc, the title.
			Assert.Equal(new[] { "show level ScreenLogo", "show level ScreenTitle" }, lines.Where(l => l.StartsWith("show level")));
			// The search starts at the title's show, since the first nag precedes the title.
			int nag = After(lines, "level ScreenNag", lines.IndexOf("show level ScreenTitle"));
			After(lines, "quit", After(lines, Url, After(lines, "text ButtonMaybeLater: Exit", nag)));
		}

		// Debug keys: Ctrl+Shift+F1 shows the frame rate, F6 slows time and back, Z zips the config folder onto the
		// desktop (where .NET has it) and shows its name until its OK, O (open the folder) does no harm; in minigame 1,
		// F5 shows its dialog again.
		[Fact]
		public void DebugKeys()
		{
			var lines = Run(false, new[] { "key LeftControl+LeftShift+F1", "wait 1", "key LeftControl+LeftShift+F6", "key LeftControl+LeftShift+F6",
				"key LeftControl+LeftShift+O", "key LeftControl+LeftShift+Z", "click 50 255" }.Concat(Warp(4, "key LeftControl+LeftShift+F5", "wait 1")).ToArray());

			// The first two frame-rate labels are 0 at first and 59 after a second.
			Assert.Equal(new[] { "label 0", "label 59" }, lines.Where(l => l.StartsWith("label ")).Take(2));
			Assert.Equal(new[] { "log Speed: Slow", "log Speed: Normal" }, lines.Where(l => l.StartsWith("log Speed")));
			string zip = lines.Single(l => l.StartsWith("label ZIP saved to your Desktop using name:"));
			// The label holds a literal backslash-n before the file name, and +2 skips those two
			// characters.
			zip = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/" + zip.Substring(zip.LastIndexOf("\\n") + 2);
			try
			{
				// The using block closes the archive before finally deletes it.
				using (ZipArchive archive = ZipFile.OpenRead(zip))
				{
					Assert.Contains(archive.Entries, e => e.FullName == "Norvitia/player1.dat");
				}
			}
			finally
			{
				// Deleted even when the assert fails, so runs leave no zips on the desktop.
				File.Delete(zip);
			}
			// Counted from minigame 1's level on: once when its dialog opens and once more from
			// F5.
			Assert.Equal(2, lines.SkipWhile(l => l != "level ScreenMinigame1").Count(l => l == "sound SoundOpenDialog"));
		}
	}
}
