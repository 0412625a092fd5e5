using System.Collections.Generic;
using System.IO;
using Xunit;

namespace PirateMysteries.Tests
{
	// The story (story.xml: 0 intro, 1 chapter card, 2 chat, 3 ch1 HO, 4-12 minigames, 13 ch2 HO, 14 text
	// card, 15 ending), played from the title behind the nag; warp < 0 starts from the title without the warp zone.
	public class StoryTests
	{
		static string[] Script(int warp, params string[] input)
		{
			List<string> all = new List<string> { "wait 1", "press ScreenNag ButtonMaybeLater", "wait 3" };
			// A negative warp skips the warp zone and starts from the title.
			if (warp >= 0)
			{
				all.AddRange(new[] { "key LeftControl+LeftShift+W", "type " + warp, "key Return", "wait 3" });
			}
			all.AddRange(input);
			return all.ToArray();
		}

		// Each expected line is printed, in this order, from line `from` on.
		static int InOrder(List<string> lines, int from, params string[] expected)
		{
			foreach (string line in expected)
			{
				// Searches from "from" inclusive; the next search starts past the match, so a
				// repeated line must appear again.
				int i = lines.IndexOf(line, from);
				Assert.True(i >= 0, "missing after line " + from + ": " + line);
				from = i + 1;
			}
			return from;
		}

		const string Dialog = "text TextBookAntiqua22(Clone): ";

		// New Game opens the story; each screen follows the last and is autosaved as it starts: the intro's
		// subtitles, then its (blank) video, which a click ends; the chapter card; the chat.
		[Fact]
		public void NewGameFollowsTheStoryScreensInOrderEachAutosaved()
		{
			// 25 s lets the subtitles run into the video, and the click ends it.
			var lines = Game.Run(Script(-1, "press ScreenTitleUI ButtonPlay", "wait 25", "click 400 300", "wait 4"));

			InOrder(lines, lines.IndexOf("level ScreenTitle"), "log Autosaving.", "level ScreenBackground",
				"text GoIntroSubtitleText: Long ago, a pirate ship sank off a small island.", "text GoIntroSubtitleText: The search begins.",
				"sound GUIIntroVideoAudio", "log Autosaving.", "level ScreenBackground", "text GoChapterText: Chapter 1",
				"text GoSubtitleText: The Island", "log Autosaving.", "level ScreenChat", "text NameLabel: Mary");
		}

		// Skip in the second before the intro's video ends the intro without starting the video; the
		// text card ends by itself; Escape ends the credits scroll, the last screen.
		[Fact]
		public void BackgroundCardsShowTheirTextsAndLeadOn()
		{
			// 21.5 s lands in the second before the video; "show" marks where Skip comes.
			var lines = Game.Run(Script(-1, "press ScreenTitleUI ButtonPlay", "wait 21.5", "show", "press ScreenBackground ButtonSkip", "wait 3"));
			int skip = lines.IndexOf("show level ScreenBackground");
			Assert.DoesNotContain("sound GUIIntroVideoAudio", lines.GetRange(skip, lines.Count - skip));
			InOrder(lines, skip, "level ScreenBackground", "text GoChapterText: Chapter 1");

			// Screen 14's text card ends within 8 s; Escape then ends the credits.
			lines = Game.Run(Script(14, "wait 8", "key Escape", "wait 3"));
			InOrder(lines, lines.IndexOf("level ScreenTitle"), "level ScreenBackground", "text GoTextText: The End", "level ScreenBackground",
				"text 4-Developed: Developed by Blue Harbor Studio", "text 22-Thanks: Thanks for playing!", "level ScreenTitle");
		}

		// The chat pages forward and back (Return = Next); closing it leads to the next story screen. A chat file
		// with no entries closes at once and leads on just the same.
		[Fact]
		public void ChatPagesAndLeadsToTheNextScreen()
		{
			// Next, Previous, Return, Next, Next: the last page turns Next into Close, and Close
			// leads on.
			var lines = Game.Run(Script(2, "press ChatUI ButtonNext", "press ChatUI ButtonPrevious", "key Return", "press ChatUI ButtonNext",
				"press ChatUI ButtonNext", "wait 4"));

			InOrder(lines, lines.IndexOf("level ScreenChat"), "text NameLabel: Mary", "text NameLabel: Old man", "text NameLabel: Mary",
				"text NameLabel: Old man", "text ButtonNext: Close", "text TextMessage: Then I will be the first.", "level ScreenGame");

			// A copy of the data whose chat file has no entries.
			Game.Assets = Game.AssetsWith("Data/dialogs/en/chat-c01.txt", "[DIALOG]\r\nfade=0.7\r\ntype=0\r\nbackground=beach\r\n[CHAT]\r\n#\r\n");
			try
			{
				lines = Game.Run(Script(2, "wait 4"));
			}
			finally
			{
				// Clearing Game.Assets sends later runs back to the normal data.
				Directory.Delete(Game.Assets, true);
				Game.Assets = null;
			}
			InOrder(lines, lines.IndexOf("level ScreenChat"), "text ButtonNext: Close", "level ScreenGame");
		}

