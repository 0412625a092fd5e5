using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

// The game is one process with static state and one config folder: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PirateMysteries.Tests
{
	// Runs the built play program as a player would, in its own process, with the given input lines; returns the
	// lines it printed. The game's config folder ("/Norvitia Games" on this platform) is, for that process alone, a
	// folder of the test's own (a private mount), new unless keepConfig (a restart of the same install), so that
	// runs never share saves. Anything on standard error (an exception in the game, an unknown command or method)
	// fails the test.
	public static class Game
	{
		public const string ConfigRoot = "/Norvitia Games";
		/// <summary>
		/// Made when the class loads, so the first Run, which deletes root before making a new one,
		/// has a folder to delete. Directory.Delete throws on a missing one.
		/// </summary>
		static string root = Directory.CreateTempSubdirectory("pirate-").FullName;

		// The game's data folder for the runs ($PIRATE_ASSETS), or null for the repository's Assets.
		public static string Assets;

		// A copy of the repository's Assets in which one file (a path under Assets) holds the given text, in UTF-16
		// as the game's data files.
		public static string AssetsWith(string file, string text)
		{
			string from = UnityEngine.Application.dataPath, to = Directory.CreateTempSubdirectory("assets-").FullName;
			foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string copy = Path.Combine(to, Path.GetRelativePath(from, f));
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(f, copy);
			}
			// Written over the copy, so it replaces the file at that path. Encoding.Unicode writes
			// UTF-16 little-endian with a byte order mark.
			File.WriteAllText(Path.Combine(to, file), text, System.Text.Encoding.Unicode);
			return to;
		}

		// The config folder of the last run, as the test sees it.
		public static string ConfigFolder
		{
			// root is mounted at ConfigRoot for the game, so the game's "/Norvitia Games/Pirate
			// Mysteries/Norvitia/" is this folder.
			get { return root + "/Pirate Mysteries/Norvitia/"; }
		}

		public static List<string> Run(params string[] input)
		{
			return Run(false, input);
		}

		public static List<string> Run(bool keepConfig, params string[] input)
		{
			// Each run gets a fresh folder. keepConfig keeps the last run's saves, as a restart of
			// the same install would.
			if (!keepConfig)
			{
				Directory.Delete(root, true);
				root = Directory.CreateTempSubdirectory("pirate-").FullName;
			}
			ProcessStartInfo start = new ProcessStartInfo("unshare");
			// In the sh script $0 is ConfigRoot, $1 the test's folder, $2 the dotnet host and $3
			// Play.dll. exec replaces the shell, so the exit code and output read below are the
			// game's own. unshare --mount needs CAP_SYS_ADMIN, and mkdir makes the mount point on
			// the real file system.
			foreach (string arg in new string[] { "--mount", "--propagation", "private", "sh", "-c",
				"mkdir -p \"$0\" && mount --bind \"$1\" \"$0\" && exec \"$2\" \"$3\"", ConfigRoot, root,
				Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", PlayDll() })
			{
				start.ArgumentList.Add(arg);
			}
			if (Assets != null)
			{
				start.Environment["PIRATE_ASSETS"] = Assets;
			}
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using (Process p = Process.Start(start))
			{
				// Both streams are read before any input is written, so a filled pipe cannot stall
				// the game while the test is still writing.
				var error = p.StandardError.ReadToEndAsync();
				var output = p.StandardOutput.ReadToEndAsync();
				foreach (string line in input)
				{
					p.StandardInput.WriteLine(line);
				}
				p.StandardInput.Close();
				// The limit is two minutes. Kill(true) ends the whole tree: unshare and the game
				// under it.
				if (!p.WaitForExit(120000))
				{
					p.Kill(true);
					throw new TimeoutException("the game did not end: " + string.Join(" / ", input));
				}
				Assert.True(p.ExitCode == 0 && error.Result == string.Empty, "exit code " + p.ExitCode + ": " + error.Result);
				// Empty lines are dropped, so the indexes the tests use count only lines with
				// text.
				return new List<string>(output.Result.Split('\n', StringSplitOptions.RemoveEmptyEntries));
			}
		}

		// Play.dll next to the test assembly (the project reference copies it), else in play/bin.
		static string PlayDll()
		{
			string beside = Path.Combine(AppContext.BaseDirectory, "Play.dll");
			if (File.Exists(beside))
			{
				return beside;
			}
			// The search goes upward from the test's folder. Where several builds lie under
			// play/bin, GetFiles gives no set order, so any of them may be run.
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string play = Path.Combine(d.FullName, "play", "bin");
				if (Directory.Exists(play))
				{
					foreach (string dll in Directory.GetFiles(play, "Play.dll", SearchOption.AllDirectories))
					{
						return dll;
					}
				}
			}
			throw new FileNotFoundException("Play.dll not built");
		}
	}
}
