using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Xunit;

namespace PirateMysteries.Tests
{
	// Issue 8: the title's players, options, the in-game menu with help and credits, the trial nag, logos and exit,
	// and the debug keys.
	public class MenuTests
	{
		static readonly string[] Title = { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3" };

		static List<string> Run(bool keepConfig, params string[] moves)
		{
			return Game.Run(keepConfig, Title.Concat(moves).ToArray());
		}

		// The title's warp zone to a story screen (3: the first HO screen, 4: minigame 1)
		static string[] Warp(int index, params string[] moves)
		{
			return new[] { "key LeftControl+LeftShift+W", "type " + index, "key Return", "wait 3" }.Concat(moves).ToArray();
		}

		static string[] NewPlayer(string name)
		{
			return new[] { "press ScreenTitleUI ButtonPlayersNew", "type " + name, "press ScreenTitleUI ButtonNameOK" };
		}

		static string[] Lines(string file)
		{
			return File.ReadAllText(Game.ConfigFolder + file, Encoding.Unicode).Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
		}

		// A config folder of the test's own: config.dat with that many seconds of the trial left.
		static void TrialLeft(int seconds)
		{
			if (Directory.Exists(Game.ConfigFolder))
			{
				Directory.Delete(Game.ConfigFolder, true);
			}
			Directory.CreateDirectory(Game.ConfigFolder);
			File.WriteAllText(Game.ConfigFolder + "config.dat", "1\r\nTrue\r\nTrue\r\nTrue\r\n0.5\r\n0.5\r\n0.5\r\nFalse\r\nTrue\r\nFalse\r\n\r\nFalse\r\n" + seconds + "\r\n", Encoding.Unicode);
		}

		// Players: an empty name is refused; a new one, renamed, chosen and welcomed; after a restart both are listed,
		// and deleting one (yes/no) leaves the last one, which cannot be deleted.
		[Fact]
		public void PlayersNewRenameChooseDelete()
		{
			var moves = new List<string> { "press ScreenTitleUI ButtonChangePlayer", "press ScreenTitleUI ButtonPlayersNew", "press ScreenTitleUI ButtonNameOK",
				"press ScreenTitleUI ButtonMessageBoxOK" };
			moves.AddRange(NewPlayer("Anne"));
			moves.AddRange(new[] { "press Players2:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersRename", "type Bonny", "press ScreenTitleUI ButtonNameOK",
				"press Players2:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersOK" });
			var lines = Run(false, moves.ToArray());

			Assert.Contains("text PanelMessageBoxOKLabel: The name cannot be empty.", lines);
			Assert.True(lines.IndexOf("text Players2: Anne") < lines.IndexOf("text Players2: AnneBonny"));
			Assert.Equal("text WelcomeMessage: Welcome, AnneBonny!", lines.Last(l => l.StartsWith("text WelcomeMessage")));
			Assert.Equal("AnneBonny", Lines("player2.dat")[0]);

			lines = Run(true, "press ScreenTitleUI ButtonChangePlayer", "press Players1:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersDelete",
				"press ScreenTitleUI ButtonMessageBoxNo", "press ScreenTitleUI ButtonPlayersDelete", "press ScreenTitleUI ButtonMessageBoxYes",
				"press ScreenTitleUI ButtonPlayersDelete", "press ScreenTitleUI ButtonMessageBoxOK", "press ScreenTitleUI ButtonPlayersOK");

			Assert.Contains("text WelcomeMessage: Welcome, AnneBonny!", lines);
			Assert.Contains("text Players1: Player", lines);
			Assert.Contains("text PanelMessageBoxYesNoLabel: Delete player Player?", lines);
			Assert.Equal(2, lines.Count(l => l == "panel PanelMessageBoxYesNo in"));
			Assert.Contains("text Players1: AnneBonny", lines);
			Assert.Contains("text PanelMessageBoxOKLabel: The last player cannot be deleted.", lines);
			Assert.Equal("AnneBonny", Lines("player1.dat")[0]);
			Assert.False(File.Exists(Game.ConfigFolder + "player2.dat"));
		}

		// Options from the title: the four boxes and two sliders, then credits and back; OK writes config.dat.
		[Fact]
		public void OptionsAreWrittenByOK()
		{
			var lines = Run(false, "press ScreenTitleUI ButtonOptions",
				"press CheckBoxMusic:UIStateToggleBtn Click", "press PanelOptionsUI CheckedMusic",
				"press CheckBoxSound:UIStateToggleBtn Click", "press PanelOptionsUI CheckedSound",
				"press CheckBoxFullscreen:UIStateToggleBtn Click", "press PanelOptionsUI CheckedFullscreen",
				"press CheckBoxCustomCursor:UIStateToggleBtn Click", "press PanelOptionsUI CheckedCustomCursor",
				"press SliderMusic:UISlider Value=0.25", "press PanelOptionsUI ChangedMusicVolume",
				"press SliderSound:UISlider Value=0.75", "press PanelOptionsUI ChangedSoundVolume",
				"press PanelOptionsUI ButtonCredits", "press PanelCreditsUI ButtonOK", "press PanelOptionsUI ButtonOK", "show");

			Assert.True(lines.IndexOf("panel PanelCredits in") < lines.IndexOf("panel PanelCredits out"));
			Assert.Contains("show panel PanelMain", lines);
			Assert.Equal(new[] { "False", "False", "True", "0.25", "0.75", "0.5", "False", "False" }, Lines("config.dat").Skip(1).Take(8));
		}

		// The in-game menu in minigame 1: help and options and back, resume; then exit to the title with the game
		// saved, and Play goes on there. In an HO screen: the same menu, exit, and back.
		[Fact]
		public void GameMenuHelpOptionsResumeExit()
		{
			var lines = Run(false, Warp(4, "key Return", "press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonHelp", "press PanelHelpUI ButtonOK",
				"press PanelGameMenuUI ButtonOptions", "press PanelOptionsUI ButtonOK", "press PanelGameMenuUI ButtonResume", "show",
				"press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonExit", "wait 3", "press ScreenTitleUI ButtonPlay", "wait 3"));

			Assert.Equal(new[] { "PanelGameMenu in", "PanelGameMenu out", "PanelHelp in", "PanelHelp out", "PanelGameMenu in", "PanelGameMenu out",
				"PanelOptions in", "PanelOptions out", "PanelGameMenu in", "PanelGameMenu out" }, lines.Where(l => l.StartsWith("panel PanelGameMenu") ||
				l.StartsWith("panel PanelHelp") || l.StartsWith("panel PanelOptions")).Take(10).Select(l => l.Substring(6)));
			Assert.Contains("show panel none", lines);
			int title = lines.LastIndexOf("level ScreenTitle");
			Assert.True(title > lines.IndexOf("level ScreenMinigame1") && lines.IndexOf("level ScreenMinigame1", title) > title);
			Assert.Equal("4", Lines("player1.dat")[8]);

			lines = Run(false, Warp(3, "wait 1", "press HoSceneUI ButtonMenu", "press PanelGameMenuUI ButtonResume", "press HoSceneUI ButtonMenu",
				"press PanelGameMenuUI ButtonExit", "wait 3", "press ScreenTitleUI ButtonPlay", "wait 3"));
			title = lines.LastIndexOf("level ScreenTitle");
			Assert.True(title > lines.IndexOf("level ScreenGame") && lines.IndexOf("level ScreenGame", title) > title);
		}

		// The nag: a key is refused (its OK goes back to the key panel), Cancel closes the panel, Buy now opens the
		// store and quits.
		[Fact]
		public void NagRefusesKeyAndBuyNowOpensStore()
		{
			var lines = Game.Run("wait 1", "press ScreenNag ButtonAlreadyPaid", "type ABCD-1234", "press ScreenNag ButtonAlreadyPaidOK",
				"press ScreenNag ButtonMessageBoxOK", "press ScreenNag ButtonAlreadyPaidCancel", "show", "press ScreenNag ButtonBuyNow", "wait 1");

			Assert.Contains("text PanelMessageBoxOKLabel: The key is not correct.", lines);
			Assert.Equal(new[] { "PanelKey in", "PanelKey out", "PanelMessageBoxOK in", "PanelMessageBoxOK out", "PanelKey in", "PanelKey out" },
				lines.Where(l => l.StartsWith("panel ")).Select(l => l.Substring(6)));
			Assert.Contains("show panel none", lines);
			Assert.Equal(new[] { "url https://www.norvitiagames.com/pirate-mysteries/", "quit" }, lines.SkipWhile(l => !l.StartsWith("url ")).Take(2));
			Assert.Equal("", Lines("config.dat")[10]);
		}

		// The trial time left is read from config.dat; when it runs out on the title the game is saved and the nag
		// comes back with EXIT, which quits; the next start is the nag with EXIT again.
		[Fact]
		public void TrialRunsOutIntoNagWithExit()
		{
			TrialLeft(65);
			var lines = Run(true, "wait 66", "press ScreenNag ButtonMaybeLater", "wait 2");

			Assert.Contains("text LabelTimeLeft: 1", lines);
			int title = lines.IndexOf("level ScreenTitle"), saved = lines.IndexOf("log Saving profile 'Player'.", title), nag = lines.LastIndexOf("level ScreenNag");
			Assert.True(title > 0 && saved > title && nag > saved);
			Assert.Contains("text ButtonMaybeLater: Exit", lines);
			Assert.Equal(new[] { "url https://www.norvitiagames.com/pirate-mysteries/", "quit" }, lines.Skip(nag).SkipWhile(l => !l.StartsWith("url ")).Take(2));
			Assert.Equal(new[] { "True", "0" }, Lines("config.dat").Skip(11).Take(2));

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
			string assets = Directory.CreateTempSubdirectory("pirate-assets-").FullName;
			string source = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../Assets"));
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string copy = assets + file.Substring(source.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			Directory.CreateDirectory(assets + "/Data/logos");
			File.WriteAllBytes(assets + "/Data/logos/logo-0.png", new byte[0]);
			Environment.SetEnvironmentVariable("PIRATE_ASSETS", assets);
			List<string> lines;
			try
			{
				lines = Game.Run("wait 1", "press ScreenNag ButtonMaybeLater", "wait 2", "show", "key Escape", "wait 1", "show",
					"wait 1", "press ScreenTitleUI ButtonExit", "wait 3", "press ScreenNag ButtonMaybeLater", "wait 2");
			}
			finally
			{
				Environment.SetEnvironmentVariable("PIRATE_ASSETS", null);
				Directory.Delete(assets, true);
			}

			Assert.Equal(new[] { "show level ScreenLogo", "show level ScreenTitle" }, lines.Where(l => l.StartsWith("show level")));
			int nag = lines.LastIndexOf("level ScreenNag");
			Assert.True(nag > lines.IndexOf("level ScreenTitle"));
			Assert.Contains("text ButtonMaybeLater: Exit", lines.Skip(nag));
			Assert.Equal("quit", lines.SkipWhile(l => !l.StartsWith("url ")).ElementAt(1));
		}

		// Debug keys: Ctrl+Shift+F1 shows the frame rate, F6 slows time and back, Z zips the config folder onto the
		// desktop (where .NET has it) and shows its name until its OK, O (open the folder) does no harm; in minigame 1,
		// F5 shows its dialog again.
		[Fact]
		public void DebugKeys()
		{
			var lines = Run(false, new[] { "key LeftControl+LeftShift+F1", "wait 1", "key LeftControl+LeftShift+F6", "key LeftControl+LeftShift+F6",
				"key LeftControl+LeftShift+O", "key LeftControl+LeftShift+Z", "click 50 255" }.Concat(Warp(4, "key LeftControl+LeftShift+F5", "wait 1")).ToArray());

			Assert.Equal(new[] { "label 0", "label 59" }, lines.Where(l => l.StartsWith("label ")).Take(2));
			Assert.Equal(new[] { "log Speed: Slow", "log Speed: Normal" }, lines.Where(l => l.StartsWith("log Speed")));
			string zip = lines.Single(l => l.StartsWith("label ZIP saved to your Desktop using name:"));
			zip = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/" + zip.Substring(zip.LastIndexOf("\\n") + 2);
			try
			{
				using (ZipArchive archive = ZipFile.OpenRead(zip))
				{
					Assert.Contains(archive.Entries, e => e.FullName == "Norvitia/config.dat");
				}
			}
			finally
			{
				File.Delete(zip);
			}
			Assert.Equal(2, lines.SkipWhile(l => l != "level ScreenMinigame1").Count(l => l == "sound SoundOpenDialog"));
		}

		// Deleting the current player when it is the last in the list: the first one becomes current (no exception
		// at OK). Making a new player or renaming another keeps the current player's progress (minigame 1) in its
		// file, and the new one starts the story.
		[Fact]
		public void PlayerChangesKeepEachOnesProgress()
		{
			var moves = new List<string>(Warp(4, "key Return", "press ScreenMinigame1 ButtonMenu", "press PanelGameMenuUI ButtonExit", "wait 3",
				"press ScreenTitleUI ButtonChangePlayer"));
			moves.AddRange(NewPlayer("Anne"));
			moves.AddRange(NewPlayer("Bob"));
			moves.AddRange(new[] { "press Players2:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersRename", "type Bonny", "press ScreenTitleUI ButtonNameOK",
				"press Players3:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersOK", "press ScreenTitleUI ButtonChangePlayer",
				"press ScreenTitleUI ButtonPlayersDelete", "press ScreenTitleUI ButtonMessageBoxYes", "press ScreenTitleUI ButtonPlayersOK", "quit" });
			var lines = Run(false, moves.ToArray());

			Assert.Equal("text WelcomeMessage: Welcome, Player!", lines.Last(l => l.StartsWith("text WelcomeMessage")));
			Assert.Equal(new[] { "4", "-1" }, new[] { Lines("player1.dat")[8], Lines("player2.dat")[8] });
			Assert.False(File.Exists(Game.ConfigFolder + "player3.dat"));

			lines = Run(true, "press ScreenTitleUI ButtonPlay", "wait 3");
			Assert.Contains("level ScreenMinigame1", lines);
			lines = Run(true, "press ScreenTitleUI ButtonChangePlayer", "press Players2:UIRadioBtn Click", "press ScreenTitleUI ButtonPlayersOK",
				"press ScreenTitleUI ButtonPlay", "wait 3");
			Assert.Contains("level ScreenBackground", lines);
		}

		// A seventh player is refused.
		[Fact]
		public void SeventhPlayerRefused()
		{
			var moves = new List<string> { "press ScreenTitleUI ButtonChangePlayer" };
			foreach (string name in new[] { "B", "C", "D", "E", "F" })
			{
				moves.AddRange(NewPlayer(name));
			}
			moves.Add("press ScreenTitleUI ButtonPlayersNew");
			var lines = Run(false, moves.ToArray());

			Assert.Contains("text Players6: F", lines);
			Assert.Contains("text PanelMessageBoxOKLabel: There can be no more than 6 players.", lines);
			Assert.False(File.Exists(Game.ConfigFolder + "player7.dat"));
		}
	}
}