		// Ch2's start dialog (fade to black), then its start chat, skipped, back to
		// the scene; completing it leads to the all-completed minigame. Quitting there and playing on resumes that
		// minigame, not the finished screen, which leads on. ch1's open, end and all-completed dialogs
		// are in HoSceneTests.
		[Fact]
		public void DialogsAndChatsChainAsTheStorySays()
		{
			var lines = Game.Run(Script(13, "key Return", "wait 2", "press ChatUI ButtonSkip", "wait 2", "show", "type pirate", "wait 6"));
			InOrder(lines, lines.IndexOf("level ScreenGame"), Dialog + "A cave behind the waterfall!", "text NameLabel: Captain",
				"show level ScreenGame", "log ShowMinigame() - m01", "level ScreenMinigame1");
			// The chat was skipped, so its name never shows at the "show".
			Assert.DoesNotContain("show text NameLabel: Captain", lines);

			// With the kept config, Play resumes in minigame 1, and the cheat leads on to The End.
			lines = Game.Run(true, Script(-1, "press ScreenTitleUI ButtonPlay", "wait 3", "key Return", "wait 2", "type pirate", "wait 15"));
			InOrder(lines, lines.IndexOf("level ScreenTitle"), "level ScreenMinigame1", "log Next Scene", "level ScreenBackground",
				"text GoTextText: The End");
		}

		// The globe opens the map: objects left per open scene, "map-s"; hovering a pointer names it, clicking
		// travels there; the second time no "map-s", and Back returns.
		[Fact]
		public void MapShowsOpenScenesAndTravels()
		{
			// The cheat completes the scene before the globe. Return closes the map's dialog, and
			// "frames 2" lets the hover register.
			var lines = Game.Run(Script(3, "type pirate", "wait 5", "press HoSceneUI ButtonNavGlobe", "wait 3", "key Return", "wait 1",
				"mouse 450 300", "frames 2", "press ScreenMap ButtonMapPointer", "wait 3", "press HoSceneUI ButtonNavGlobe", "wait 3", "show",
				"press ScreenMap ButtonBack", "wait 3"));

			InOrder(lines, lines.IndexOf("level ScreenGame"), "level ScreenMap", "text Text: 0", "text Text: 2", "text Text: 2", "text Text: 2",
				Dialog + "This is the map of the island.", "text GoMapText: Shipwreck Shore", "level ScreenGame",
				"text TopMessage: Find the objects in both halves.", "level ScreenMap", "show level ScreenMap", "level ScreenGame");
			// The map's dialog shows only on the first visit.
			Assert.Single(lines.FindAll(l => l == Dialog + "This is the map of the island."));
		}

		// After the last screen the title shows "arcade-unlocked" and saves the unlock; quitting in a story
		// screen and starting again resumes it.
		[Fact]
		public void StoryEndUnlocksArcadeAndContinueResumes()
		{
			// Screen 15 is the ending. The warp to 5 afterwards gives this run saved progress to
			// resume.
			var lines = Game.Run(Script(15, "wait 2", "key Return", "wait 3", "show", "key Return", "wait 1", "key LeftControl+LeftShift+W",
				"type 5", "key Return", "wait 3"));
			InOrder(lines, lines.IndexOf("level ScreenBackground"), "log Next Scene", "level ScreenTitle", Dialog + "Arcade mode is unlocked!",
				"show level ScreenTitle", "level ScreenMinigame2");
			Assert.Equal("True", File.ReadAllLines(Game.ConfigFolder + "player1.dat")[1]);

			// With the kept config, Play resumes the warped minigame 2 instead of the ending or
			// its message.
			lines = Game.Run(true, Script(-1, "press ScreenTitleUI ButtonPlay", "wait 3"));
			Assert.Contains("level ScreenMinigame2", lines);
			Assert.DoesNotContain("level ScreenBackground", lines);
			Assert.DoesNotContain(Dialog + "Arcade mode is unlocked!", lines);
		}

		// The warp zone (Ctrl+Shift+F10, a number, Return) jumps to that story screen.
		[Fact]
		public void WarpZoneJumpsToTheStoryScreen()
		{
			var lines = Game.Run(Script(-1, "key LeftControl+LeftShift+F10", "type 11", "key Return", "wait 3"));

			// Ctrl+Shift+F10 opens the warp zone too, and the autosave comes before the target
			// screen.
			InOrder(lines, lines.IndexOf("level ScreenTitle"), "label Warp Zone!", "log Autosaving.", "level ScreenMinigame9");
		}
	}
}
